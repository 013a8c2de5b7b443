/*
 * Applies repeated area damage around a fixed point. StartInit records the position and schedules
 * destruction, then Update hits every TurretUnit that Battle.FindAllTurretUnit returns within the
 * radius, once per 0.15 s tick.
 */
using UnityEngine;

public class CloudDamage : MonoBehaviour {
	private float currentTime;
	private Vector3 pos;
	private float timePeriod = 0.15f;
	public TypeImpactInBattle impact = TypeImpactInBattle.magical;
	private float radius = 1f;
	private float damage = 1f;
	private bool startInit;
	private TurretUnit[] units;
	public void StartInit(float damageUnit, float timeLife, float radiusFind){ 	
		pos = transform.position;
		Destroy(gameObject, timeLife); 
		currentTime = Time.time + timePeriod;
		radius = radiusFind;
		damage = damageUnit;
		startInit = true;
	}	
	
	void Update(){ 
		if(!startInit)return;
		if(Time.time > currentTime){
		  currentTime = Time.time + timePeriod;
		  units = null;
		  units = Battle.FindAllTurretUnit(pos, radius);  
		  if(units != null){				
			for(int i = 0; i < units.Length; i ++){
				units[i].Damage(damage, impact);
				// Any unit left at or below 0.01 health after the hit is finished off with Dead.
				if(units[i].health <= 0.01f) units[i].Dead(); 
			}			
		  }
		}
	}
}
