/*
 * Moves a bow to follow the mouse in world space and draws a spread target whose radius shrinks
 * toward minRadius, grows with mouse motion and jumps by firingAdd on each shot. Firing is gated
 * by startShooting and a cooldown timestamp, then runs Anim. Anim picks a random aim point inside
 * the target disc, raycasts through it, steps the string through localPosShootTet and spawns an
 * Arrow partway through. Update stops following the mouse while startShooting is set.
 */
using UnityEngine;
using System.Collections;

public class Bow : MilitaryWeapons {
	
	public float impactOffsetMouse;
	
	public int tensionForce = 10;
	public float maxRadius = 7f;
	public float minRadius = 2f;
	public float decRadiusTarget = 1f;
	public float firingAdd = 1f;
	public float movedAddRadiusTarget = 5f;
	private Vector3 currentScaleTraget = new Vector3(2f, 1f, 2f);
	
	private float targetRadius = 2f;
	
	
	public LayerMask inputBow = 1 << 8;
	private float distanBowCamera = 35f;
	
	[SerializeField]
	private Vector3 startPos_Tetiva = Vector3.zero;
	private Vector3 lastMousePos = Vector3.zero;
	private Vector3 posMouse;
	
	private Vector3 worldPos = Vector3.zero;
	
	
	private float startTimeShoot = 0.5f;
	[SerializeField]
	private Vector3 startPosLocal_Tetiva = Vector3.zero;
	[HideInInspector]
	public Vector3[] localPosShootTet;
	public Camera mainCam;
	private bool showTraget = false;
	private bool startShooting = false;
	[HideInInspector]
	public Transform transBowTetiva;
	[SerializeField , HideInInspector]
	private Transform transArrow;
	[HideInInspector , SerializeField]
	private Transform target;
	[HideInInspector , SerializeField]
	private Renderer   rendArrow;
	[HideInInspector] public Arrow battleArrow;
	public Quaternion defaultRotate;
	
	void Update () {
		if (showTraget) {
			
			if (!Mathf.Approximately (targetRadius, minRadius)) {
			
				// Growth from mouse motion and firingAdd is capped at maxRadius before the shrink
				// step. kef is +1 above minRadius, so with decRadiusTarget 1 and a 0.02 s frame a
				// radius of 5 becomes 4.98.
				if (targetRadius >= maxRadius) targetRadius = maxRadius;
				float kef = Mathf.Sign(targetRadius - minRadius);
				
				targetRadius -= kef * Time.smoothDeltaTime * decRadiusTarget;
				
				if (targetRadius <= minRadius) targetRadius = minRadius;
					
				// Only x and z follow the radius, so the target stays a flat disc and y keeps its
				// scale of 1.
				currentScaleTraget.x = currentScaleTraget.z = targetRadius;
				
				target.localScale = currentScaleTraget;
				
			}
			
			
			posMouse = Input.mousePosition;
			
			
			
			if (!startShooting && lastMousePos != posMouse) {
				
				float magn = (posMouse - lastMousePos).sqrMagnitude;
				
				// A squared screen move under 30 is less than about 5.5 pixels. Such slow moves
				// scale the radius growth by impactOffsetMouse.
				bool slowly = magn < 30f;
				
				lastMousePos = posMouse;
				
				 // Using the cached camera distance as depth keeps the bow at the distance from
				 // the camera it had in Start.
				 worldPos = mainCam.ScreenToWorldPoint(new Vector3(lastMousePos.x ,lastMousePos.y , distanBowCamera));
				
				
				targetRadius += Time.smoothDeltaTime * (slowly ? impactOffsetMouse * movedAddRadiusTarget : movedAddRadiusTarget);
				
				cachedTransform.position = worldPos;

			}
			
		}
	}
	
	
	public Vector3 PosLocalTetiva 
	{
		get { 
			return transBowTetiva.localPosition; 
		}
		
		set {
			transBowTetiva.localPosition = value;
			
		}
	}
	
	public Vector3 PosWorldTarget 
	{
		get { 
			return target.position; 
		}
	}
	
	public bool StateShowArrow {
		get {
			return rendArrow.enabled;
		}
		set {
			rendArrow.enabled = value;
		}
	}
	
	public override void Firing () {
		
		// startTimeShoot starts at 0.5, so no shot fires in the first half second. After that,
		// each shot pushes it RechargeTime ahead.
		if (!startShooting && Time.time > startTimeShoot) {
			
			startShooting = true;
			
			// Unity's null comparison skips the coroutine if this component has been destroyed.
			if (this != null) StartCoroutine(Anim());
			targetRadius += firingAdd;
			
			startTimeShoot = Time.time + RechargeTime;
			
		}

	}
	
	
	 private int SetTensionForce {
		set {
			// Sets the string back from startPos_Tetiva along its own right axis by half the
			// value, so 10 moves it 5 units.
			transBowTetiva.position = startPos_Tetiva - transBowTetiva.right * value / 2;
		}
	}
	
	
	public override IEnumerator Anim () {
		
		
		
		// The random offset is up to half the target's x scale, in the bow's local XY plane. It is
		// converted to world space and then to a screen pixel, so the ray runs from the camera
		// through the scattered point.
		float radius = Random.Range(0f, target.localScale.x * 0.5f);
		Vector3 randPos = new Vector3(radius * Mathf.Cos(0.0174532925f * Random.Range(0, 360)), radius * Mathf.Sin(0.0174532925f * Random.Range(0, 360)), 0);
		
		
		
		Vector3 posScreendRand = mainCam.WorldToScreenPoint(cachedTransform.TransformPoint(randPos));
		
		
		
		Ray r = mainCam.ScreenPointToRay(posScreendRand);
		
		Vector3 infoPoint = Vector3.zero;
		bool emptyPlace = false;
		
		
		RaycastHit info;
		if (Physics.Raycast(r, out info , 1000, inputBow)) {
			infoPoint = info.point;
		} else {
			// On a miss, the aim point lies 185 units from the camera under the last mouse
			// position. The force passed to the arrow is negated, so its sign tells whether the
			// ray hit.
			emptyPlace = true;
			
			infoPoint = mainCam.ScreenToWorldPoint(new Vector3(lastMousePos.x, lastMousePos.y , 185f));
			
			
		}
		
		float rand = tensionForce * 1f;
		
		if (emptyPlace) rand = rand * -1;
		
		
		
		
		transBowTetiva.localPosition = startPosLocal_Tetiva;
		
		// Steps 0 and 1 drag transArrow along with the string, so localPosShootTet needs at least
		// two entries. The arrow then spawns where that pull left it, using the prefab's own
		// rotation.
		for (int i = 0; i < 2; i++)
			yield return StartCoroutine(IterationMovedTetiva(i, transArrow));
		
		
		Arrow arr = Instantiate (battleArrow, transArrow.position, battleArrow.transform.rotation) as Arrow; 
		
		arr.StartInit (rand, infoPoint);
		
		// Убираем стрелу с лука
		StateShowArrow = false;
		
		for (int i = 2; i < localPosShootTet.Length; i++) {
			yield return StartCoroutine(IterationMovedTetiva(i, null));
		}
		
		// Resetting the string, returning the arrow to it and clearing startShooting lets Update
		// follow the mouse again and lets Firing shoot once the cooldown passes.
		transBowTetiva.localPosition = startPosLocal_Tetiva;
		transArrow.position = transBowTetiva.position;

		
		
		StateShowArrow = true;
		startShooting = false;
	}
	
	/// <summary>
	/// Each waypoint's x is the string's target local x and its y is the step's duration: y 0.25
	/// gives rate 4, so t reaches 1 in about a quarter second. Only local x moves, and the snap
	/// past 0.99 lands exactly on endX.
	/// </summary>
	IEnumerator IterationMovedTetiva(int indexEt, Transform transSynchron) {
		float Target = localPosShootTet[indexEt].y;
		float rate = 1 / Target;
		float t = 0.0f;
		
		
		Vector3 Pos = transBowTetiva.localPosition;
		float startX = Pos.x;
		float endX = localPosShootTet[indexEt].x;
		
		bool synchron = transSynchron != null;
		
		while (t < 1.0f) {
            
			t += rate * Time.smoothDeltaTime;
			Pos.x = Mathf.Lerp(startX, endX , t);
			
			transBowTetiva.localPosition = Pos;
			
			
			if (synchron)
				transSynchron.position = transBowTetiva.position;
			
			if (t > 0.99f) {
				t = 1f;
				Pos.x = endX;
				transBowTetiva.localPosition = Pos;
			}
			
            yield return null;
        }
	}
	
	void Start () {
		
		startPosLocal_Tetiva = transBowTetiva.localPosition;
		
		
		distanBowCamera = Vector3.Distance(mainCam.transform.position, cachedTransform.position);
		// Rounds to hundredths, so 35.4567 becomes 35.46.
		distanBowCamera = Mathf.RoundToInt(distanBowCamera * 100) * 0.01f;
		
		
		// Without a target, Update does nothing, so the bow neither follows the mouse nor resizes.
		showTraget = target != null;
		if (showTraget) {
			targetRadius = minRadius;
		}
		
	}
	
}
