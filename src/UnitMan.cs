/*
 * A worker that walks a point graph served by MapRoutes, walking from point to point along int
 * paths of point ids. Start picks a first path, and Update moves the unit toward targetPos. At the
 * end of a path it either rests or picks a new random path; after a ToTarget or ToCollect move it
 * instead starts a timed process, collects a resource or dies. Update handles the flags stopped,
 * process, find and rest in that order, and movedtoobject marks a directed move. The StartAnim
 * coroutine plays idle or walk clips only while no directed move is running.
 */
using UnityEngine;
using System.Collections;

public class UnitMan : MonoBehaviour {

	public bool AddToList;
	public MapRoutes.Location currentLocation = MapRoutes.Location.IslandWorld;
	/// <summary>
	/// Negative means a random first path that the unit snaps to; otherwise the path is asked for
	/// from this point and the position is left as placed.
	/// </summary>
	public int startIndexPoint = -1;
	[HideInInspector]public bool lockstartindex=false;
	[HideInInspector]public int instid;
	
	public float minrestTime = 3;
	public float maxrestTime = 15;
	
	/// <summary>
	/// Percent for Clause; Random.Range(0,101) gives 0..100, so 10 succeeds on 11 of 101 outcomes.
	/// </summary>
	[HideInInspector][SerializeField]private int chanceofrest=10;
	/// <summary>
	/// Compared with a squared distance, so 0.1 means about 0.32 units.
	/// </summary>
	[HideInInspector][SerializeField]private float proximityNextPoint = 0.1f;
	[HideInInspector][SerializeField]private float speed = 0.25f;
	/// <summary>
	/// boostspeed, boostanim and boostslerp replace the normal values during a ToTarget or
	/// ToCollect move; the normal values come back when that path ends.
	/// </summary>
	[HideInInspector][SerializeField]private float boostspeed=1;
	[HideInInspector][SerializeField]private float boostanim = 2.5f;
	[SerializeField][HideInInspector]private float slerprotate = 2.25f;
	[HideInInspector][SerializeField]private float boostslerp = 7f;	
	
	[HideInInspector]public bool Free = true;
	[HideInInspector]    private float currentspeed = 0.5f;
	[HideInInspector]    private float currentslerpkef = 2.25f;
	/// <summary>
	/// Fallback target for ToTarget and FindNewPath; ending a ToTarget path on this point destroys
	/// the unit.
	/// </summary>
	public int targetFinishBattleIndex = -1;

	
	[HideInInspector]private string currentPlayAnim=string.Empty;
	/// <summary>
	/// Indices used here: 1 is the walk loop, 3 and 4 are idles, 5 is the blink blended over them.
	/// </summary>
	private string[] nameanim = new string[]{
		"Worker Walk Start",
		"Worker Walk",
		"Worker Walk Stop",
		"Worker Idle 1",
		"Worker Idle 2",
		"Worker Blink",
	};
	private Vector3 targetPos=Vector3.zero;
	[HideInInspector]public float currentHealth = 40;
	[HideInInspector]public float maxHealth = 40;
	private bool BlendAnim = true;
	[HideInInspector]public bool 		stopped			=true;
	private float 		bufangle		=1;
	private Vector3  	lastAnglesRotate = Vector3.zero;
	private Vector3    	targetRotate 	= Vector3.zero;
	/// <summary>
	/// Point id being walked to; path[targetIndexPath] normally equals it.
	/// </summary>
	private int 		targetPoint		=1;
	private Vector3 	direct=Vector3.zero;
	private int lastToTargetIndex = -1;
	[HideInInspector]public int     indexresource=-1;
		
	[HideInInspector]public bool AddUnits = false;
	[HideInInspector][SerializeField]private Renderer Indicator;
	[SerializeField][HideInInspector]private Renderer BackgrIndict;
	[SerializeField]private Renderer[] showRenderer;
	[SerializeField]private GameObject Hammer;	
	[HideInInspector][SerializeField]private UnitEnemy[] attacsenemy;
	
	[HideInInspector]public bool isDead = false;	
	private float currentyrorate;
	private bool isOpenGates=false;
	[HideInInspector]public float findNearTurret=0;
	private Battle.infoResourcesBattle resourc;
	private float findNearRes=0;
	
	[SerializeField][HideInInspector]private Animation currentAnim;	
	private int currentPoint = 0;
	private int targetIndexPath=0;
	private bool find = false;
	private float timefind = 0;
	private float stoppedonRestTime = 0;
	private float startBlendAnim = 0;
		
	/// <summary>
	/// Set by ToCollect; when the path ends, its Start_ is called and the unit waits timeProcess
	/// seconds.
	/// </summary>
	private ProcessProgress myObjLink=null;
	private float timeProcess = 0;
	private bool process = false;
	private float endTimeProcess = 0;
	private bool rest = false;
	
	private int[] path=null;
	/// <summary>
	/// True during a directed move: heading is snapped instead of lerped, and StartAnim leaves the
	/// clips alone.
	/// </summary>
	private bool movedtoobject=false;
	
	[SerializeField][HideInInspector]private Transform modelAnimUnit;
	
	/// <summary>
	/// Also sets this.enabled, so a hidden unit stops running Update; nothing changes if
	/// showRenderer is null.
	/// </summary>
	public bool show{
		set{
			if(showRenderer!=null){
				for(int i=0;i<showRenderer.Length;i++) showRenderer[i].enabled = value;
				this.enabled = value;
			}
		}
	}
	
	
	void Awake(){
		if(AddToList)IslandWorld.AddUnit = this;
	}
	
	IEnumerator Start () {
		if(currentLocation == MapRoutes.Location.IslandWorld){
			currentspeed 	= speed;
			currentslerpkef = slerprotate;
			yield return new WaitForSeconds(0.15f);
			// Retries after the first try use RandPath, so a given start index is dropped if the
			// first request fails.
			int[] pathrand = startIndexPoint<0 ? MapRoutes.RandPath(currentLocation) : MapRoutes.Path(startIndexPoint,currentLocation);
			while(pathrand==null){
				yield return new WaitForSeconds(0.15f);
				pathrand = MapRoutes.RandPath(currentLocation);
			}
			if(lockstartindex && startIndexPoint>-1)MapRoutes.StatePoint(startIndexPoint,true,currentLocation);
			setPath = pathrand;
			
			// setPath put the old targetPoint into currentPoint, so this replaces it with the real
			// first point.
			currentPoint = path[0];
			if(startIndexPoint<0)FixCurrentPos();
			
			// angle is measured from +X in the XZ plane; a target along +Z gives 90, so
			// 360-(90-90)=360, which is a Y rotation facing +Z.
			targetRotate.y = (360 - (angle(current.position,targetPos)-90));
			stopped = false;
		}
		else{
			Indicator.material.SetColor("_Color",new Color(0f,0.854f,1f));
		}
		StartCoroutine(StartAnim());
		yield return null;
	}
	
	private bool totarget=false;
		
	private Transform myTrans;
	public Transform current{
		get{
			if(!myTrans)myTrans = transform;
			return myTrans;
		}
	}
	
	/// <summary>
	/// Reads value[1], so a path needs two or more points; the unit heads for the second point, and
	/// a null value leaves all state as it was.
	/// </summary>
	private int[] setPath{
		set{
			if(value!=null){
				path=value;
				currentPoint=targetPoint;
				targetIndexPath = 1;
				targetPoint    = path[targetIndexPath];
				targetPos 	   = MapRoutes.Pos(targetPoint,currentLocation);
				targetRotate.y = (360-(angle(current.position,targetPos)-90));
			}else Debug.LogWarning("Не корректный путь.Применить альтернативное решение.Например через итератор");
		}
	}
	
	
	/// <summary>
	/// True if any of the given points lies on the path from the point the unit left onward.
	/// </summary>
	public bool isDependence(int[] points){		
		// from is the index of the point the unit last left, or 0 when targetIndexPath is 0.
		int pathl = path.Length, from = targetIndexPath>0 ? targetIndexPath-1 : 0;
		if(from<pathl){
			for(int p = points.Length,i=0;i<p;i++){
				for(int x=from;x<pathl;x++){
					if(points[i]==path[x])return true;
				}
			}
		}
		return false;
	}	
	
	/// <summary>
	/// Sends the unit to a point at boost speed. The loop runs at most twice: if no path exists,
	/// the target becomes targetFinishBattleIndex and any held resource is dropped. If that also
	/// fails, find is set so that Update retries later through FindNewPath.
	/// </summary>
	public void ToTarget(int toTargetPoint){
		stopped = true;
		process=false;
		rest=false;
		find 	= false;
		lastToTargetIndex=toTargetPoint;
		int wh = 0;
		
		while(true){
			wh++;
			// While a resource is held, its point overrides the requested target.
			if(indexresource>-1 && resourc!=null) toTargetPoint = indexresource;
			
			if(path!=null) currentPoint = targetIndexPath>0 ? path[targetIndexPath-1]:path[0];
			bool lockpoint = MapRoutes.LockStatePoint(currentPoint,currentLocation);
			// From a locked point the route is planned from the point the unit is heading to
			// instead.
			int[] pathpoint = MapRoutes.Path(lockpoint ? path[targetIndexPath] 		:currentPoint,toTargetPoint,currentLocation);
			
			if(pathpoint!=null){
				// If the new route leaves from the point just left but turns away from the current
				// target, or that point is locked, the unit first walks back to the route's first
				// point (index 0); otherwise setPath keeps it heading to the route's second point.
				if((path!=null 				&& 		
				   currentPoint == pathpoint[0] && 
				   targetIndexPath < path.Length && 					
				   path[targetIndexPath] != pathpoint[1]) || lockpoint){
					path 		= pathpoint;
					targetIndexPath 	= 0;
					targetPoint 	= path[targetIndexPath];
					targetPos 	= MapRoutes.Pos(targetPoint,currentLocation);
				}
				else{
					setPath = pathpoint;
				}
				// Heading is applied at once and not lerped, since Update skips turning while
				// movedtoobject is set.
				targetRotate.y = (360-(angle(current.position,targetPos)-90));
				movedtoobject=true;
				lastAnglesRotate.y = targetRotate.y;
				modelAnimUnit.localEulerAngles = lastAnglesRotate;
				currentAnim.Stop();
				currentAnim[nameanim[1]].speed = boostanim;
				currentAnim.Play(nameanim[1]);
				
				totarget=true;
				currentspeed 	= boostspeed;
				currentslerpkef = boostslerp;
			}
			if(pathpoint==null){
				toTargetPoint = targetFinishBattleIndex;
				if(indexresource>-1){
					indexresource = -1;
					if(resourc!=null){ resourc.waiting=false;resourc = null;}
				}
				if(wh<2) continue;
				find=true;
			}
			break;
		}
		stopped = false;
	}
	
	
	public void ToCollect(int toIndexPoint,float _timeProcess,ProcessProgress _myObjLink){
		stopped = true;
		rest 	  = false;
		find 	  = false;
		// Planned from the point being walked to. If no path is found, the old path is kept but
		// the boost speed and turn rate below still apply.
		int[] pathpoint = MapRoutes.Path(targetPoint,toIndexPoint,currentLocation);
		if(pathpoint!=null){
			myObjLink =  _myObjLink;
			timeProcess = _timeProcess;
			setPath = pathpoint;
			movedtoobject=true;
			lastAnglesRotate.y = targetRotate.y;
			modelAnimUnit.localEulerAngles = lastAnglesRotate;
			currentAnim.Stop();
			currentAnim[nameanim[1]].speed = boostanim;
			currentAnim.Play(nameanim[1]);
		}else{
			Debug.LogError("Не удалось найти путь.Применить альтернативное решение.Наприме через итератор");
		}
		currentspeed 	= boostspeed;
		currentslerpkef = boostslerp;
		stopped 	= false;
	}
		
	
	private void FixCurrentPos(){
		current.position = MapRoutes.Pos(currentPoint,currentLocation);
	}
	
	private void BlendAnimation(int chance){
		// Gives at most one blink per random 0.5–1.75 s window, and then only when Clause(50)
		// succeeds.
		if(BlendAnim && startBlendAnim-Time.time < 0){
			startBlendAnim 	= Time.time+Random.Range(0.5f,1.75f);
			if(Clause(50)){
				currentAnim.Blend(nameanim[5],1,0.35f);
			}
		}
	}
	
	public float health{
		get{
			return currentHealth;
		}

		// Clamped at 0; the indicator gets the ratio, for example 10 of 40 sets _Progress to 0.25.
		set{
			currentHealth = value;
			if(currentHealth<0) currentHealth = 0;
			Indicator.material.SetFloat("_Progress",currentHealth/maxHealth);
		}
	}
	
	public Vector3 pos{
		get{return current.position;}
	}
	
	public UnitEnemy addenemy{
		set{
			if(value!=null){
				// Grows the array by one for each non-null value; duplicates are kept.
				int len = 0;
				if(attacsenemy==null){
					attacsenemy = new UnitEnemy[0];
				}else len = attacsenemy.Length;
				System.Array.Resize<UnitEnemy>(ref attacsenemy,len+1);
				attacsenemy[len] = value;
			}
		}
	}
		
	public void Dead(){
		// isDead makes Destroy run only once.
		if(!isDead){
			isDead = true;
			Destroy(gameObject);			
		}
	}
	
	[HideInInspector]public string[] nameAnimAttacs;
	
	IEnumerator StartAnim(){
		while(true){
			// Each idle or walk clip is waited out to its full length before the next choice, so
			// changes of state show up only at clip boundaries.
			if(!movedtoobject){
				if(process){
					yield return null;
					continue;
				}
				if(rest || stopped){
					currentPlayAnim = Clause(50) ? nameanim[3]: nameanim[4];
					currentAnim.CrossFadeQueued(currentPlayAnim,Random.Range(0.25f,0.75f),QueueMode.PlayNow);
					BlendAnimation(25);
					yield return new WaitForSeconds(currentAnim[currentPlayAnim].length);
				}else{
					currentPlayAnim = nameanim[1];
					currentAnim.CrossFadeQueued(currentPlayAnim,0.65f,QueueMode.PlayNow);
					BlendAnimation(25);
					yield return new WaitForSeconds(currentAnim[currentPlayAnim].length);
				}
			}
			yield return null;
		}
	}
	
	private void EndedProcess(){
		// Runs when the process timer ends: picks a random path from the current point, tells the
		// parent of myObjLink through SendMessage and marks the unit Free.
		stopped 	= true;
		currentAnim.CrossFadeQueued(nameanim[1],0.65f,QueueMode.PlayNow);
		endTimeProcess = 0;
		timeProcess = 0;
		int[] pathpoint  = MapRoutes.Path(
			targetPoint,
			currentLocation
		);
		if(pathpoint==null){
			find = true;
			timefind = Time.time+0.25f;
			stopped  = true;
			Debug.LogWarning("Не удалось построить случайный путь: ");
			return;
		}
		setPath = pathpoint;
		if(myObjLink!=null){
			myObjLink.transform.parent.gameObject.SendMessage("EndedProcess",SendMessageOptions.DontRequireReceiver);
			myObjLink=null;
		}
		process = false;
		rest  	= false;
		find 	  = false;
		stopped  = false;
		Free = true;
	}
	
	private void EndedRest(){
		// On failure find is set with stopped false, so Update's find branch retries through
		// FindNewPath after 0.15 s.
		stopped = true;
		rest = false;
		int[] pathpoint = MapRoutes.Path(targetPoint,currentLocation);
		if(pathpoint==null){
			find = true;
			timefind = Time.time+0.15f;
			stopped = false;
			return;
		}
		setPath = pathpoint;
		find = false;
		currentAnim.CrossFadeQueued(nameanim[1],0.65f,QueueMode.PlayNow);
		stopped = false;
	}
	
	private void FindNewPath(){
		// Outside IslandWorld it aims at targetFinishBattleIndex and retries every 0.5 s; on the
		// island it resumes the last ToTarget point and retries every 0.15 s. A negative target
		// means a random path, and pth is reused for that test.
		bool pth = currentLocation != MapRoutes.Location.IslandWorld;
		int finishPath = pth ? targetFinishBattleIndex:lastToTargetIndex;
		float timerepeat = pth ? 0.5f:0.15f;
		pth = finishPath>=0;
		
		int[] pathpoint = !pth ? MapRoutes.Path(
		targetPoint,
		currentLocation):
		MapRoutes.Path(
		targetPoint,
		finishPath,
		currentLocation);
		if(pathpoint==null){
			timefind = Time.time+timerepeat;
			return;
		}
		find = false;
		setPath = pathpoint;
		currentAnim.CrossFadeQueued(nameanim[1],0.65f,QueueMode.PlayNow);
		// Cleared so that later retries wander instead of returning to an old ToTarget target.
		lastToTargetIndex=-1;
	}
	
	void Update () {
		if(stopped)return;
		if(process){	
			if(Time.time > endTimeProcess){
				EndedProcess();
			}
			return;
		}
		if(find){
			if(Time.time > timefind){
				FindNewPath();
			}
			return;
		}
		
		if(!movedtoobject){
			bufangle = Mathf.Abs(lastAnglesRotate.y-targetRotate.y);
			if(bufangle > 1){
				// LerpAngle can return a negative value, which is wrapped into 0–360 before it is
				// written to the model.
				currentyrorate = Mathf.LerpAngle(currentyrorate,targetRotate.y,Time.smoothDeltaTime*currentslerpkef);
				lastAnglesRotate.y = currentyrorate<0 ? 360+currentyrorate : currentyrorate;
				modelAnimUnit.localEulerAngles = lastAnglesRotate;
			}
		}
		// Turning runs before this check, so a resting unit still turns toward the 225° it was
		// given.
		if(rest){
			if(Time.time > stoppedonRestTime){
				EndedRest();
			}
			return;
		}
		direct = targetPos-current.position;
		
		
		if(direct.sqrMagnitude>proximityNextPoint){
			direct.Normalize();
			current.Translate(direct*Time.smoothDeltaTime*currentspeed,Space.World);
		}else{
			// Reached the target point; targetIndexPath now points at the next path entry.
			currentPoint = targetPoint;
			targetIndexPath++;
			
			if(targetIndexPath>=path.Length){
				
				// End of a directed move: restores the normal speed, turn rate and walk clip
				// speed, then starts the process or handles the ToTarget goal.
				if(movedtoobject){
					movedtoobject=false;
					currentspeed 		= speed;
					currentslerpkef 	= slerprotate;					
					currentAnim[nameanim[1]].speed = 1f;
					if(myObjLink!=null){
						process			= true;
						endTimeProcess	= Time.time + timeProcess;
						myObjLink.Start_();
					}
					if(totarget){
						
						// path[targetIndexPath-1] is the last point, where the unit now stands.
						if(targetFinishBattleIndex==path[targetIndexPath-1]){
							Dead();
						}else if(resourc!=null && resourc.waiting){
							resourc.Collect();
							Vector3 bufpos = resourc.trans.position;
							bufpos.z 	-= 0.5f;
							bufpos.y	+= 0.65f;
							resourc 			= null;
							indexresource 	= -1;
							ToTarget(targetFinishBattleIndex);							
						}
						
					}
					// The index stays past the end. On the next frame the unit is still within
					// range of the same point, so this branch runs again with movedtoobject false
					// and picks a rest or a random path.
					return;
				}
				if(Clause(chanceofrest)){
					stoppedonRestTime = Time.time+Random.Range(minrestTime,maxrestTime);
					rest = true;
					currentAnim.CrossFadeQueued(nameanim[3],0.65f,QueueMode.PlayNow);
					targetRotate.y =225f;
					return;
				}else{
					int[] pathpoint = MapRoutes.Path(targetPoint,currentLocation);
					if(pathpoint==null){
						find = true;
						timefind = Time.time+0.25f;
						currentAnim.CrossFadeQueued(nameanim[3],0.65f,QueueMode.PlayNow);
						return;
					}
					path 		= pathpoint;
					// Index 1 skips the first entry, as setPath does.
					targetIndexPath 	= 1;
				}
			}
			currentPoint = targetPoint;
			targetPoint    = path[targetIndexPath];
			targetPos 	   = MapRoutes.Pos(targetPoint,currentLocation);
			targetRotate.y = (360-(angle(current.position,targetPos)-90));
			if(movedtoobject){
				lastAnglesRotate.y = targetRotate.y;
				modelAnimUnit.localEulerAngles = lastAnglesRotate;
			}
		}
	}
	
	/// <summary>
	/// Heading of targetPos in degrees from +X, 0–360: the unsigned angle is flipped to 360-result
	/// when the cross product's y is negative.
	/// </summary>
	private float angle(Vector3 currentPos, Vector3 targetPos)
	{
		float result = Vector3.Angle(targetPos - currentPos, Vector3.right);
		if (Vector3.Cross(Vector3.right, currentPos - targetPos).y < 0)
			result = 360f - result;
		return result;
	}
	
	private bool Clause(int procent){
		// Range on ints excludes the maximum, so the roll is 0..100 and procent 50 succeeds on 51
		// of 101 outcomes.
		return Random.Range(0,101) <= procent ? true : false;
	}
}
