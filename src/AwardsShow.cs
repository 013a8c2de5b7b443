/*
 * Adds resource rewards to the player and spawns a floating number at a given position, turned 45
 * degrees about Y. For a list of awards, a coroutine grants one entry, spawns its number and waits
 * half a second before the next, so three awards take about 1.5 seconds. Each GetShortBonus
 * overload adds at most one resource and spawns at once.
 */
using UnityEngine;
using System.Collections;

public class AwardsShow : MonoBehaviour 
{
	public static AwardsShow use;
	[SerializeField]
	private AwardsShow _use;
	public myBonus numberPrefab;
	
	public void StartInit()
	{
		// The serialized reference wins when it is set.
		use = _use != null ? _use : this;
	}
	
	private IEnumerator _Bonus(mInfoResource[] myAward, Vector3 posStartInstant)
	{
		for(int i = 0; i < myAward.Length; i++)
		{
			int Count = myAward[i].count;
			Player.AddResource(myAward[i].id, Count);
			
			myBonus prefabs = Instantiate(numberPrefab, posStartInstant, Quaternion.Euler(0f, 45f, 0f)) as myBonus;
			prefabs.StartInit(Count, myAward[i].name);
			
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	public void Bonus(mInfoResource[] myAward, Vector3 posStartInstant)
	{
		if(myAward != null)
		{
			StartCoroutine(_Bonus(myAward, posStartInstant));
		}
	}
	
	public void GetShortBonus( int Number, string NameIcon, Vector3 posStartInstant, int myIndexResources)
	{
		// A negative index skips the resource change and only shows the number.
		if(myIndexResources > -1)
		{
			Player.AddResource(myIndexResources, Number);
		}
		
		myBonus prefabs = Instantiate(numberPrefab, posStartInstant, Quaternion.Euler(0f, 45f, 0f)) as myBonus;
		prefabs.StartInit(Number, NameIcon);
	}
	
	public void GetShortBonus( string NameIcon, Vector3 posStartInstant)
	{
		myBonus prefabs = Instantiate(numberPrefab, posStartInstant, Quaternion.Euler(0f, 45f, 0f)) as myBonus;
		prefabs.StartInit(NameIcon);
	}
}
