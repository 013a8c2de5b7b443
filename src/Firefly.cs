/*
 * Moves a firefly along a path of points at constant speed, starting at index 1 because it is
 * spawned at the first point. It is destroyed delaydestroy seconds after reaching the last point,
 * and a path of fewer than two points destroys it at once.
 */
using UnityEngine;

public class Firefly : MonoBehaviour {	
	
	[SerializeField]
	private float speed = 3f;  
	[SerializeField]
	private float delaydestroy = 10f;      
    
	private int targetIndex = 1;
	private Vector3[] path;    	
	private Transform current;	
	private bool isStartUpdate;
	private Vector3 direct;
	private Vector3 targetPos;
	private int countPoint;

	
	public void StartInit(Vector3[] _path){
		path = _path;
		countPoint = path != null ? path.Length : 0;
		if(countPoint > 1)	{
			// countPoint becomes the last valid index of the path.
			countPoint --;
			Battle.addRemove = gameObject;
			current = transform;
			targetPos = path[targetIndex];
				SoundManager.PlayOneShot("EnemyBattle", "FireFly");
			isStartUpdate = true;
		}else{
		Destroy(gameObject);
		}
	}	 

	void Update () {
	 if(!isStartUpdate)return;
	 
	 direct = targetPos - current.position;
	 // A squared distance of 0.01, that is 0.1 units, counts as reaching the point.
	 if(direct.sqrMagnitude > 0.01f){
		direct.Normalize();
		current.Translate(direct * Time.smoothDeltaTime * speed);		
	 } else{
		targetIndex += 1;
		if(targetIndex > countPoint){
			isStartUpdate = false;
			Destroy(gameObject, delaydestroy);
			return;
		}
		targetPos = path[targetIndex];
	 }
	}
}
