/*
 * Five values in declared order, from UpStrong at zero to DownStrong at four.
 */
using UnityEngine;

public enum ResStatus
{
	UpStrong,
	UpMelee,
	UpDown,
	DownMelee,
	DownStrong
}
