/*
 * Flies a missile in two phases. First it moves straight along its facing at speedUp until it
 * reaches targetBufPos; then it moves at speedFly while turning toward targetEndPos at up to 360
 * degrees per second. At the end point it deals splash damage. If a cloud time was given, it then
 * hides the missile and runs a coroutine that damages monsters in a 2-unit radius every 0.15 s by
 * a share of their max health, and destroys itself afterwards.
 */
using UnityEngine;
using System.Collections;

public class HeavyMissile : MonoBehaviour {

	private bool startInit;

	private float speedUp = 3f;
	private float speedFly = 3f;

	private Vector3 targetEndPos = Vector3.zero;
	private Vector3 targetBufPos = Vector3.zero;
	private float radiusSplash = 1f;
	private float damage = 1f;
	private Vector3 forwardDirect = Vector3.forward;				
	private Transform myTrans;
	private float speed = 1f;
	private Vector3 moved = Vector3.one;	
	
	[SerializeField]
	private GameObject effect;
	[SerializeField]
	private GameObject effect2;
	private bool cloudDamage;
	[SerializeField]
	private Renderer show;
	private float timeCloud;
	private float multyDamage;
	private bool isToEndTargetPos;

	/// <summary>
	/// Caches the transform on first access.
	/// </summary>
	public  Transform current{ get{
		if(myTrans == null){
			myTrans = transform;
		}
		 return myTrans; }}
	
	public void StartInit(Vector3 _targetEndPos, Vector3 _targetBufPos, float _speedUp, float _speedFly, float _damage, float _radiusSplash, float _timeCloud, float _multyDamage) {
		SoundManager.PlayOneShot("SkillTurret", "MissileStart");
		targetEndPos = _targetEndPos;
		targetBufPos = _targetBufPos;
		radiusSplash = _radiusSplash;

		speedUp = _speedUp;
		speedFly = _speedFly;
		startInit = true;		
		damage = _damage;
		cloudDamage = _timeCloud > 0f;
		// Without a cloud the missile is destroyed after 6 s whether or not it has arrived; with a
		// cloud, destruction waits for the cloud coroutine.
		if(cloudDamage) { multyDamage = _multyDamage; timeCloud = _timeCloud; } else Destroy(gameObject, 6f);
	}
	
	IEnumerator _cloudDamage(Vector3 pos, float radiusDamage){		
		SoundManager.PlayOneShot("SkillTurret", "HalfLife");
		// The cloud effect outlives the damage window by 0.15 s.
		Destroy(Instantiate(effect2, pos, effect2.transform.rotation), timeCloud + 0.15f);
		float endTimeEffect = Time.time + timeCloud;

		// One damageInfo is reused for every hit, and its value is overwritten per target.
		damageInfo _damage = new damageInfo(damage);

		while(Time.time < endTimeEffect){
			yield return new WaitForSeconds(0.15f);
			UnitEnemy[] find = Battle.NearnessAllMonsters(pos, radiusDamage, true);
			if(find != null){				
                for(int j = 0; j < find.Length; j ++){
                    // multyDamage 0.05 on a monster with 400 max health deals 20 per tick.
                    _damage.value = multyDamage * find[j].maxHealth;
                    find[j].Damage(TypeImpactInBattle.physical, _damage);
				}
			}
		}
		
		Destroy(gameObject);
		yield return null;
	}
	
	void splashDamage(Vector3 posBullet, float radius, float damage){
		SoundManager.PlayOneShot("SkillTurret", "MissileHit");
		infoBattle.effectShakeCamera(0.125f);
		Destroy(Instantiate(effect, posBullet, Quaternion.identity), 2.5f);
			UnitEnemy[] units = Battle.NearnessAllMonsters(posBullet, radius, true);
			if(units != null){
				for(int i = 0; i < units.Length; i ++){
					units[i].DelayDamage(damage, 0.1f, TypeImpactInBattle.physical);
				}
			}
		
		Battle.current.damageActiveBattleObjects(damage, radius, posBullet);
		  
		// With a cloud, destruction is left to the cloud coroutine.
		if(!cloudDamage)Destroy(gameObject);	
    }
	
			
	void Update () {
		if(!startInit)return;
		// The missile's forward is its negative right axis, as in the other projectiles.
		forwardDirect = -current.right;
        speed = isToEndTargetPos ? speedFly : speedUp;
        moved = forwardDirect * speed * Time.smoothDeltaTime;
	    current.position += moved;		
	
	// No steering happens in the first phase, so the missile keeps its spawn facing until it
	// reaches targetBufPos.
	if(isToEndTargetPos){
	  Vector3 direct = targetEndPos - current.position;
      float maxdelta = 360.0f * Time.smoothDeltaTime;
	  float angle = Vector3.Angle(forwardDirect, direct);
      if (angle > maxdelta) 
			 current.right = -Vector3.Slerp(forwardDirect, direct.normalized, maxdelta / angle);	  
   	}
	
		
		if(!isToEndTargetPos){
			if((targetBufPos - current.position).sqrMagnitude < 0.05f){
				isToEndTargetPos = true;
				// Returning here skips the end-point check for the frame in which the phase
				// changes.
				return;
			}
		}	
		
		if(isToEndTargetPos){
			if((targetEndPos - current.position).sqrMagnitude < 0.05f){
                // Clearing startInit stops Update, so the splash and the cloud start only once.
                startInit = false;
				splashDamage(current.position, radiusSplash, damage);
				if(cloudDamage){ show.enabled = false; StartCoroutine(_cloudDamage(current.position, 2f)); }
			}
		}
	}
}
