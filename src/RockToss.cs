/*
 * Flies a rock from the dragon's head to a target, then applies area effects there. StartInit
 * either builds an arced path with per-point scales from Cannon.posFlyBullet or, when directionFly
 * is set, prepares a straight flight. Update advances the rock along that route each frame and
 * calls Explose at the end. Explose damages enemies in range, stuns or slows the survivors,
 * damages active battle objects and removes the rock.
 */
using UnityEngine;

public class RockToss : MonoBehaviour {
				public bool directionFly;

				Transform myTrans;
				
				[SerializeField]private Renderer myRend;
	
				
				Vector3 endPosFly = Vector3.zero,direction = Vector3.zero,startPosFly = Vector3.zero;
				Vector3[] targetScale,pathPosFly;
				/// <summary>
				/// targetIndex starts at 1 because index 0 is the start point. Flight ends when
				/// targetIndex reaches count, and straight mode uses count 2.
				/// </summary>
				int targetIndex=1,count;
				bool isStartUpdate;
				public float speedFlyDirection = 15;
				float mgn_;
				float mgn_last = 1000000;
				
				
				[SerializeField]private GameObject effectExplose,effectPlacement;
	
				public float speedFly = 0.1f;
	
				Transform current{
					get{
						if(!myTrans){
							myTrans = transform;
						}
						return myTrans;
					}
				}
				void Explose(){
					SoundManager.PlayOneShot("DragonBattle","BoulderHit");
					Destroy(Instantiate(effectExplose,endPosFly,Quaternion.identity),4);
					infoActiveObjectsSettings.skillRockToss skill = infoBattle.skillsDragon.RockToss;
					UnitEnemy[] ens = Battle.NearnessAllMonsters(endPosFly,skill.radius*mCollections.kefAdd(mCollections.typeId.C11));
					if(ens!=null){
						for(int i=0,len=ens.Length;i<len;i++){
							// Damage grows with mSkills.powerAdd: a Damage of 100 with powerAdd
							// 0.2 deals 120.
							ens[i].Damage(TypeImpactInBattle.magical,new damageInfo(skill.Damage*(1+mSkills.powerAdd),false));
	                        if(!ens[i].isDead){
							    if (skill.effectStun)
							    {
								    ens[i].StoppedTime(skill.durationStun, 1);
							    }    
							    else
							    {
								    ens[i].Freeze(skill.forceSlow * mCollections.kefAdd(mCollections.typeId.C11), skill.durationSlow, false);
							    }
	                        }
						}
					}
					Battle.current.damageActiveBattleObjects(skill.Damage*mCollections.kefAdd(mCollections.typeId.C13),skill.radius*mCollections.kefAdd(mCollections.typeId.C11),endPosFly);
					Destroy(gameObject,0.15f);
				}
				public void StartInit(Vector3 pos){
					Destroy(Instantiate(effectPlacement,pos,Quaternion.identity),4);
					myRend.enabled = false;
					endPosFly = pos;
					gameObject.active = false;
					startPosFly = battleDragon.current.posHead;
					current.position = startPosFly;
					if(!directionFly){
							pathPosFly = Cannon.posFlyBullet(current.position,endPosFly,ref targetScale,current.localScale);
						 	count = pathPosFly!=null?pathPosFly.Length:0;
						 	// An arc needs at least two points. With fewer, an error is logged and
						 	// the rock is removed without exploding.
						 	if(count<2){
								Debug.LogError("Ошибка при инициализации полета скилла дракона RockToss");
								Destroy(gameObject);
								return;	
							}
							// One extra slot holds endPosFly so the arc ends exactly on the
							// target. Its scale copies the previous last entry.
							count ++;
						    System.Array.Resize(ref pathPosFly,count);
							pathPosFly[count-1] = endPosFly;
						
					        System.Array.Resize(ref targetScale,count);
						    targetScale[count-1] = targetScale[count-2];
					        current.localScale = targetScale[0];
					}else{
						count = 2;
					}
					
					
					
					
					gameObject.active = true;
					myRend.enabled = true;
					gameObject.SetActiveRecursively(true);
				    isStartUpdate = true;
				}
				void Update(){
					if(!isStartUpdate)return;
					direction = directionFly?(endPosFly - current.position):(pathPosFly[targetIndex] - current.position);
					mgn_ = direction.sqrMagnitude;
					// A waypoint counts as reached within a squared distance of 0.005 (about 0.07
					// units). In straight mode a growing distance means the rock has overshot, and
					// that also counts as arrival.
					if(mgn_<0.005f||(directionFly&&mgn_>mgn_last)){
						targetIndex ++;
						if(targetIndex==count){
							isStartUpdate = false;
							Explose();
							return;	
						}
					}else{ 
						if(!directionFly){
							// Each frame closes only a fraction of the remaining gap, so the rock
							// eases into each waypoint.
							current.position = Vector3.Slerp(current.position,pathPosFly[targetIndex],Time.smoothDeltaTime*speedFly);
							current.localScale = Vector3.Slerp(current.localScale,targetScale[targetIndex],Time.smoothDeltaTime*25);
						}else{
							current.Translate(direction.normalized*speedFlyDirection*Time.smoothDeltaTime);
							mgn_last = mgn_;
						}
					}
				}
}
