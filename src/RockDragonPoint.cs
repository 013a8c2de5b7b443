/*
 * Breakable rock tied to a PointTargetStayDragon. Dead passes true as the bonus flag to the base
 * regardless of its argument, activates pointDragon, disables the collider and plays a break
 * sound. reset reverses this. Hover tracks a 0.25 s dwell in statechangeMesh, and leaving restores
 * the original mesh.
 */
using UnityEngine;

public class RockDragonPoint : ActiveBattleObject {
			[SerializeField]private PointTargetStayDragon pointDragon;
			[SerializeField]private Collider myCol;
	
			Mesh startMesh;
			MeshFilter myFilter;
			float startOverTime,hoverTime;
			bool startchangeMesh,statechangeMesh;
			
			MeshFilter filter{
					get{
						if(!myFilter){
							// First access caches the renderer's MeshFilter and its starting mesh,
							// which exitHoverMouse restores later.
							myFilter = myRend.GetComponent<MeshFilter>();
							startMesh = myFilter.mesh;
						}
						return myFilter;
					}
			}
	
			void OnMouseOver(){
				if(!startchangeMesh&&Time.time>startOverTime){
					startchangeMesh = true;
					hoverTime =  Time.time + 0.25f;
				}
				
				if(startchangeMesh&&!statechangeMesh&&Time.time>hoverTime){
					statechangeMesh = true;
				}
			}
			bool exitHoverMouse{
				set{
					filter.mesh = startMesh;
					statechangeMesh = false;
					startchangeMesh = false;
					hoverTime = 0;
					startOverTime = 0;
				}
			}
			void OnMouseExit(){
				exitHoverMouse = true;
			}
	
			public override void Dead(int indexEffect,bool addbonus){
					base.Dead(indexEffect,true);
					pointDragon.Active = true;
					myCol.enabled = false;
					SoundManager.PlayOneShot("GUISoundsBattle","BreakStone");
			}
			public override bool reset{
					set{
						base.reset = value;
						pointDragon.Active = false;
						myCol.enabled = true;
						exitHoverMouse = true;
					}
			}
}
