/*
 * A battle tile holding up and down meshes and a location. Effect wraps a timed pCor.movedToY call
 * in the effectplay flag, which Click checks together with Battle.current before doing anything.
 */
using UnityEngine;
using System.Collections;

public class InvertTile : BattleObject {

	public bool blocked = false;

	private MeshFilter myFilt;
	private Transform myTrans;
	[SerializeField]
	private Mesh upMesh;
	[SerializeField]
	private Mesh downMesh;
	public int index = -1;
	public MapRoutes.Location currentLocation = MapRoutes.Location.Battle0;
	
	float heightUp = 0.075f;
	float heightDown = -0.075f;
	
	bool effectplay = false;
	
	Mesh changeMesh{
		set{
			// The MeshFilter is looked up lazily, and a null mesh leaves the current one in place.
			if(!myFilt) myFilt = GetComponent<MeshFilter>();
			if(value != null)
				myFilt.mesh = value;
		}
	}
	
	Transform current{
		get{
			// The transform is cached after the first access.
			if(!myTrans) myTrans = transform;
			return myTrans;
		}
	}

	IEnumerator Effect(float val){
		effectplay = true;
		yield return StartCoroutine(pCor.movedToY(current, val, 0.35f, true));
		yield return null;
		effectplay = false;
		yield break;
	}
	
	public override void Click (){
		if(!effectplay && Battle.current != null){
		}
	}

}
