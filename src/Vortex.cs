/*
 * Runs a stationary area-of-effect skill. StartInit must be called first: it reads the Vortex
 * skill settings and scales them by collection multipliers. A coroutine then damages and slows
 * every enemy within radius of the starting position every 0.15 seconds until the duration ends,
 * and finally destroys the object.
 */
using UnityEngine;
using System.Collections;

public class Vortex : MonoBehaviour
{
	bool isStartUpdate=false;

	float radius=1f;
	float period=1f;
	float damage=1f;

	float powerslow=0.5f;
	
	Vector3 pos=Vector3.zero;
	//**********************************

	public void StartInit()
	{
		infoActiveObjectsSettings.skillVortex curSkillsDragons=infoBattle.skillsDragon.Vortex;

		radius=curSkillsDragons.radius;

		float addtime=mCollections.kefAdd(mCollections.typeId.C11);

		period=curSkillsDragons.duration*addtime;

		damage=curSkillsDragons.Damage*(1+mSkills.powerAdd)*mCollections.kefAdd(mCollections.typeId.C11)*mCollections.kefAdd(mCollections.typeId.C13);

		powerslow=curSkillsDragons.valueSlow*mCollections.kefAdd(mCollections.typeId.C11);

		// Splits the total damage across ticks. For example, damage 10 over a period of 2 gives
		// 0.75 per 0.15 s tick, so about 13 ticks add up to roughly the full damage.
		float partDamage=damage*0.15f/period;
		pos=transform.position;
		StartCoroutine(EffectVortex(partDamage));
		isStartUpdate=true;
	}

	IEnumerator EffectVortex(float partDamage)
	{
		float endTime=Time.time+period;
		while(Time.time<endTime)
		{
			yield return new WaitForSeconds(0.15f);
			UnitEnemy[] find=Battle.NearnessAllMonsters(pos,radius);
			if(find!=null)
			{
				for(int i=0;i<find.Length;i++)
				{
					find[i].Damage(TypeImpactInBattle.magical,new damageInfo(partDamage,false));
					if(!find[i].isFreeze) find[i].Freeze(powerslow,period,false);
				}
			}
			Battle.current.damageActiveBattleObjects(partDamage,radius,pos);
		}
		Destroy(gameObject);
	}

	void Update ()
	{
		if(!isStartUpdate) return;
	}
}
