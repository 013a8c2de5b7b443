/*
 * Heals the weakest enemy near the jar once. After StartInit, Update calls Battle.FindEnemyWeakest
 * within the radius. On the first hit it adds health, plays a sound, attaches a short effect and
 * destroys the jar. If no enemy is found, the jar expires after timeLife.
 */
using UnityEngine;

public class JarHealth : BattleObject {
				public GameObject prefabEffect;
				bool startinit;
				Vector3 pos;
				float radius = 1,addhealth = 10,periodFindUpdate = 0.15f;	
				float currentTime = 1;
			public override void Click(){
				Destroy(gameObject);
			}
			public void StartInit(float timeLife,float radiusActivate,float healthAdd){
					Destroy(gameObject,timeLife);
					addhealth = healthAdd;
					radius =  radiusActivate;
					currentTime = Time.time + periodFindUpdate;
					pos = transform.position;
					startinit = true;
			}
			void Update(){
					if(!startinit)return;
					// The first search waits periodFindUpdate (0.15 s) after StartInit.
					// currentTime never advances after that, so later frames search on every
					// frame.
					if(Time.time>currentTime){
					UnitEnemy ens = Battle.FindEnemyWeakest(pos,radius);
					if(ens!=null){
						ens.health+= addhealth;	
						SoundManager.PlayOneShot("EnemyBattle","VineJarHealed");
						startinit = false;
						Transform trans = (Instantiate(prefabEffect) as GameObject).transform;
						trans.parent = ens.current.FindChild("AnimFrames");
						trans.localPosition =  Vector3.zero;
						trans.localScale = Vector3.one;
						Destroy(trans.gameObject,1.5f);
						Destroy(gameObject);
						}
					}
			}
}
