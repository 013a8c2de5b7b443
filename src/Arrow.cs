/*
 * Flies an arrow along its negative local X axis after StartInit, spinning it about that axis. It
 * can home on a target with a capped turn rate and shrinks toward a fraction of its starting
 * scale. The arrow is destroyed 3.5 s after launch, or 0.25 s after its first collision, which
 * also stops movement.
 */
using UnityEngine;

public class Arrow : BattleShell {
	[SerializeField]
	[HideInInspector]
	Rigidbody myRig;
	
	[HideInInspector]
	[SerializeField]
	Transform myTrans;
	
	Transform cachedTransform {
		get {
			if (myTrans == null)
			{
				myTrans = transform;
			}

			return myTrans;
		}
	}

	Rigidbody cachedRigidbody{
		get{
			if(myRig==null){
				myRig=rigidbody;	
			}
			return myRig;
		}
	}
	
	bool isTarget=false,contact=false;
	
	bool startInit;
	
	Vector3 targetPos;
	Vector3 forward;
	Vector3 moved;
	Vector3 direction;
	
	float delta;
	
	public float turnSpeed = 360.0f;
	public float speed = 15.0f;
	public float littleScale=0.3f;
	Vector3 toScale=Vector3.zero;
	public float rotateArrow=360f;
	
	float startTimeDestroy=1f;
	
	Vector3 directRotateFly;
	float speedScale=2f;
	
	public float Damage=100f;

	public void StartInit(float tensionForce, Vector3 _targetPos){
		// Negative tension is halved in magnitude (-2 becomes 1), shifts the target, and gives a
		// smaller, slower-shrinking arrow.
		if(tensionForce<0f){
			tensionForce*=-0.5f;
			_targetPos.x+=10.5f;
			_targetPos.z-=4f;
			littleScale = 0.1f;
			speedScale=0.35f;
		}
		directRotateFly=Vector3.right * rotateArrow;
		// The multiplication is applied on every call, so repeated calls compound the speed.
		speed*=tensionForce;
		// A zero target disables homing.
		if(_targetPos!=Vector3.zero){
			isTarget = true;
			targetPos=_targetPos;
		}
		toScale=cachedTransform.localScale*littleScale;
		startTimeDestroy=Time.time+3.5f;
		startInit=true;
	}


	void Update () {
		if(contact || !startInit) return;
		if(Time.time>startTimeDestroy){
			contact=true;
			Destroy(this.gameObject);
			return;
		}
		
		forward = -cachedTransform.right;
		
		delta=Time.smoothDeltaTime;
		moved=forward*speed*delta;
		
		cachedTransform.position+=moved;
		
		cachedTransform.Rotate (directRotateFly*delta,Space.Self);
		
		if (isTarget) {
			direction = targetPos-cachedTransform.position;
			
			float tempSpeed = turnSpeed*delta;
			float angleVectors=Vector3.Angle(forward,direction);
			
			
			// The turn per frame is capped at turnSpeed*delta degrees, for example 360*0.02 = 7.2.
			// Once the remaining angle is within that cap, homing stops for good.
			if (angleVectors>tempSpeed) 
				cachedTransform.right = -Vector3.Slerp(forward, direction.normalized, tempSpeed/angleVectors);
			else
			{
				isTarget = false;
			}
		}
		
		cachedTransform.localScale=Vector3.Lerp(cachedTransform.localScale,toScale,delta*speedScale);
	}	
	
	void WakeUp(){
		cachedRigidbody.WakeUp();
		Destroy(this.gameObject,5f);
	}
	
	void OnCollisionEnter (Collision collision)
	{
		// Only the first collision schedules destruction.
		if(contact) return;
		contact=true;
		Destroy(this.gameObject,0.25f);
	}	
}
