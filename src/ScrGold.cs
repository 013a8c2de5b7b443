/*
 * Animates a money sprite flying toward FinPos and adds its amount to ClsBox.AllPoint1 when it
 * arrives. A first instance splits the total into groups of 20. It hides its own sprite, spawns
 * one non-first copy per group every 0.2 seconds, then shows itself with the remainder and starts
 * moving. On arrival, each coin replaces the ChangeScale on the score object, adds its amount and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ScrGold : MonoBehaviour
{
	public Transform myTrans;
	private Vector3 FinPos = new Vector3(70, 0.7f, 0);

	private bool bRun;
	
	private int CountMoney, CountGroupes;
	
	private UISlicedSprite myRenScr;
	
	
#region
	private void Awake()
	{
		// Cached in Awake because Init reads myTrans right after instantiation.
		myTrans = transform;
	}

	private void Update()
	{
		Run();
	}

	private void Run()
	{
		if(bRun)
		{
			// Each frame covers a fraction of the remaining distance, so the coin slows as it
			// nears FinPos; the 0.2 threshold ends the move.
			myTrans.position = Vector3.Lerp(myTrans.position, FinPos, Time.deltaTime * 2);
		
			if(Vector3.Distance(myTrans.position, FinPos) < 0.2f)
			{
				
				
				bRun = false;
				var b = BrameroGui.use.goScores.GetComponent<ChangeScale>();
				
				if(b != null)Destroy(b);
				
				var b2 = BrameroGui.use.goScores.AddComponent<ChangeScale>();
				b2.Init(eScOrder.Reagent);
				
				ClsBox.AllPoint1 += CountMoney;
				Destroy(gameObject);
			}
		}
	}

	internal void Init(int _CountMoney, Transform _par, bool _isFirst)
	{
		myTrans.parent = _par;
		myTrans.localScale = new Vector3(40, 40, 1);

		if(_isFirst)
		{
			myRenScr = gameObject.GetComponent<UISlicedSprite>();
			myRenScr.enabled = false;

			// Example: 47 gives g = 7 and CountGroupes = 2, so two coins of 20 are spawned and
			// this one carries 7.
			int g = _CountMoney % 20;
			CountGroupes =  (_CountMoney - g) / 20;
			
			CountMoney = g;
			
			StartCoroutine("CrGroupes");
		}
		else
		{
			CountMoney = _CountMoney;
			var b = gameObject.AddComponent<ChangeScale>();
			b.Init(eScOrder.Gold);
			bRun = true;
		}
	}

	public IEnumerator CrGroupes()
	{
		for (int i = 0; i < CountGroupes; i++)
		{
			var s = (ScrGold)Instantiate(BrameroGui.use.scrGold, BrameroGui.use.scrGold.transform.position, Quaternion.identity);
			s.Init(20, myTrans.parent, false);
			yield return new WaitForSeconds(0.2f);
		}
		
		myRenScr.enabled = true;
		var b = gameObject.AddComponent<ChangeScale>();
		b.Init(eScOrder.Gold);
		bRun = true;
		yield break;
	}
#endregion
}
