/*
 * Five group values, numbered from zero to four in declared order.
 */
using UnityEngine;

public enum eGroup
{
	BonusPoint,
	Default,
	Kombo,
	Shop,
	WaterCount
}
