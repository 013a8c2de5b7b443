/*
 * BoxZero and BoxActive0 share the value 0; Bomb jumps to 10 and the explicit values that follow
 * rise by two up to RainBow at 20, then Fireball is 21.
 */
using UnityEngine;

public enum eGroupBoxes
{
	BoxZero,
	BoxActive0 = 0,
	BoxActive1,
	BoxActive2,
	BoxActive3,
	BoxActive4,
	BoxActive5,
	Bomb = 10,
	Snow = 12,
	Lightning = 14,
	BoxBonus26_Water = 16,
	Vortex = 18,
	RainBow = 20,
	Fireball
}
