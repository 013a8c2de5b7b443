/*
 * Breakable rock occupying a turret point. Dead frees pointTurret, shows it when
 * Battle.current.showPoints is on, sets infoBattle.statePanelBuyTurret and disables the collider.
 * It passes true as the bonus flag to the base regardless of its argument. reset marks the point
 * occupied again and re-enables the collider.
 */
using UnityEngine;

public class RockTurretPlacement : ActiveBattleObject {

			[SerializeField]private PointBattleObject pointTurret;
			[SerializeField]private Collider myCol;
	
			Mesh startMesh;
			MeshFilter myFilter;
	
			float startOverTime,hoverTime;
			bool startchangeMesh,statechangeMesh;
	
			
			MeshFilter filter{
					get{
						if(!myFilter){
							myFilter = myRend.GetComponent<MeshFilter>();
							startMesh = myFilter.mesh;
						}
						return myFilter;
					}
			}
	
			void OnMouseOver(){
				// Hover starts a 0.25 s dwell timer. statechangeMesh turns true once the pointer
				// stays past it, and OnMouseExit clears both flags.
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
					pointTurret.Free = true;
					if(Battle.current.showPoints)pointTurret.show = true;
					infoBattle.statePanelBuyTurret = true;
					myCol.enabled = false;
			}
			public override bool reset{
					set{
						base.reset = value;
						pointTurret.Free = false;
						myCol.enabled = true;
						exitHoverMouse = true;
					}
			}
}
