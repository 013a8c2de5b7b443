/*
 * Runs a timed area effect at the object's spawn point. StartInit reads the dragon Decay skill
 * settings and scales them by skill power and collection factors. It then starts a coroutine that,
 * every 0.15 s, damages all nearby monsters by a fraction of their own max health.
 */
using UnityEngine;
using System.Collections;

public class Decay : MonoBehaviour {

    private bool isStartUpdate;
	
	public void StartInit () {
	    infoActiveObjectsSettings.skillDecay skillOpt = infoBattle.skillsDragon.Decay;
        // Example: duration 4 with powerAdd 0.5 gives period 6, before the C11 factor is applied.
        float period = skillOpt.duration * (1f + mSkills.powerAdd);

	    StartCoroutine(Effect(period * mCollections.kefAdd(mCollections.typeId.C11), skillOpt.radius * mCollections.kefAdd(mCollections.typeId.C11), 
            skillOpt.valueDamage * mCollections.kefAdd(mCollections.typeId.C13), TypeImpactInBattle.magical, 
            transform.position, 0.15f));

	    // The object lives for the period with the C11 factor applied, plus 0.25 s, so the
	    // effect runs its full length.
	    Destroy(gameObject, period * mCollections.kefAdd(mCollections.typeId.C11) + 0.25f);
        isStartUpdate = true;
	}

    public static void Damage(float radius, float multyDamage, TypeImpactInBattle impact, Vector3 pos)
    {
        UnitEnemy[] units = Battle.NearnessAllMonsters(pos, radius);
        if (units != null)
        {
            int qt = units.Length;
            // One damageInfo is reused for all targets, and its value is overwritten before each
            // call.
            damageInfo damageVal = new damageInfo(1f);
            for (int i = 0; i < qt; i++)
            {
                // Damage scales with each target: multyDamage 0.02 on a monster with 500 max
                // health deals 10 per tick.
                damageVal.value = multyDamage * units[i].maxHealth;
                units[i].Damage(impact, damageVal);
            }
        }
    }
		
	private IEnumerator Effect(float period, float radius, float multyDamage, TypeImpactInBattle impact,Vector3 pos, float updateInterval){		
		float endTime = Time.time + period;		
		while(Time.time < endTime){			
			// The wait comes before the hit, so the first hit lands one interval after the start,
			// and the last can fall up to one interval after endTime.
			yield return new WaitForSeconds(updateInterval);
            Damage(radius, multyDamage, impact, pos);
		}
	}

    void Update()
    {
        if (!isStartUpdate) return;
    }
	
}
