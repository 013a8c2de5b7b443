/*
 * Clickable rally marker. show switches its two renderers, its collider, its light emission and
 * its active state together. Click calls ManGoToRailPoint on Turret.selectedArcanePillar with this
 * point's position, plays the optional scale effect and hides the pillar's rail points.
 */
using UnityEngine;

public class RallyPoint : BattleObject {
		public ParticleSystem effectLight;
		
		[SerializeField]private Renderer[] myRend;
		
		Vector3 _pos = Vector3.zero;
		Transform myTrans;
		Collider myCol;
		
		[SerializeField]private effectScaleColor effect;

		Transform current{
			get{
				if(myTrans==null){
					myTrans = transform;
				}
				return myTrans;
			}
		}
		public Vector3 pos{
			get{
				// Position is cached on first read, but an object sitting exactly at the origin is
				// re-read on every access.
				if(_pos==Vector3.zero){
					_pos = transform.position;
				}
				return _pos;
			}
		}
	
		bool enableCollider{
			set{
				if(!myCol){
					myCol = collider;
				}
				myCol.enabled = value;
			}
		}
		public bool show{
			set{
				// myRend must hold at least two renderers.
				myRend[0].enabled = value;
				myRend[1].enabled = value;
				enableCollider = value;
				effectLight.enableEmission = value;
				if(gameObject.active!=value){
					gameObject.SetActiveRecursively(value);
				}
			}
		}

		public override void Click(){
			if(!Turret.selectedArcanePillar)return;
			Turret.selectedArcanePillar.ManGoToRailPoint(this.current.position);
			if(effect!=null)effect.Play = true;
			Turret.selectedArcanePillar.ShowRailPoints = false;
		}
}
