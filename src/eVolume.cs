/*
 * Twenty-three named cues, from StartGame at zero to Time02 at 22, each valued by its declared
 * order.
 */
using UnityEngine;

public enum eVolume
{
	StartGame,
	ExitGame,
	PressAnyButton,
	Match3,
	Match4AndMore,
	ChangeLevel,
	BonusWater,
	KomboStart,
	KomboEnd,
	BonusMultiColor,
	BonusIceBore,
	BonusDynamite,
	BonusRocketDynamite,
	BonusBird,
	RocketBabah,
	BonusWortex,
	ReagentInFly,
	HitLightning,
	EndTime,
	SkilBonus,
	RunPoint,
	ClickTile,
	Time02
}
