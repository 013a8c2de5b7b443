/*
 * Dragon skill identifiers, numbered from zero in declared order.
 */
using UnityEngine;

public enum listSkillsDragon
{
	ChainLightning,
	EndangeredHaste,
	Entangle,
	FieryAttack,
	MagicArrow,
	ResourceStream,
	RockToss,
	SoulToReality,
	SummonHunterMinion,
	Thorns,
	ThunderSlam,
	Vortex
}
