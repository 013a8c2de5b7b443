/*
 * Turns a destructible battle object into an energy source. When it dies, it swaps to a broken
 * mesh, switches from the first particle effect to the second and announces activation. It then
 * grants bonusEnergy every delayStartEnergy seconds at an offset point until the battle's break
 * flag is seen. Setting reset restores the original mesh and effects.
 */
using UnityEngine;
using System.Collections;

public class WellEnergy : ActiveBattleObject
{
	[SerializeField] private ParticleSystem[] effects;

	[SerializeField] private Mesh changeMesh;

	MeshFilter myFilter;

	public float delayStartEnergy=15f;
	public int bonusEnergy=25;

	Mesh startMesh;

	/// <summary>
	/// Fetches the MeshFilter from myRend on first read and records its initial mesh, so startMesh
	/// is known before Dead replaces it.
	/// </summary>
	MeshFilter filter{get{
		if(!myFilter){
			myFilter=myRend.GetComponent<MeshFilter>();
			startMesh=filter.mesh;
		}
			return myFilter;}}
	//**********************************
	
	public override void StartInit()
	{
		startMesh=filter.mesh;
	}
	
	public override bool reset{set{
		base.reset=value;
		
		filter.mesh=startMesh;

			if(effects!=null && effects.Length==2)
			{
				effects[1].Stop(true);
				effects[0].Play(true);
			}

			gameObject.active=false;gameObject.active=true;}}

	//---смерть юнита
	public override void Dead(int indexEffect,bool addbonus)
	{
		base.Dead(indexEffect,true);

		if(!startMesh) startMesh=filter.mesh;

		filter.mesh=changeMesh;

		StartCoroutine(startEnergyBonus());

		SoundManager.PlayOneShot("GUISoundsBattle","BreakWell");
	}

	Vector3 instPosBonus=Vector3.zero;

	IEnumerator startEnergyBonus()
	{
		instPosBonus=transform.position;
		instPosBonus.z-=0.5f;
		instPosBonus.y+=0.65f;
		effects[0].Stop(true);
		effects[1].Play(true);

		yield return null;
		BrameroSpeak.ShowMessage(LangXML.Label(50,"Энергетический колодец активирован."));

		float time=Time.time+delayStartEnergy;
		while(true)
		{
			while(time>Time.time)
			{
				yield return new WaitForSeconds(0.5f);
				if(infoBattle.breakCoroutine) yield break;
			}
			time=Time.time+delayStartEnergy;

			infoBattle.Energy(bonusEnergy,instPosBonus);
			yield return null;
		}
	}
}
