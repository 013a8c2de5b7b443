/*
 * Moves the object along its local axes at the velocity set by StartFly and destroys it once its
 * lifetime ends. While Battle.isPlay it stops, deactivating myEnvir once, and reactivates it when
 * play ends.
 */
using UnityEngine;

public class FlyEnvir : MonoBehaviour {		
	bool startInit;	
	[HideInInspector] public bool stop = false;
	private Transform myTrans;
	[SerializeField] private Envir myEnvir;
	
	private Vector3 direct = Vector3.forward;
	private float timeLife = 100;
	bool show = true;
	
	Transform cachedTransform{
		get { 
			if(!myTrans)
				myTrans = transform; 			
			return myTrans; 
		}
	}
	
	public void StartFly(Vector3 directMoved, float speed, float _timeLife){		
		direct = directMoved * speed;		
		// Stored as an absolute Time.time deadline.
		timeLife = Time.time + _timeLife;		
		startInit = true;		
	}
	
	// Update is called once per frame
	void Update () {		
		if(!startInit || stop)
			return;
		
		if(Battle.isPlay){
			if(show && myEnvir != null){
				show = false;
				myEnvir.Active = false;			
			}
			return;			
		}
		
		if(!show){
			show = true;
			myEnvir.Active = true;
		}
		
		if(Time.time > timeLife){
			startInit = false;
			Destroy(gameObject);
		}
		
		// Still runs on the frame the destroy is requested.
		cachedTransform.Translate(direct * Time.smoothDeltaTime, Space.Self);		
	}
}
