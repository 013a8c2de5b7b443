/*
 * Casts a fireball at the object's position. StartInit spawns the projectile above and ahead of
 * the camera, and after the configured delay Update steers it toward the target at a limited turn
 * rate. On arrival, Explose shakes the camera, spawns the explosion effect and damages monsters
 * and active battle objects within the radius.
 */
using UnityEngine;

public class FireballScroll : MonoBehaviour {

    public  GameObject bullet, effectExplose;
	private bool start;
	private float timeDelay;
	public  GameObject arrowTarget;

	private bool init;
	
	
	private Transform current;
	private Vector3 direct;
	private Vector3 target;
	private Vector3 forwardDirect;
    private float value;

	private bool explose;
	
	private float speed = 1f;
	private float forceshake = 0.25f;

	
	public void StartInit(float _forceshake) {
        Battle.addRemove = gameObject;
	    timeDelay = Time.time + infoBattle.consumables.FireballScroll.delay;        
        speed = infoBattle.consumables.FireballScroll.speed;
	    // The target is the scroll object's own position, fixed at cast time.
	    target = transform.position;
	  
	  
        // The projectile starts 10 units ahead of the camera and 14 units above that point.
        Vector3 posInstBullet = msCamera.world.transform.position + msCamera.world.transform.forward * 10f;
        posInstBullet.y += 14f;
       
            
         current = (Instantiate(bullet, posInstBullet, Quaternion.identity) as GameObject).transform; 
         Battle.addRemove = current.gameObject;
	    forceshake = _forceshake;
            SoundManager.PlayOneShot("GUISoundsBattle", "CastFireball");

            init = true;      
	}
	
	
	void Explose(){
		// The explose flag makes the explosion happen only once.
		if(!explose){
		explose = true;						
		
		infoBattle.effectShakeCamera(forceshake);
		
		Destroy(current.gameObject, 0.1f);
		Destroy(Instantiate(effectExplose, target, Quaternion.identity), 1.5f);
		UnitEnemy[] units = Battle.NearnessAllMonsters(target, infoBattle.consumables.FireballScroll.radius, false);
		
		// The damage is scaled by the C11 factor, and the same value hits both monsters and battle
		// objects.
		float damageVal = infoBattle.consumables.FireballScroll.damage * mCollections.kefAdd(mCollections.typeId.C11);
		if(units != null){
			for(int i = 0; i < units.Length; i ++){
				// Each monster takes its damage after a 0.1 s delay.
				units[i].DelayDamage(damageVal, 0.1f, TypeImpactInBattle.magical);
			}
		}
					
		Battle.current.damageActiveBattleObjects(damageVal, infoBattle.consumables.FireballScroll.radius, target);
        SoundManager.PlayOneShot("GUISoundsBattle", "HitFireball");
        Destroy(gameObject, 1f);
		}
	}
	
	void Update () {				 
		if(!init)return;
		if(!start){
		 if(Time.time > timeDelay){ start = true; } return;
		}
		if(explose)return;
	  
	   direct = target - current.position;
       value = direct.sqrMagnitude;
       // A sqrMagnitude below 2 means within about 1.41 units, at which point the target arrow is
       // removed.
       if (value < 2f && arrowTarget != null) Destroy(arrowTarget);

        // A squared distance of 0.05, about 0.22 units, counts as arrival.
        if (value > 0.05f)
        {
            // The projectile's forward is its negative right axis.
            forwardDirect = -current.right;
            float maxdelta = 360f * Time.smoothDeltaTime;
       
            float angle = Vector3.Angle(forwardDirect, direct);             
            direct.Normalize();
            // Turning is limited to 360 degrees per second: at 90 degrees off and a 0.02 s frame,
            // maxdelta is 7.2 and the slerp fraction is 0.08.
            if (angle > maxdelta) current.right = -Vector3.Slerp(forwardDirect, direct, maxdelta / angle);
            direct *= speed;
            current.Translate(direct * Time.smoothDeltaTime);         
        }
        else Explose();	   
	}

}
