/*
 * Holds seven static skill values that SetParameters fills from its arguments in order. Each
 * argument is stored only when mSkills.kefAdd for its slot returns more than 1. Otherwise the
 * field keeps its current value, which is the type default until first set.
 */
using UnityEngine;
/// <summary>
/// Базовый класс скилов земли 8
/// </summary>
public class BrameroSkils
{
    /// <summary>
    /// The trailing number is the argument position, and its gate is kefAdd(18 + that number), so
    /// this one uses 18 and BigBonusOn uses 24.
    /// </summary>
    public static float ProcWaterBase = 0; // 0
	public static int CountAddChangeLayerWater; // 1
	public static float ReloadPlayerAttack; // 2
	public static int CountWaterBonusActivated; // 3
	public static float ProcAddScore; // 4
	/// <summary>
	/// Filled from the _ProcSkidka argument.
	/// </summary>
	public static float ProcAddReactive; // 5
	public static bool BigBonusOn; // 6

    /// <summary>
    /// Проставляем данные
    /// </summary>
    /// <param name="_CountAddChangeLayerWater">Множитель получения остова</param>
    /// <param name="_ReloadPlayerAttack">Перезарядка швырка</param>
    public static void SetParameters(float _ProcWaterBase, int _CountAddChangeLayerWater, float _ReloadPlayerAttack, int _CountWaterBonusActivated, float _ProcAddScore, float _ProcSkidka, bool _BigBonusOn)
    {
        // 0 ProcWaterBase
        if (mSkills.kefAdd(18) > 1f)
            ProcWaterBase = _ProcWaterBase;
        // 1 CountAddChangeLayerWater
		if (mSkills.kefAdd(19) > 1f)
			CountAddChangeLayerWater = _CountAddChangeLayerWater;
        // 2 ReloadPlayerAttack
		if (mSkills.kefAdd(20) > 1f)
			ReloadPlayerAttack = _ReloadPlayerAttack;
        // 3 CountWaterBonusActivated
		if (mSkills.kefAdd(21) > 1f)
		    CountWaterBonusActivated = _CountWaterBonusActivated;
         // 4 ProcAddScore
		if (mSkills.kefAdd(22) > 1f)
			ProcAddScore = _ProcAddScore;
        // 5 ProcSkidka
		if (mSkills.kefAdd(23) > 1f)
			ProcAddReactive = _ProcSkidka;
        // 6 BigBonusOn
		if (mSkills.kefAdd(24) > 1f)
		    BigBonusOn = _BigBonusOn;
    }
}
