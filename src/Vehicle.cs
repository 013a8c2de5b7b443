/*
 * An airship that, after a random 10–50 s, flies forward along a leg of fixed waypoint positions,
 * waits timeStay seconds, flies a return leg and then schedules its next flight. The static use
 * points at the last instance to run Start, so the static Moved and posBonus work only after that.
 * processMoved is true for the whole flight; it blocks Click and any new Moved call.
 */
using UnityEngine;
using System.Collections;

public class Vehicle : Fabric {
	
	public float timeStay = 10f;
	
	public float speedRotate = 2f;
	public float speedToTarget = 5f;
	public float speedReturn = 5f;
	public float bostUp = 0.25f;
	public float boostDown = 0.4f;
	public float minspeedDown=0.35f;
	public float boostRotate = 0.25f; 
	public float multyresetrotate = 0.6f;
	
	[SerializeField][HideInInspector]
	private Transform[] waypoints;

	private Vector3[] pathPoint;

	private bool isPlayAnim;
	
	[SerializeField][HideInInspector]private Animation myAnim;
	
	/// <summary>
	/// Static, so it is shared by every instance.
	/// </summary>
	private static bool processMoved=false;

	private static Vehicle use=null;
	public static void Moved(){
		if(!processMoved){
			processMoved = true;
			// Flies after 0.1 s; use must already be set by Start.
			use.StartCoroutine( use._Moved(0.1f));			
		}	
	}
	
	public static Vector3 posBonus{
		get{
			return use!=null ? use.current.position : Vector3.zero;
		}
	}
	
	/// <summary>
	/// Moves one waypoint at a time from startIndex to endIndex, after first snapping to the start.
	/// With upSpeed true it speeds up from 0 toward speed by bostUp per second; otherwise it slows
	/// from speed by boostDown per second until it reaches minspeedDown. The turn rate ramps up by
	/// boostRotate and drops to speedrotate*multyresetrotate at each waypoint, for example
	/// 2*0.6=1.2.
	/// </summary>
	private IEnumerator movedpathPoint(bool upSpeed,int startIndex,int endIndex,float speed,float speedrotate){		
		bool up      = endIndex > startIndex ? true : false;
		int targetIndex = up ? startIndex+1: startIndex-1;
		current.position = pathPoint[startIndex];
		Vector3 direct = Vector3.zero;
		float currotate  = 0;
		float curspeed	 = upSpeed ? 0 : speed;
		while(up && startIndex<endIndex || !up && startIndex>endIndex){
			yield return null;
			direct = pathPoint[targetIndex]-pathPoint[startIndex];
			if(currotate<speedrotate) currotate+=Time.smoothDeltaTime*boostRotate;
			if(upSpeed && curspeed<speed){
				curspeed+=Time.smoothDeltaTime*bostUp;
			}else if(!upSpeed && curspeed>minspeedDown){
				curspeed-=Time.smoothDeltaTime*boostDown;
			}
			if (direct != Vector3.zero){
				// Faces -direct, so the model's forward axis points away from the direction of
				// travel.
				current.rotation = Quaternion.Slerp(current.rotation,Quaternion.LookRotation(-direct),Time.smoothDeltaTime*currotate);
			}

			current.Translate(direct.normalized*(Time.smoothDeltaTime*curspeed),Space.World);
		
			// Squared distance 0.1 means about 0.32 units.
			if((current.position - pathPoint[targetIndex]).sqrMagnitude < 0.1f){
				startIndex 	 = targetIndex;
				targetIndex = up ? targetIndex+1: targetIndex-1;
				currotate	= speedrotate*multyresetrotate;
			}
		}
	}
	
	/// <summary>
	/// Waypoints 0–3 form the outbound leg and 4–7 the return leg, so at least 8 waypoints are
	/// needed. The collider is off, and the ship can't be clicked, only while it flies.
	/// </summary>
	private IEnumerator _Moved(float delay){
		yield return new WaitForSeconds(delay);
		processMoved = true;
		col.enabled = false;
		// Started by name so that StopCoroutine("StartAnim") can cancel a clip sequence that is
		// still running.
		if(isPlayAnim) StopCoroutine("StartAnim");
		StartCoroutine("StartAnim",true);
		yield return StartCoroutine(movedpathPoint(true,0,3,speedToTarget,speedRotate));
		yield return new WaitForSeconds(timeStay);
		yield return StartCoroutine(movedpathPoint(false,4,7,speedReturn,speedRotate));
    	StartCoroutine("StartAnim",false);
		processMoved = false;
		col.enabled = true;
		// Schedules the next flight, so flights repeat for as long as the object lives.
		StartCoroutine(_Moved(Random.Range(10f,50f)));
		yield return null;
	}
	private IEnumerator StartAnim(bool start){
		isPlayAnim = true;
		if(start){
			myAnim.CrossFadeQueued("AirShip start move",0.5f,QueueMode.PlayNow);
			// At 80% of the start clip, idle is stopped and the move loop fades in.
			yield return new WaitForSeconds(myAnim["AirShip start move"].length*0.8f);
			myAnim.Stop("AirShip idle");
			myAnim.CrossFadeQueued("AirShip move",0.5f,QueueMode.PlayNow);
			
		}else{
			myAnim.CrossFadeQueued("AirShip stop move",0.5f,QueueMode.PlayNow);
			yield return new WaitForSeconds(myAnim["AirShip stop move"].length);
			myAnim.Play("AirShip idle");			
		}
		isPlayAnim = false;		
		yield break;
	}
	
	public override void Click(){
		if(!processMoved)sWin.enabledVehicle = true;
	}

	void Start () {
		if(myAnim!=null) myAnim.Play("AirShip idle");
		use = this;
		int wp = waypoints.Length;
		pathPoint 		= new Vector3[wp];
		for(int i=0;i<wp;i++) pathPoint[i] = waypoints[i].position;
		
		// Positions are already copied, so the waypoint container is detached and destroyed; the
		// path stays fixed in world space as the ship moves.
		waypoints[0].parent.parent = null;
		Destroy(waypoints[0].parent.gameObject);
		 
		StartCoroutine(_Moved(Random.Range(10f,50f)));
	}
}
