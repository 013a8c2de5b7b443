/*
 * Drives one drifting cloud. On Start it registers in Clouds3d.lstTCloudes, randomizes mesh, scale
 * and speed, scatters its position within RadiusCreate, and tints and places it by BrameroScale.
 * Update moves it along its start-time negative right axis and checks Correct every 1.5 seconds.
 * Once it leaves the band, IterationMoved re-randomizes it, places it alternately at the right or
 * left wrap point, and may attach AddCloud pieces that the next wrap destroys.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {
	
	public bool isGroup;
	public float RadiusCreate = 2f;
	
	public float Speed = 3f;
	public float RangeScale = 0.3f;
	public float RangeSpeed = 0.05f;
	
	private Transform prefabCloud;
	
	public int createHeap = 30;
	public int maxCountHeap = 7;
	
	private float _speed = 1f;
	
	public float BrameroScale;
	
	
	private float MinBrameroScale = 0.5f;
	private float MaxBrameroScale = 3f;
	
	private Color MinColor = new Color(0.49f , 0.56f , 0.65f);
	
	private Color MaxColor = Color.white;
	
	private float MinY = -7f;
	private float MaxY = -5f;
	
	
	private int countMesh = 6;
	
	private bool addHeap;
	private int countIter;
	private bool stopped = false;
	
	[SerializeField , HideInInspector]
	private Mesh[] change;
	
	[SerializeField , HideInInspector]
	public Transform myTrans;
	
	[SerializeField , HideInInspector]
	private MeshFilter filter;
	
	private Vector3 leftPos = Vector3.zero;
	private Vector3 rightPos = Vector3.zero;
	private Vector3 directMoved = Vector3.zero;
	
	private float maxX = 55f;
	private float minX = -35f;
	private bool startInit = false;
	// сворачиваем по иксу и зету и делим пополам получаеться что то наподобии 0.707
	private float trkef = Mathf.Sqrt(2) * 0.5f;
	
	private float delayCorrect = 3f;
	
	
	
	void Start () {
		
		Clouds3d.lstTCloudes.Add(this);
		
		// Captured once, so rotating the transform later does not change the drift direction.
		directMoved = -myTrans.right;
		
		
		RandShow();
		
		myTrans.position += offsetPos;
		
		SetSpirit();
		SetY();
	}
	
	
	void SetSpirit () {
		
		float _scale = BrameroScale;
		
		// With attached pieces the colour uses MaxBrameroScale and comes out pure white. Otherwise
		// the clamped scale picks a point between white and MinColor: scale 1 gives (3 - 1) / 2.5
		// = 0.8 of the way to MinColor.
		if (myTrans.FindChild("AddCloud(Clone)") == null) {
		
			_scale = RoundTempScale(_scale);
			if (_scale > 1.7f && _scale < 2.3f)
				_scale += 0.17f;
			
		} else 
			_scale = MaxBrameroScale;
		
		
		Color _color = MaxColor - (MaxColor - MinColor) * (MaxBrameroScale - _scale) / (MaxBrameroScale - MinBrameroScale);
		
		renderer.material.color = _color;
	}
	private static float RoundTempScale (float tempScale) {
		if (tempScale < 0.5f)
			tempScale = 0.5f;
		else if (tempScale > 3f)
			tempScale = 3f;
		
		return tempScale;
	}
	
	void SetY () {
		float _scale = RoundTempScale(BrameroScale);
		
		// Maps the clamped scale 0.5..3 linearly onto y -7..-5, so scale 1.75 gives y -6.
		float _posY = MinY + (_scale - MinBrameroScale) / (MaxBrameroScale - MinBrameroScale) * (MaxY - MinY);
		
		Vector3 _pos = myTrans.position;
		_pos.y = _posY;
		
		myTrans.position = _pos;
	}
	
	
	void Update () {
		
		
		if (stopped) return;
		
		float kef = BrameroScale * 1f;
		
		// Bigger clouds move faster, in proportion to BrameroScale.
		myTrans.Translate(directMoved * Time.smoothDeltaTime * _speed * kef * 0.5f, Space.World);
		
		// delayCorrect starts at 3, so the first bounds check comes after three seconds.
		if (Time.time > delayCorrect) {
			delayCorrect = Time.time + 1.5f;
			if (!Correct) {
				stopped = true;
				IterationMoved();
			}
		}
	}
	
	
	private Vector3 offsetPos {
		get {
			Vector3 posRand = Vector3.zero;
			
			float rand = Random.Range(0, 360) * 1f;
			
		
			float rad = Random.Range (0f, RadiusCreate);
			
			posRand.x = rad * Mathf.Cos(0.0174532925f * rand);
			posRand.z = rad * Mathf.Sin(0.0174532925f * rand);
			
			return posRand;
		}
	}
	
	
	
	
	private void OffsetScale (ref Transform curTrans) {
		
		// x and z start from the same random factor and are rounded to hundredths, and x is
		// mirrored half the time. BrameroScale is then the factor squared, e.g. 1.4 gives 1.96.
		Vector3 sRand = Vector3.one * Random.Range(1.25f - RangeScale, 1.25f + RangeScale);
		
		sRand.y = 1f;
		sRand.x = Mathf.RoundToInt(sRand.x * 100f) * 0.01f * (Random.Range(0 , 100) < 50 ? -1f : 1f);
		sRand.z = Mathf.RoundToInt(sRand.z * 100f) * 0.01f;
		
		
		curTrans.localScale = sRand;
		
		BrameroScale = sRand.x * sRand.z;
		if (BrameroScale < 0) BrameroScale *= -1;
	}
	
	
	
	
	
	private void RandShow () {
		
		// The mesh array needs at least countMesh entries, because the int Random.Range excludes
		// its upper bound.
		filter.mesh = change[Random.Range(0, countMesh)];
		
		OffsetScale(ref myTrans);
		
		_speed = Speed * Random.Range(1f - RangeSpeed, 1f + RangeSpeed);
		
	}
	
	
	/// <summary>
	/// Таймер отсоздание кусков облаков если нет больших кусков)))
	/// </summary>
	private void IterationMoved () {
		
		countIter++;
		
		if (addHeap) {
			addHeap = false;
			// Children are destroyed from the last index down so the remaining indices stay valid.
			for (int c = myTrans.childCount - 1; c >= 0; c--)
				DestroyImmediate (myTrans.GetChild(c).gameObject);
		}
		
		if (!startInit) {
			startInit = true;
			leftPos = myTrans.position;
			// rightPos lies maxX - minX - 10 = 80 units back against the drift direction from
			// where the cloud first left the band.
			rightPos = leftPos - directMoved * (maxX - minX - 10);
		}
		
		
		RandShow();
		
		// The first wrap (countIter 1) goes to rightPos, the next to leftPos, and so on, each with
		// a fresh random offset.
		myTrans.position = countIter % 2!= 0 ? rightPos + offsetPos : leftPos + offsetPos;
		
		if (Random.Range(0 , 100) < createHeap) {
			
			if (!prefabCloud) prefabCloud = Resources.Load("Active/AddCloud", typeof(Transform)) as Transform;
			
			
			
			// With maxCountHeap 7 this gives 1 to 6 pieces. The first sits 0.15 below the cloud
			// and each later piece 0.15 lower than the one before.
			int randCount = Random.Range (1, maxCountHeap);
			Vector3 tempPos = Vector3.zero;
			for (int i = 0; i < randCount ; i++) {
				Transform nT = Instantiate(prefabCloud) as Transform;
				
				nT.GetComponent<MeshFilter>().mesh = change[Random.Range(0, countMesh)];
				
				nT.parent = myTrans;
				nT.localPosition = Vector3.zero;
				nT.localScale = Vector3.one;
				nT.localPosition += offsetPos;
				
				tempPos = nT.localPosition;
				tempPos.y -= 0.15f + 0.15f * i;
				nT.localPosition = tempPos;
				
				// OffsetScale also overwrites BrameroScale, so the last piece's value sets the
				// parent's speed in Update.
				OffsetScale(ref nT);
			}
			
			addHeap = true;
		}
		
		SetSpirit();
		stopped = false;
	}
	
	
	bool Correct {
		get {
			Vector3 pos = myTrans.position;
			// Projects the position onto the x minus z diagonal: x 40 and z -30 give about 49.5,
			// which is inside the -35..55 band.
			float curZ = (pos.x - pos.z) * trkef;
			return curZ < maxX && curZ > minX;
		}
			
	}
}
