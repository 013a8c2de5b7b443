/*
 * Drives a top-down map camera in LateUpdate. Keyboard axes, left-button drag (with inertia after
 * release) and screen-edge scrolling add up to one offset per frame. That offset is clipped
 * against a 45°-rotated rectangle before the camera moves, and the background texture scrolls in
 * step. The static MoveToPoint sets or queues focus targets; in InGame mode LateUpdate eases the
 * camera to each one, holds it, then takes the next. Two coroutines send the camera to a point,
 * wait for the queue to drain, then set Stopped to freeze input during a scripted sequence.
 */
using UnityEngine;
using System.Collections;

public class DragCamera : MonoBehaviour {	
	/// <summary>
	/// Singleton assigned in Awake; BackroundDefault reads the renderer and materials through it.
	/// </summary>
	public static DragCamera use;	
	/// <summary>
	/// Focus target written by MoveToPoint, always at height 17.5 and rounded to thousandths.
	/// </summary>
	public static Vector3 endPosStayTarget;
	[SerializeField] Renderer rendBackground;
	public bool ScrollMoved = true;
	/// <summary>
	/// Width in pixels of the edge band that triggers scrolling; the scroll speeds are world units
	/// per second.
	/// </summary>
	public int ScrollArea = 25;
	public int ScrollSpeedX = 15;
	public int ScrollSpeedY = 10; 
	
	public int DragSpeedX = 100;
	public int DragSpeedY = 120;
	
	/// <summary>
	/// Start multiplies these by 0.001, so 15 becomes 0.015 world units per frame at full axis
	/// input.
	/// </summary>
	public float SpeedOffsetX = 15;
	public float SpeedOffsetY = 25;
	
	public float TimeInertion = 0.75f;
	/// <summary>
	/// Start multiplies these by 0.01, so 5 becomes a factor of 0.05 applied to the recorded drag
	/// vector on release.
	/// </summary>
	public float ProcentDragVectorX = 5;
	public float ProcentDragVectorY = 10;
	
	public float InertDuration = 2.5f;
	/// <summary>
	/// Length of the window in which the largest per-frame mouse delta is kept; when it lapses the
	/// record restarts, so inertia reflects recent motion only.
	/// </summary>
	public float IntervalMaxDragTime = 0.5f;
	
	Vector3 directOffsetTarget;
	float valSmooth;
	
	/// <summary>
	/// raycastGUI makes the blocking raycast run once per press; clickGUI holds its result until
	/// the button is released.
	/// </summary>
	bool clickGUI;
	bool raycastGUI;
	public LayerMask blockedMask;
	
	/// <summary>
	/// Shared deadline: during dragging it ends the drag-record window, and after reaching a focus
	/// target it ends the hold.
	/// </summary>
	float bufTmDrag;
	
	/// <summary>
	/// Each entry pairs a target aspect ratio with left and right bounds; CorrectAspectRatioScreen
	/// picks the entry closest to the screen.
	/// </summary>
	[SerializeField]	RectGr[] myAspect = new RectGr[5]{
		new RectGr(5 / 4.0f, -21f, 21f), 
		new RectGr(4 / 3.0f, -21f, 21f), 
		new RectGr(3 / 2.0f, -21f, 21f), 
		new RectGr(16 / 10.0f, -21f, 21f), 
		new RectGr(16 / 9.0f, -21f, 21f)
	};
	
	float t1;
	
	float timeControl;
	
	Vector3 startPos = new Vector3(-15.36436f, 17.5f, -16.73651f);
	
	bool startMovedToTarget;
	bool stopMovedToTarget;
	Vector3 bufDirect = Vector3.zero;
	
	[SerializeField]	Material[] materialsBackground;
	public static bool ShowWindow = false;
	public bool InGame;
	/// <summary>
	/// Start sets this to 1 / MaxInertionToTarget, so 25 gives 0.04 per second of slerp factor
	/// growth.
	/// </summary>
	float valToTarget = 1;
    float TimeTouchPhaseEnded;
    float lastUp;
	public float TimeDelayAfterShowTarget = 2;
	public float MaxInertionToTarget = 25;
	/// <summary>
	/// Negative value backdates the easing start time, so the first slerp factor is already above
	/// zero; it is set to -3 after the first arrival.
	/// </summary>
	public float StartDelayToTarget = -1.5f;
	
	public static bool Stopped = false;
	
	
	Vector2	offsetMatBackground = Vector2.zero;		
	float MinX;
	float MaxX;

	/// <summary>
	/// Setter only: true picks the first background material and false the second, then _Alpha is
	/// set to 1 on the renderer's material.
	/// </summary>
	public static bool BackroundDefault{
		set{
			use.rendBackground.material = value ? use.materialsBackground[0] : use.materialsBackground[1];
			use.rendBackground.material.SetFloat("_Alpha", 1);
		}
	}
		
	Vector3 offset;
	
	Vector3	directCameraDrag;
	Vector3 mousePos;
	
	
	/// <summary>
	/// √2/2 ≈ 0.7071, used to rotate positions by 45° into the frame where MinX/MaxX and MinY/MaxY
	/// apply.
	/// </summary>
	float trkef = Mathf.Sqrt(2) / 2;
	float _trkef = Mathf.Sqrt(2) / 2;
	
	[SerializeField]
	float MinY = -32.5f;                     
	[SerializeField]      
	float MaxY = -2.8f;  
	[SerializeField]
	float height = 17.5f;       	
	[HideInInspector, SerializeField] Transform myTrans;						
		
	/// <summary>
	/// True while a focus target is being approached or held; LateUpdate clears it when the hold
	/// ends.
	/// </summary>
	static bool ToTargetMoved = false;	
	/// <summary>
	/// Non-generic queue of boxed Vector3 targets that arrive while another target is active.
	/// </summary>
	static System.Collections.Queue delayedPoints = new System.Collections.Queue();
	
	
	bool Inert;
	
	/// <summary>
	/// Sets the singleton before any Start runs.
	/// </summary>
	void Awake(){
		use = this;
	}
	
	// Use this for initialization
	void Start () {			
		if(!myTrans)
			myTrans = transform;
		// Inspector values are therefore entered in thousandths and in percent.
		SpeedOffsetX *= 0.001f;
		SpeedOffsetY *= 0.001f;
		
		ProcentDragVectorX *= 0.01f;
		ProcentDragVectorY *= 0.01f;
		valToTarget = 1 / MaxInertionToTarget;
		// Bounds must exist before the first LateUpdate clips movement.
		CorrectAspectRatioScreen();
		myTrans.position = startPos;		
		// Hands this camera and its transform to msCamera, whose GetRay is used by the drag
		// raycast.
		msCamera.world = camera;
        msCamera.transfromWorld = myTrans;
		msCamera.world.enabled = true;
	}
	
	
	public static void GoToTravel(){		
		infoBattle.mycamdrag.StartCoroutine(infoBattle.mycamdrag.GoFinishTravel(0));
	}
	
	public static void CreateFinishTeleport(){
		infoBattle.mycamdrag.StartCoroutine(infoBattle.mycamdrag._CreateFinishTeleport());
	}
	
	/// <summary>
	/// Flies to stored point 11, then freezes input. It drops a teleport prefab until y ≤ 6,
	/// enables its collider, spawns an effect and unfreezes.
	/// </summary>
	public IEnumerator _CreateFinishTeleport(){
		MoveToPoint = infoBattle.posCameraAfterWinBattle[11];
		
		bool endmove = false;
		// Checked every third frame. LateUpdate dequeues the next point in the same step that
		// clears ToTargetMoved, so this waits until every queued point is done.
		while(!endmove){
			yield return null;
			yield return null;
			yield return null;
			
			if(!endmove && !ToTargetMoved){
				endmove = true;
				sWin.Stopped = true;
				Stopped = true;
			}
		}
		
		SoundManager.PlayOneShot("SoundsWorldIsland", "EmergenceLastTeleport");
		Transform teleport = 
			(Instantiate(Resources.Load("Prefabs/InGame/teleportLastWorldMap")) as GameObject).transform;
		
		Vector3	pos = teleport.position;
		// Descends at 4 units per second of smoothed frame time.
		while(pos.y > 6){
			yield return null;
			
			pos.y -= Time.smoothDeltaTime * 4;
			teleport.position = pos;			
		}
		
		teleport.collider.enabled = true;
		cEffects.Clone(3, pos, 5);
		yield return null;
		
		sWin.Stopped = false;
		Stopped = false;
	}
	
	/// <summary>
	/// Timeline from the loop start in seconds: sound every 4.85, speed-up until 10, slow-down
	/// after 10.5, overlay fade-in from 3.5, islands glide from 6, end at 12.
	/// </summary>
	public IEnumerator GoFinishTravel(float delayStart){
		if(delayStart > 0)
			yield return new WaitForSeconds(delayStart);
		
		MoveToPoint = new Vector3(-6.48f, 17.5f, -17.935f);
		
		bool endmove = false;
		while(!endmove){
			yield return null;
			yield return null;
			yield return null;
			
			if(!endmove && !ToTargetMoved){
				endmove = true;
				sWin.Stopped = true;
				Stopped = true;
			}
		}
			
		FogOfWar.OpenArea("RevealerFog_Sail");
		
		//{ Установка позиции островов
		Island 		island_1 = IslandWorld.Find("11_Island");
		Island 		island_2 = IslandWorld.Find("12_Island");
		Transform	trans1 = island_1.transform;
		Transform	trans2 = island_2.transform;
		
		trans1.position = new Vector3(27.087f, 0, -8.976f);
		trans2.position = new Vector3(33.38794f, 0, -1.0575f);
		
		Vector3	startPos1 = trans1.position;
		Vector3	startPos2 = trans2.position;
				
		Vector2 moveOffset		= new Vector2(0.5f, 0.2f);
		float 	time 			= Time.time;
		float 	endTimeMoved	= time + 12;		
		
		float 	endTimeBoost	= time + 10;
		float 	startSlowDown	= time + 10.5f;	
		float 	startShowPlane2 = time + 3.5f;
		float	startMovedIsland= time + 6;
		
		float	rate			= 0.2f;
		float 	speed			= 0.025f;		
		float 	maxSpeed		= 0.2f;		
		float 	smooth			= 0;
		
		//{ Plane0		
		float startAlpha 		= 0;
		float t					= 0;
		float kef3 = 1 / 8.5f;		
		// Speed grows by 1/20 per second from 0.025; reaching 0.2 takes about 3.5 s. The check
		// runs before adding, so one step may overshoot.
		float kef1 = 1 / 20.0f;
		// Slow-down of 0.2 per second with a floor of 0.05; from 0.2 that takes 0.75 s.
		float kef2 = 1 / 5.0f;
		
		// Spawned far away, then parented to the camera and placed in front of it. The renderer is
		// enabled only after a frame has passed.
		Transform	plane = (Instantiate(Resources.Load("Prefabs/InGame/PlaneFinishTravel"),
			new Vector3(0, 1000, 0), Quaternion.identity) as GameObject).transform;
		Renderer	rend = plane.renderer;
		Material	material = rend.material;
		
		material.SetFloat("_Alpha", startAlpha);
		plane.parent = myTrans;
		plane.localEulerAngles	= new Vector3(300, 0, 0);
		plane.localPosition 	= new Vector3(-0.0989f, 0.03107886f , 71.34193f);
		plane.localScale		= new Vector3(36, 1, 22);
		yield return null;
		
		rend.enabled			= true;		
		
		Vector2 bufOffset = Vector2.zero;
		bool openArea = false;
		
		float nextTimeSound = 0;		
		ParticleSystem effectSail = IslandWorld.data.FXSail;		//{ Play Particle Sail		
		effectSail.Play(true);
		
		while(time < endTimeMoved) {		
			time = Time.time;
			if(time > nextTimeSound){
				nextTimeSound = time + 4.85f;
				SoundManager.PlayOneShot("SoundsWorldIsland", "ToTravel");
			}
			yield return null;
			smooth = Time.smoothDeltaTime;
								
			if(time < endTimeBoost) {
				if(speed < maxSpeed)
					speed += smooth * kef1;				
			}else if(time > startSlowDown && speed > 0.05f){			
				speed -= smooth * kef2;				
				if(speed < 0.05f)
					speed = 0.05f;
			}		
			
			bufOffset = moveOffset * speed * smooth;
			rendBackground.material.mainTextureOffset += bufOffset;
			
			if(time > startShowPlane2 && startAlpha < 1){
				// At 1/8.5 per second the overlay reaches full alpha about 8.5 s after starting.
				startAlpha += smooth * kef3;	
				material.SetFloat("_Alpha", startAlpha);
			}
			
			if(time > startMovedIsland){				
				if(!openArea){							//{ Открытие тумана на 11 и 12 острове
					openArea = true;
					FogOfWar.OpenArea("RevealerFog_11");
					FogOfWar.OpenArea("RevealerFog_12");
				}
				
				if(t < 1){
					// A rate of 0.2 finishes the island glide in about 5 s, before the 12 s end.
					t += rate * smooth;
					trans1.position	= Vector3.Lerp(startPos1, island_1.startPos, t);
					trans2.position	= Vector3.Lerp(startPos2, island_2.startPos, t);
				}
			}			
		}
		
		//{ закончилась анимация путешествия - установка всего на свои места
		effectSail.Stop(true);
		rendBackground.enabled	= false;
		island_1.AnimIdle.Play(3);
		island_2.AnimIdle.Play(3);
		material.SetFloat("_Alpha", 1);
		Destroy(rendBackground.gameObject);
		
		// The overlay renderer replaces the destroyed background, so later drag and inertia scroll
		// its material instead.
		rendBackground = rend;		
		
		mAwards.UpdateCounter(new string[] {"НЕБЕСНЫЙ_ПУТЕШЕСТВЕННИК"});
		IslandWorld.isAvailableConnection(true, 11);
		Destroy(IslandWorld.data.ToTravel);
		
		sWin.Stopped = false;
		Stopped = false;		
	}
	
	
	/// <summary>
	/// Setter only: any value assigned clears the active target and the queue.
	/// </summary>
	public static bool Reset{
		set{
			ToTargetMoved = false;
			delayedPoints.Clear();
		}
	}
	
	
	/// <summary>
	/// Ignored while Battle.Starting. r shifts x and z equally, projecting the point diagonally
	/// onto height 17.5. Example: (1, 18.5, 2) gives r = 1 and target (2, 17.5, 3). Busy points are
	/// queued raw unless an equal one already waits.
	/// </summary>
	public static Vector3 MoveToPoint{
		set{
			if(Battle.Starting)
				return;
		
			if(!ToTargetMoved){
				
				float r = value.y - 17.5f;					
				
				endPosStayTarget = new Vector3(0.001f * Mathf.RoundToInt((value.x + r) * 1000), 
					17.5f, 0.001f * Mathf.RoundToInt((value.z + r) * 1000));
				
				ToTargetMoved = true;				
			}else if(!delayedPoints.Contains(value)){
				delayedPoints.Enqueue(value);
			}
		}
	}
	
	void LateUpdate(){		
		if(InGame){
			if(sWin.Stopped)
				return;
					
			// Checks every 2 real seconds, so it also works when timeScale is zero. The flag
			// clears once sWin reports no window shown.
			if(ShowWindow){
				if(Time.realtimeSinceStartup > timeControl){
					timeControl = 2 + Time.realtimeSinceStartup;
					if(!sWin.atLeastOneShow)
						ShowWindow = false;
				}				
				return;
			}
			
			if(ToTargetMoved){
				
				if(!startMovedToTarget){
					startMovedToTarget = true;
					TimeTouchPhaseEnded = Time.time + StartDelayToTarget;
					// Offset from camera to target, captured on the first frame and shrunk every
					// frame after.
					offset = endPosStayTarget - myTrans.position;
					
				}else if(!stopMovedToTarget){
					//{ Если дистанция до центра больше 0.02f - значит точка не достигнута для стадии центировки
					if((endPosStayTarget - myTrans.position).sqrMagnitude > 0.02f){
						// Example: with delay -1.5 and factor 0.04, t1 starts at 0.06 and grows
						// 0.04 per second. Slerping the already shrunk offset again each frame
						// makes the approach faster than linear.
						t1 = (Time.time - TimeTouchPhaseEnded) * valToTarget;
						offset = Vector3.Slerp(offset, Vector3.zero, t1);						
						myTrans.position = endPosStayTarget - offset;
					}else{						
						bufTmDrag = Time.time + TimeDelayAfterShowTarget;
						stopMovedToTarget = true;	//{ Центр достигнут - переход к стадии передержки						
						StartDelayToTarget = -3;
					}										
				}	
				
				if(stopMovedToTarget){			//{ Окончание передержки камеры в точке					
					if(Time.time > bufTmDrag){
						ToTargetMoved = false;					
						stopMovedToTarget = false;
						startMovedToTarget = false;						
						
						// Setting the next point here re-raises ToTargetMoved before any other
						// code sees it cleared.
						if(delayedPoints.Count > 0)
							MoveToPoint = (Vector3)delayedPoints.Dequeue();
					}
				}				
				// While a target is active, all user input and the height correction are skipped.
				return;
			}
		}
		
		
		if(Stopped)
			return;
			
		offset = Vector3.zero;
		
		offset += new Vector3(Input.GetAxis("Horizontal") * SpeedOffsetX,
			0, Input.GetAxis("Vertical") * SpeedOffsetY);
						
		if(Input.GetMouseButtonUp(0)){			
			// Inertia starts only if the recorded drag is longer than about 0.022. lastUp blocks
			// edge scrolling for TimeInertion seconds.
			if(directCameraDrag.sqrMagnitude > 0.0005f){
				TimeTouchPhaseEnded = Time.time;
				lastUp = TimeTouchPhaseEnded + TimeInertion;
				
				directCameraDrag.x	*= ProcentDragVectorX;
				directCameraDrag.z	*= ProcentDragVectorY;				
				Inert = true;
			}
		
			clickGUI = false;
			raycastGUI = false;
		}
				
		if(Input.GetMouseButton(0)){	//{ Если нажата лкм - двигаем не скроллом, а драгом												
			// A hit against blockedMask within 100 units ends LateUpdate for the whole press,
			// including keyboard movement.
			if(!raycastGUI){
				raycastGUI = true;
				clickGUI = Physics.Raycast(msCamera.GetRay(Input.mousePosition), 100f, blockedMask);
			}
			
			if(clickGUI)
				return;
			
			valSmooth = Time.smoothDeltaTime;
			Inert = false;
			bufDirect = new Vector3(Input.GetAxisRaw("Mouse X"), 0, Input.GetAxisRaw("Mouse Y"));
			
			if(Time.time > bufTmDrag){				
				bufTmDrag = Time.time + IntervalMaxDragTime;
				directCameraDrag = Vector3.zero;
			}
						
			// Keeps the largest delta in the current window as the inertia direction.
			if(directCameraDrag.sqrMagnitude < bufDirect.sqrMagnitude)
				directCameraDrag = bufDirect;			
									
			bufDirect.x *= DragSpeedX;
			bufDirect.z *= DragSpeedY;			
			
			// Subtracting makes the map follow the pointer.
			offset -= bufDirect * valSmooth;
			
		}else{						
			if(ScrollMoved){		
				if(Time.time > lastUp){
					mousePos = Input.mousePosition;
										
					if(mousePos.x < ScrollArea)
						offset += Vector3.right * -ScrollSpeedX * Time.deltaTime;					
					else if(mousePos.x >= Screen.width - ScrollArea)
						offset += Vector3.right * ScrollSpeedX  * Time.deltaTime;
					
					if(mousePos.y < ScrollArea)
						offset += Vector3.forward * -ScrollSpeedY * Time.deltaTime;					
					else if(mousePos.y > Screen.height - ScrollArea)
						offset += Vector3.forward * ScrollSpeedY * Time.deltaTime;					
				}		
			}
			
			if(Inert){	
				// Example: with InertDuration 2.5, t1 is 0.5 after 1.25 s. The repeated slerp
				// drives the vector toward zero.
				t1 = (Time.time - TimeTouchPhaseEnded) / InertDuration;                       
				directCameraDrag = Vector3.Slerp(directCameraDrag, Vector3.zero, t1);
				
				// sign is true because this move is applied as a negative translation.
				CorrectOffset(ref directCameraDrag, true);
				
				myTrans.Translate(-directCameraDrag, Space.World);
				
				offsetMatBackground.x = 0.0402064f * directCameraDrag.x;
				offsetMatBackground.y = 0.0187500f * directCameraDrag.z;
				// Subtracted here because the camera moved by minus the vector; the main offset
				// further down is added.
				rendBackground.material.mainTextureOffset -= offsetMatBackground;
				
				// Inertia ends when |x| + |z| drops below 0.0015.
				if(Mathf.Abs(directCameraDrag.x) + Mathf.Abs(directCameraDrag.z) < 0.0015f)
					Inert = false;					
			}
		}
		
		CorrectOffset(ref offset, false);
		myTrans.Translate(offset, Space.World);		
		
		// Passes the squared movement of this frame for the help step.
		if(mHelp.WaitResponseHelpId_12)
			IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.ResponseForHelpWindow, offset.sqrMagnitude);
				
		offsetMatBackground.x = offset.x * 0.0402064f;
		offsetMatBackground.y = offset.z * 0.0187500f;
		rendBackground.material.mainTextureOffset += offsetMatBackground;
		
		// Reuses offset to hold the position and pins y to height.
		offset = myTrans.position;
		if(offset.y != height){		//{ корректировка высоты
			offset.y = height;
			myTrans.position = offset;
		}
	}
	
	
	
	/// <summary>
	/// Rotates the position into the (x−z, x+z)·√2/2 frame and moves any coordinate on or beyond a
	/// bound 0.05 inside it. Because the rotation is its own inverse up to the mapping shown, it
	/// then rotates back.
	/// </summary>
	void _CorrectCurrentPos(){		//{ корректировка позиции камеры		 		
		Vector3 oldPos = myTrans.position;		
		
		Vector2 curPos = new Vector2(oldPos.x - oldPos.z, oldPos.x + oldPos.z) * trkef;		
		bool clamped = false;
		
		if(curPos.x <= MinX){
			curPos.x = MinX + 0.05f;
			clamped = true;
		}else if(curPos.x >= MaxX){
			curPos.x = MaxX - 0.05f;
			clamped = true;
		}		
		
		if(curPos.y <= MinY){
			curPos.y = MinY + 0.05f;
			clamped = true;
		}else if(curPos.y >= MaxY){
			curPos.y = MaxY - 0.05f;
			clamped = true;
		}		
		
		if(clamped){
			oldPos.z = _trkef * (curPos.y - curPos.x);
			oldPos.x = _trkef * (curPos.y + curPos.x);
			myTrans.position = oldPos;
		}
	}
	
	
	/// <summary>
	/// Tests the position the move would reach; an out-of-range rotated x clears off.x and an
	/// out-of-range rotated y clears off.z. The camera is never pushed back.
	/// </summary>
	void CorrectOffset(ref Vector3 off, bool sign){
		Vector3 oldPos = sign ? myTrans.position - off : myTrans.position + off;
		Vector2 curPos = new Vector2(oldPos.x - oldPos.z, oldPos.x + oldPos.z) * trkef;
		if(curPos.x < MinX || curPos.x > MaxX)
			off.x = 0;
		if(curPos.y < MinY || curPos.y > MaxY)
			off.z = 0;
	}

	[System.Serializable]
	protected class RectGr{
		public float leftX;
		public float rightX;
		public float aspectTarget;
		public RectGr(float spect, float minX, float maxX){
			aspectTarget = spect;
			leftX = minX;
			rightX = maxX;
		}
	}
	
	void CorrectAspectRatioScreen(){
		// Example: a 1.7 screen is closest to 16/9 (distance ≈ 0.078, sign +1). bfOffset ≈ 0.93
		// widens the bounds to about ±21.93.
		float curAspet = (float)Screen.width / (float)Screen.height;
		
		float cf;
		float mn = 10;
		float sn = 1;
		int ir = -1;
		for(int i = 0; i < myAspect.Length; i++){
			cf = myAspect[i].aspectTarget - curAspet;
			float kef = Mathf.Abs(cf);
			// mn starts at 10, so any entry within 10 of the screen ratio can win.
			if(mn > kef){
				mn = kef;
				ir = i;
				sn = Mathf.Sign(cf);
			}
		}
				
		if(mn < 0.0006f){
			
			// On an exact match, fullscreen narrows both bounds by 1.0207; windowed keeps them.
			float gd = Screen.fullScreen ? 1.0207f : 0;
				
			MinX = myAspect[ir].leftX + gd;			
			MaxX = myAspect[ir].rightX - gd;			
		}else{
			float bfOffset = sn * mn * 12;
			
			MinX = myAspect[ir].leftX - bfOffset;		
			MaxX = myAspect[ir].rightX + bfOffset;	
		}
	}
}
