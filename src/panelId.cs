/*
 * Declares three integer constants, fixed at compile time and read without any instance.
 */
using UnityEngine;

public static class panelId
{
	public const int emptyBattle_level_2 = 28;
	public const int emptyBattle_level_3 = 29;
	public const int emptyBattle_level_5 = 32;
}
