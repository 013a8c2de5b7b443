/*
 * Monster animation names, numbered from zero in declared order, with None last.
 */
using UnityEngine;

public enum animationMonster
{
	Attack,
	AttacsDownLeft,
	AttacsUpLeft,
	AttacsUpRight,
	Die,
	Moved,
	MovedDown,
	MovedDownLeft,
	MovedDownRight,
	MovedLeft,
	MovedRight,
	MovedUp,
	MovedUpLeft,
	MovedUpRight,
	None
}
