/*
 * Holds inspector-tuned balance values and exposes the instance through the static use field.
 */
using UnityEngine;

public class DDBalanceParameters : MonoBehaviour 
{
    public static DDBalanceParameters use;
	public float TimeBase = 150F;
	public int TimeForlayer = 35;
	public int TimeLifeWortex = 10;
	public float IntervalUplighting = 2.5f;
	public int TimeWaterBonus1 = 10;
	public int TimeWaterBonus2 = 15;
	public float QoofKombo1 = 1.2f;
	public float QoofKombo2 = 1.4f;
	public float QoofKombo3 = 1.6f;
	public int MoneyBird = 50;
	public float TimeKombo = 2F;

	void Awake () 
	{
        // Set in Awake, so use is null before then and points to the last instance awakened.
        use = this;
	}
}
