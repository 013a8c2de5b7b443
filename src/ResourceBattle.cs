/*
 * Destructible battle resource. Damage lowers currenthealth and updates the health bar. At zero it
 * awards an energy bonus, clears battleDragon.resourceFindTarget and reports a Destroy event to
 * Battle. A temporary resource is then destroyed, while any other one is only hidden. reset
 * restores full health and visibility, so a hidden resource can be reused.
 */
using UnityEngine;

public class ResourceBattle : BattleObject {
		public Battle.typeResources type;
	
		Vector3 currentPos = Vector3.zero;
		Vector3 posBonus = Vector3.zero;
		Transform myTrans;
		bool Show = true,Process,initPos;
		[HideInInspector]
		public bool tempResource;
		public float health=100;
		float currenthealth=100;
		
		[SerializeField]private Renderer rend;
		[SerializeField]HealthBar healthBar;
	
		public Transform current{
			get{
				if(myTrans==null){
					myTrans = transform; 
				}
				return myTrans;
			}
		}
		public Vector3 pos{
			get{
				if(currentPos==Vector3.zero){
					currentPos = current.position;
				}
				return currentPos;
			}
		}
		public void Damage(float value){
			// A depleted resource ignores further hits, so the bonus and the event fire once per
			// life.
			if(currenthealth<=0)return;
			processStart = true;
			currenthealth-=	value;
			if(currenthealth<0)currenthealth=0;
			// The bar shows a fraction of full health: with health 100 and currenthealth 30 it
			// gets 0.3.
			healthBar.valueIndicator = currenthealth/health;
			healthBar.show = true;
			if(currenthealth<=0){
				AddBonus();
				battleDragon.resourceFindTarget = null;
				if(!tempResource)isVisible = false;
				else Destroy(gameObject);
				Battle.current.eventConrol(type,Battle.typeEvent.Destroy);
			}
		}
		public void AddBonus(){
			// The bonus spot is computed once, 0.65 above the object and 0.5 toward negative z.
			if(!initPos){
				initPos=true;
				posBonus = transform.position;
				posBonus.z-=0.5f; 
				posBonus.y+=0.65f; 
			}
			infoBattle.Energy(Mathf.RoundToInt(50*mCollections.kefAddArtefacts(mCollections.typeId.C1)),posBonus);
			Destroy(Instantiate(infoBattle.prefab(40),posBonus,Quaternion.identity),3.25f);
		}
		public bool reset{
			set{
				processStart = false;
				isVisible = true;
				healthBar.reset = true;
				currenthealth = health;
			}
		}
		public bool isVisible{
			get{
				return Show;
			}
			set{ 
				if(!value)healthBar.show = false; 
				rend.enabled = value;
				gameObject.SetActiveRecursively(value);
				Show = value; 
			}
		}	
		public  bool processStart{
			set{
				if(Process!=value){
					Process = value; 
					healthBar.show = value;
				}
			}
		}
		public override void Click(){
			
		}
}
