/*
 * Spawns an enemy from an egg after a delay. StartInit stores the spawn data, registers the egg
 * through Battle.addRemove and schedules Activate. Activate shows an effect and plays a sound,
 * then builds the enemy, passes it to Battle.addMonstr and destroys the egg.
 */
using UnityEngine;

public class EggsSkill : MonoBehaviour {
			
			public MapRoutes.Location currentLocation = MapRoutes.Location.Battle0;
			
			public GameObject effectActivate;
	
			Vector3 posStart;
			Monsters typeInst;
			int startIndex,endIndex;
			
			void Activate(){
					Destroy(Instantiate(effectActivate,posStart,Quaternion.identity),2);
					SoundManager.PlayOneShot("EnemyBattle","EggBorn");
					UnitEnemy x = Instantiate(infoBattle.instantEnemy((int)typeInst)) as UnitEnemy;
					x.StartInit(x,startIndex,endIndex,posStart,currentLocation,null);															
					Battle.addMonstr = x;
					Destroy(gameObject);
			}
			
			public void StartInit(Monsters type,float timeActivate,Vector3 pos,int _startIndex,int _endIndex){
					posStart = pos;
	                Battle.addRemove = gameObject;
					startIndex =_startIndex; 
					endIndex = _endIndex;
					typeInst = type;
					// The delay is randomised to 0.75–1.35 times timeActivate, so a timeActivate
					// of 2 gives 1.5 to 2.7 seconds.
					Invoke("Activate",Random.Range(0.75f,1.35f)*timeActivate);
			}
}
