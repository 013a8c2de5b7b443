/*
 * Drives one flying dragon through a flag-driven state machine evaluated every frame: wandering
 * (straight legs or circling a random pivot), flying to a target point, landing by shrinking the
 * model and sliding onto the point, waiting out a delay or work period, and taking off by growing
 * back. Requests enter through ToProcess, ToCollect and ToPosIsland, which all funnel into
 * ToTargetProcess, and UpStart resets the flags to leave a point. The StartAnim coroutine reads
 * the same flags to choose fly or sitting clips, and BlendAnimation layers random extra clips on
 * top. Awake stores the latest awakened instance in the static main.
 */
using UnityEngine;

public class AirDragon : MonoBehaviour{
	public bool BlendAnim=true;
	private const float converskfFlyAround=359.4635f,converskfFlyRotate=6.28f;
	
	[SerializeField]
	private ParticleSystem[] effects;

	[SerializeField]
	private ParticleSystem Breathe;
	
	public float MaxRadius=5f,MinRadius=2f,speedLinear=5f,speedAngle=5f;
	public GameObject attention;
	public ParticleSystem effectTakeOff;
	[HideInInspector]
	public float[] fadeBlendAnim={0.15f,0.15f,0.15f};

	public bool WorkDragon,MainDragon,StayState;
	[HideInInspector]
	public bool StoppedMoved;
	
	public bool startoutAnim;
	
	[SerializeField]
	private infoTypeAnim[] infoAnim;
	
	[SerializeField]
	private string[] blendAnim;
	[SerializeField]
	private string[] flyAnim;
	
	/// <summary>
	/// StartAnim plays index 2 while working and picks 0 or 1 otherwise, so three entries are
	/// required.
	/// </summary>
	[SerializeField]
	private string[] sittingAnim;
	
	private bool initFirstMainDragon;
	
	private Vector3 mainPointStart=Vector3.zero;
	
	[SerializeField]private Animation myAnim;
	[SerializeField]
	private Transform Dummy;
	[SerializeField]
	private Vector3 littleScale=new Vector3(0.45f,0.45f,0.45f);
	[SerializeField]
	private Transform Shadow;
	private GameObject _ShadowObject;
	/// <summary>
	/// Wandering dragons more than 8 units from this point are sent back toward it at the end of a
	/// leg.
	/// </summary>
	private Vector3 centr=new Vector3(-13.7f,11.0f,-11.3f);
	private Vector3 pointAround=new Vector3(-11.0f,11.0f,-12.0f);
	private Vector3 littleScaleShadow=new Vector3(0.1f,0.1f,0.1f);
	
	private Build linkBuild;
	private ProcessProgress myRes;

	public Island myIsland;
	private float currentTime,endTime;
	private float smoothVal;
	/// <summary>
	/// tShadow passes 1 after about 1/0.21739 ≈ 4.6 s of smoothed time, and tTakeOffSpeed reaches
	/// full speed after about 2.3 s.
	/// </summary>
	private float tShadow,rateShadow=0.21739f;
	private float tTakeOffSpeed,rateTakeOffSpeed=0.43478f;
	/// <summary>
	/// Compared with squared distances: landing starts within sqrt(4.5) ≈ 2.12 units, the 1.15x
	/// test uses ≈ 2.27 units and the 1.85x test ≈ 2.89 units.
	/// </summary>
	private float offsetMaxTarget=4.5f;
	private float radius=3.0f;
	private float signMoved=1.0f;
	private float startBlenAnim=5.0f;
	private float WorkTimeCollect=5.0f;
	private float currentSpeed=1.0f;
	private float TimePhaseEnded=1.0f;
	private float delayWaiting;
	
	private bool WorkProcess;
	
	private bool linearMoved;
	
	/// <summary>
	/// Set when a new target is already too close; the dragon flies straight until it is past the
	/// 1.85x range, so it has room to turn and approach.
	/// </summary>
	private bool HoldOverWorkProcess;
	private bool Target;
	private bool ToPointDragon,WaitingDelay;
	
	private bool _Free=true;
	private bool LandingDragon,stepALanding,stepBLanding,takeOff;
	
	/// <summary>
	/// Requests that arrived during a landing are deferred through these flags until touchdown or
	/// the end of the wait.
	/// </summary>
	private bool holdstateOverWorkProcess;
	private bool holdstateOverStoppedProcess;
	
	private Vector3 holdOverTargetVector=Vector3.one;
	private Vector3 targetVector=Vector3.zero;
	
	private Quaternion relativeRotation=Quaternion.identity;
	
	private Vector3 relativePos=Vector3.zero;
	private Vector3 offsetScale=Vector3.zero;
	private Vector3 startScale=Vector3.one;
	
	public static AirDragon main=null;
	private void Awake () {
		main=this;
	}

	// Use this for initialization
	void Start () {
		StartCoroutine(StartAnim());
		// Non-main dragons start on a random heading and wander at once; the main dragon records
		// its spawn point as the place UnFree returns it to.
		if(!MainDragon){
			Vector3 ang=Vector3.zero;
			ang.y=Random.Range(0f,360f);
			current.localEulerAngles=ang;
			InitMoved ();	
		}else{
			mainPointStart=current.position;
		}
		currentSpeed=speedLinear;
		ShadowObject.active=StayState;
		startScale=Dummy.localScale;
		StartBreathe();
		IslandWorld.AddDelete=gameObject;
		// An island assigned beforehand is approached immediately with a one-second work time.
		if(myIsland!=null){
			ToPosIsland(myIsland.DragonPoint,myIsland);
		}
	}
	
	public void PlayEffect(int index,bool withchildren){
		effects[index].Play(withchildren);
	}
	
	void StartBreathe(){
		if(Breathe!=null){
			Breathe.Play(true);
		}
	}
	
	Transform myTrans;
	public Transform Hand;
	public Transform current{
		get{
			if(!myTrans){
				myTrans=this.transform;
			}
			return myTrans;	
		}
	}

	public bool Free{
		set{
			_Free=value;
		}
		get{
			return _Free;	
		}
	}
	
	public float TimeDelayWaitingAction{
		set{
			delayWaiting=value;	
		}
		get{
			return delayWaiting;	
		}
	}

	public void ToProcess(Vector3 toPos, float timeCollect, Build _myBuild){
		ToTargetProcess(toPos,timeCollect,null,_myBuild,null);
	}
	
	public void ToCollect(Vector3 toPos, float timeCollect, ProcessProgress _myRes){
		ToTargetProcess(toPos,timeCollect,_myRes,null,null);
	}

	public void ToPosIsland(Vector3 toPos, Island _myIsland){
		ToTargetProcess(toPos,1f,null,null,_myIsland);
	}
	
	/// <summary>
	/// The assigned value is ignored; the setter acts only if myRes reports it has stopped. During
	/// a landing that has not finished, takeoff is deferred until touchdown; otherwise the dragon
	/// leaves now.
	/// </summary>
	public bool StoppedProcess{
		set{
			if((myRes!=null) && myRes.StoppedProcess()){
				myRes=null;
				if(LandingDragon && !WaitingDelay){
					holdstateOverStoppedProcess=true;
				}else{
					UpStart=true;
					Free=true;
				}
			}
		}
	}
	
	public string Play{
		set{
			// A null or empty clip name falls back to flyAnim[1].
			string _anim=(!string.IsNullOrEmpty(value)) ? value :flyAnim[1];
			myAnim.CrossFadeQueued(_anim,0.75f,QueueMode.PlayNow);
		}
	}
	
	/// <summary>
	/// Returns the clip of the first entry whose type matches, or string.Empty when none does.
	/// </summary>
	string getnamerandomanim(string type){
		if(infoAnim!=null && infoAnim.Length>0){
			for(int j=0;j<infoAnim.Length;j++){
				if(infoAnim[j].nameTypePlayAnim.Equals(type)){	
					return infoAnim[j].anim;
				}	
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Runs for the component's lifetime. It plays one fly clip while free, or one sitting clip
	/// while waiting, then sleeps for that clip's length. During landing or takeoff it only yields
	/// a frame.
	/// </summary>
	System.Collections.IEnumerator StartAnim(){
		string _anim;
		while(true){
			if(!WaitingDelay && !LandingDragon && !takeOff){
				_anim=getnamerandomanim("Fly");
				myAnim.CrossFadeQueued(_anim,0.5f,QueueMode.PlayNow);	
				BlendAnimation();
				yield return new WaitForSeconds(myAnim[_anim].length);
			}else 
			if(WaitingDelay && !startoutAnim){
				_anim=(WorkProcess) ? sittingAnim[2] :  (Clause(50))? sittingAnim[0] : sittingAnim[1];
				myAnim.CrossFadeQueued(_anim,0.5f,QueueMode.PlayNow);
				BlendAnimation();
				yield return new WaitForSeconds(myAnim[_anim].length);
			}
			yield return null;	
		}
	}
	
	void BlendAnimation(){
		if(!BlendAnim) return;
		// Throttled by startBlenAnim: nothing blends in the first 5 s, then at most once every 0.5
		// to 1.75 s. An empty third name disables that layer.
		if((startBlenAnim-Time.time)<0f){
			startBlenAnim=Time.time+Random.Range(0.5f,1.75f);
			if(Clause(70)) myAnim.Blend(blendAnim[0],1f,fadeBlendAnim[0]);
			if(Clause(50)) myAnim.Blend(blendAnim[1],1f,fadeBlendAnim[1]);
			if((!string.IsNullOrEmpty(blendAnim[2])) && Clause(50))myAnim.Blend(blendAnim[2],1f,fadeBlendAnim[2]);
		}
	}
	
	public void UnFree(){
		current.parent=null;
		// Setting delayWaiting to now makes a pending wait expire on the next Update, once
		// StoppedMoved is cleared.
		TimeDelayWaitingAction=Time.time;
		if(MainDragon){
			myAnim.CrossFadeQueued(flyAnim[1],0.75f,QueueMode.PlayNow);		
			// The huge work time keeps the main dragon parked at its start point after it lands
			// there.
			ToTargetProcess(mainPointStart,1000000f,null,null,null);
		}
		myIsland=null;
		StoppedMoved=false;
		Free=true;
	}
	
	void InitMoved(){
		// Clause(30) picks a straight leg of 2.5 to 6.5 s about 31% of the time. Otherwise the
		// dragon circles a pivot placed radius units ahead of or behind it.
		linearMoved=Clause(30);
		if(linearMoved){
			endTime=Random.Range(2.5f,6.5f)+Time.time;	
		}else{
			endTime=timeAround(speedAngle) * Random.Range(0.25f,1f) + Time.time;
			signMoved=SignMoved;
			radius=Random.Range(MinRadius,MaxRadius);
			pointAround=signMoved*current.forward * radius+current.position;	
		}
	}
	
	void ToTargetProcess(Vector3 toPos, float timeCollect, ProcessProgress _myRes, Build _myBuild, Island _myIsland){
		bool _starttarget=true;
		// If the dragon is still approaching and already within ≈ 2.27 units, the new target is
		// stored in holdOverTargetVector and applied after a one-second wait. If it is waiting, it
		// takes off first.
		if(ToPointDragon){
			if(!WaitingDelay){
				if((targetVector-current.position).sqrMagnitude<offsetMaxTarget*1.15f){
					_starttarget=false;
					holdstateOverWorkProcess=true;
					holdOverTargetVector=toPos;
				}
			}else{
				UpStart=true;
			}
		}
		
		myRes=_myRes;
		myIsland=_myIsland;
		if(myIsland!=null){
			myIsland.Activate=false;
			InputControl.islandObj=null;
		}
		WorkTimeCollect=timeCollect;
		if(_starttarget){
			ToPointDragon=true;
			targetVector=toPos;
			if((targetVector-current.position).sqrMagnitude<offsetMaxTarget*1.15f){
				HoldOverWorkProcess=true;
			}
			WorkProcess=true;
		}
		// The first request to the main dragon starts a takeoff from littleScale: offsetScale =
		// 1.5 - 0.45 = 1.05 per axis, so Dummy grows from 0.45 toward 1.5.
		if(MainDragon && !initFirstMainDragon){
			initFirstMainDragon=true;
			startScale=new Vector3(1.5f,1.5f,1.5f);
			offsetScale=startScale-littleScale;
			tShadow=0f;
			tTakeOffSpeed=0f;
			takeOff=true;
		}
	}

	// Update is called once per frame
	void Update () {
		if(StoppedMoved) return;
		currentTime=Time.time;
		if(takeOff){
			const float rateScale=0.0125f ;
			// t grows with time since TimePhaseEnded, so each Slerp step takes a larger fraction
			// and convergence speeds up until the offset's squared length falls to 0.001 or less.
			float t=(Time.time- TimePhaseEnded) * rateScale;
			offsetScale=Vector3.Slerp(offsetScale,Vector3.zero,t);
			Dummy.localScale=startScale - offsetScale;
			smoothVal=Time.smoothDeltaTime;
			if(ShadowObject.active){
				if(tShadow<1.001f){
					tShadow+=rateShadow * smoothVal;
					Shadow.localScale=Vector3.one * Mathf.Lerp(Shadow.localScale.x,0.025f,tShadow);
				}else{
					ShadowObject.active=false;	
				}
			}
			if(tTakeOffSpeed<1.001f){
				tTakeOffSpeed+=rateTakeOffSpeed * smoothVal;
			}
			// The model's nose is its negative local X axis. The argument 0 is Space.World, which
			// matches the world-space direction taken from current.right.
			current.Translate(-current.right * Mathf.Lerp(0.05f,speedLinear,tTakeOffSpeed)*smoothVal,0);

			if(offsetScale.sqrMagnitude<=0.001f){
				takeOff=false;
				Dummy.localScale=startScale;

				ShadowObject.active=false;
				Shadow.localScale=littleScaleShadow;
				// After a takeoff, wandering starts only if no target is pending.
				if(!ToPointDragon && !HoldOverWorkProcess && !Target){
					InitMoved();
				}
			}
			
		}else{
			if(HoldOverWorkProcess){
				if((targetVector-current.position).sqrMagnitude<offsetMaxTarget*1.85f){
					current.Translate(-current.right * speedLinear*Time.smoothDeltaTime,0);
				}else{
					HoldOverWorkProcess=false;
				}
			}else 
			if(ToPointDragon){
				if(WaitingDelay){
					
					// Once the wait ends, the dragon takes off, then either resumes wandering or
					// applies the deferred target.
					if((delayWaiting-currentTime)<=0f){
						UpStart=true;
						if(!holdstateOverWorkProcess){
							InitMoved();
						}else{
							targetVector=holdOverTargetVector;
							if((targetVector-current.position).sqrMagnitude<offsetMaxTarget*1.15f){
								HoldOverWorkProcess=true;
							}
							ToPointDragon=true;
							WorkProcess=true;
						}
						holdstateOverWorkProcess=false;	
						if(holdstateOverStoppedProcess){
							Free=true;
							holdstateOverStoppedProcess=false;
						}
					}else{
						if(MainDragon){
							// While waiting, the main dragon turns toward a fixed yaw of 310
							// degrees.
							current.rotation=Quaternion.Slerp(current.rotation,Quaternion.Euler(0f,310f,0f),Time.smoothDeltaTime*5);
						}
					}
						
				}else{
					relativePos=targetVector - current.position;
					if(relativePos!=Vector3.zero){
						// The extra 90-degree yaw turns the negative X axis, rather than +Z,
						// toward the target.
						relativeRotation=Quaternion.LookRotation(relativePos,Vector3.up) * Quaternion.Euler(0f,90f,0f);
						current.rotation=Quaternion.Slerp(current.rotation,relativeRotation,((!LandingDragon)? 1.25f : 4f)* Time.smoothDeltaTime);
					}
					
					if(!LandingDragon){
						// TimePhaseEnded is backdated by 0.75 s, so the shrink factor starts at
						// 0.75*0.04 = 0.03 instead of 0.
						if(relativePos.sqrMagnitude<offsetMaxTarget){
							LandingDragon=true;
							offsetScale=startScale-littleScale;
							TimePhaseEnded=Time.time- 0.75f;
							myAnim.CrossFadeQueued(flyAnim[0],0.75f,QueueMode.CompleteOthers);
						}else{
							current.Translate(-current.right * currentSpeed*Time.smoothDeltaTime,0);	
						}
					}else{
						if(!stepBLanding){
							float t=(Time.time - TimePhaseEnded) * 0.04f ;
							offsetScale=Vector3.Slerp(offsetScale,Vector3.zero,t);
							Dummy.localScale=littleScale + offsetScale;
							if(offsetScale.sqrMagnitude<0.001f){
								stepBLanding=true;
							}
						}
						
						if(!stepALanding){
							// Slides the dragon onto the target while shrinking the gap. The
							// shadow scale 1 - 3.6*d is 0.64 at d = 0.1 and 0.1 at d = 0.25.
							float rl=0.015f;
							float t=(Time.time - TimePhaseEnded) * rl ;
							relativePos= Vector3.Slerp(relativePos,Vector3.zero,t);
							current.position=targetVector -relativePos;
							float distalt=relativePos.sqrMagnitude;
							if(!WorkProcess || MainDragon){
								if(distalt>0.01f && distalt<0.3f){
									Shadow.localScale=Vector3.one * (1f-distalt*3.6f);
									if(!ShadowObject.active){
										ShadowObject.active=true;	
									}
								}
							}
							if(distalt<0.01f){
								stepALanding=true;	
							}
						}
						
						// Landing completes only when both the slide and the shrink have
						// converged.
						if(stepALanding && stepBLanding){
							if(holdstateOverStoppedProcess){
								holdstateOverStoppedProcess=false;
								holdstateOverWorkProcess=false;
								UpStart=true;
								Free=true;
								return;
							}
							// The wait lasts 1 s for a deferred target, 10 to 45 s for an idle
							// rest, or WorkTimeCollect while working. Landing on an island parents
							// the dragon to it and freezes Update.
							WaitingDelay=true;
							if(holdstateOverWorkProcess){
								delayWaiting=Time.time+1.0f;	
							}else if(!WorkProcess){
								delayWaiting=Time.time+ Random.Range(10f,45f);
								Shadow.localScale=Vector3.one;	
							}else{
								delayWaiting=Time.time+WorkTimeCollect;	
								if(myRes!=null){
									myRes.Start_();	
								}else if(myIsland!=null){
									myIsland.ToMating=this;
									StoppedMoved=true;
									current.parent=myIsland.transform;
								}
							}	
						}
					}
				}
			}else if(Target){
					// This branch is reached only when ToPointDragon is false, such as after a
					// pull-back toward centr. When the dragon is in range, it clears the branch
					// and starts a new leg.
					relativePos=targetVector - current.position;
					if(relativePos!=Vector3.zero){
						relativeRotation=Quaternion.LookRotation(relativePos,Vector3.up) * Quaternion.Euler(0f,90f,0f);
						current.rotation=Quaternion.Slerp(current.rotation,relativeRotation,1.25f* Time.smoothDeltaTime);
					}
					current.Translate(-current.right * currentSpeed*Time.smoothDeltaTime,0);
					if(relativePos.sqrMagnitude<offsetMaxTarget){	
						Target=false;
						InitMoved();
						currentSpeed=speedLinear;
					}
			}else if(!MainDragon){
				if(linearMoved){
					current.Translate(-current.right * speedLinear*Time.smoothDeltaTime,0);
				}else{
					current.RotateAround(pointAround,signMoved*Vector3.up,speedAngle*Time.smoothDeltaTime);
				}
				// This runs within 0.15 s of a leg's end; InitMoved sets the next endTime.
				if((endTime-currentTime)<=0.15f){
					if(Vector3.Distance(current.position,centr)>8f){
						initVectorTarget=centr;
					}
					
					if(!Target && Clause(75) && linkBuild!=null){
						targetVector=linkBuild.pointDragon;
						ToPointDragon=true;
						Target=true;
						WaitingDelay=false;
						LandingDragon=false;
						linkBuild.currentDragon=this;
					}
					
					if(!Target){
						InitMoved();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Target is raised only when the dragon is not already at the point.
	/// </summary>
	Vector3 initVectorTarget{
		set{
			targetVector=value;	
			relativePos=targetVector-current.position;
			if(relativePos!=Vector3.zero){
				relativeRotation=Quaternion.LookRotation(relativePos,Vector3.up) * Quaternion.Euler(0f,90f,0f);
				Target=true;
			}
		}
	}
	
	
	/// <summary>
	/// The assigned value is ignored. Leftover scale decides the exit: if the offset from
	/// startScale has a squared length above 0.05, the dragon grows back through takeOff; otherwise
	/// it wanders at once.
	/// </summary>
	public bool UpStart{
		set{
			ToPointDragon=false;
			offsetScale=startScale-Dummy.localScale;
			HoldOverWorkProcess=false;
			TimePhaseEnded=Time.time;
			
			WaitingDelay=false;
			Target=false;
			stepALanding=stepBLanding=LandingDragon=false;
			takeOff=(offsetScale.sqrMagnitude>0.05f);
			currentSpeed=speedLinear;
			if(linkBuild!=null){
				linkBuild.freePointDragon=true;	
				linkBuild.currentDragon=null;
				linkBuild=null;
			}
			// myRes and myIsland are kept while a deferred target is pending.
			if(!holdstateOverWorkProcess) {
				myRes=null;
				myIsland=null;
			}	
			
			WorkProcess=false;	
				
			tShadow=0f;	
			tTakeOffSpeed=0f;
			delayWaiting=0f;
			myAnim.CrossFadeQueued(flyAnim[0],0.75f,QueueMode.CompleteOthers);
			if(!takeOff){
				InitMoved();
			}
		}
	}
	
	
	GameObject ShadowObject{
		get{
			if(!_ShadowObject){
				_ShadowObject=Shadow.gameObject;	
			}
			return _ShadowObject;
		}
	}
	
	Vector3 PointRandom(){
		Vector3 vec= centr;
		float radius=Random.Range(MinRadius,MaxRadius);
		vec.x=Mathf.Cos(0.017453292f*Random.Range(0,360))*radius+vec.x;
		vec.z=Mathf.Sin(0.017453292f*Random.Range(0,360))*radius+vec.z;
		return vec;
	}
	

	float timeAround(float _speedAngle){
		return converskfFlyAround/_speedAngle;
	}
	
	float timeRotate(float _speedAngle){
		return converskfFlyRotate/_speedAngle;
	}
	
	float SignMoved{
		get{
			// Integer Random.Range(0,2) returns 0 or 1, and 0 maps to -1.
			return ((Random.Range(0,2)%2)==0)?-1f:1f;	
		}
	}
	
	bool Clause(int procent){
		// The integer range gives 0 to 100, so the check is true for procent+1 of 101 values;
		// Clause(75) is about 75.2%.
		return (Random.Range(0,101)<=procent)? true: false;	
	}
}
