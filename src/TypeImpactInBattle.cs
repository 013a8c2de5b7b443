/*
 * Kind of a hit (magical, physical or none) passed on to the Damage calls.
 */
using UnityEngine;

public enum TypeImpactInBattle
{
	magical,
	none,
	physical
}
