/*
 * Drives one plane: it bobs randomly along z until OnHit, then plays a sprite-sheet animation and
 * flies toward FinPos, where it is removed. When myScrBox.bReverse turns false, the plane is
 * unparented and decrements the shared CountPlanesInFly, which clears ClsBox.ChangeLevel when it
 * reaches zero. DeleteMe starts a level clear only when every entry of ScrMainBox.arPlanes is null
 * or still running.
 */
using UnityEngine;
using System.Collections;

public class ScrPlane : MonoBehaviour
{
	public ScrBox myScrBox;
	public static int CountPlanesInFly;
	public Transform myTrans;
	public int MyNum;
#region
	private bool InFirstPlane = true;
	private float TimeSwim;
	private Vector3 Endpos;
	private bool RunUpDown;
	internal bool bRun;
	private Vector3 FinPos = new Vector3(-1035, 0, 15);
	private Vector3 StartPos;
	private bool NeedDie;
#endregion
	public float SpeedRun = 3.5f;
	private bool GoDown = true;
	private float SpUpDown = 1;
#region
	public Renderer renChild;
	private float SpeedAnim = 0.04f;
	private float _x;
	private float _y = 0.75f;
#endregion

	private void Start()
	{ 
		SetNewTimeSwim();
	}

#region
	private void Update()
	{
		if(InFirstPlane && !myScrBox.bReverse)
		{
			InFirstPlane = false;
			myTrans.parent = null;
			// The count is static and shared by all planes; InFirstPlane limits each plane to one
			// decrement.
			--CountPlanesInFly;
			
			if(CountPlanesInFly == 0)
			{
				ClsBox.ChangeLevel = false;
			}
		}

		Run();
	}

	private void Run()
	{
	if(NeedDie)
	{
		if(bRun)
		{
			myTrans.position = Vector3.Lerp(myTrans.position, FinPos, Time.deltaTime * SpeedRun);
		
			if(Vector3.Distance(myTrans.position, FinPos) < 1)
			{
				bRun = false;
				
				DeleteMe();
			}
		}
	}
	else
	{
		// After TimeSwim, the plane picks a target 0.25 to 0.6 units either way along z. StartPos
		// is captured on the first bob, so later bobs return to the same rest point.
		if(TimeSwim < Time.time && !RunUpDown)
		{
			if(StartPos == Vector3.zero)
			{
				StartPos = myTrans.position;
			}
		
			Endpos = myTrans.position;
			float n = UnityEngine.Random.Range(0.25f, 0.6f);

			if(Random.Range(0, 2) > 0)
			{
				n *= -1;
			}

			Endpos.z -= n;
			RunUpDown = true;
		}
		
		if(RunUpDown)
		{
			myTrans.position = Vector3.Lerp(myTrans.position, Endpos, Time.deltaTime * SpUpDown);
		
			if(Vector3.Distance(myTrans.position, Endpos) < 0.05f)
			{
				// Each bob has two legs: out to the target, then back to StartPos, after which a
				// new wait begins.
				if(GoDown)
				{
					Endpos = StartPos;
					GoDown = false;
				}
				else
				{
					GoDown = true;
					RunUpDown = false;
				
					SetNewTimeSwim();
				}
			}
		}
	}
	}

	private void SetNewTimeSwim()
	{
		SpUpDown = UnityEngine.Random.Range(2.5f, 3);
		// The integer Range excludes 19, so the wait is a whole 8 to 18 seconds.
		TimeSwim = Time.time + Random.Range(8, 19);
	}

	internal void OnHit()
	{
		// NeedDie keeps a second hit from restarting the flight and animation.
		if(!NeedDie)
		{
			StaticMethods.use.Volume(eVolume.ReagentInFly);
			bRun = true;

			StartCoroutine("AnimCoor");

			var b = gameObject.GetComponent<ChangeScale>();
			
			if(b != null)Destroy(b);
			
			var b2 = gameObject.AddComponent<ChangeScale>();
			b2.Init(eScOrder.Colba);
			NeedDie = true;
		}
	}

	public IEnumerator AnimCoor()
	{
		while(true)
		{
			// The offset steps by 0.25 and wraps to the next row down when x reaches 1. Starting
			// at (0, 0.75), the loop breaks once x becomes 0.75 on row 0, so the last frame shown
			// is (0.5, 0).
			Vector2 __vec = new Vector2(_x, _y);
			_x += 0.25f;
			
			if(_x == 1)
			{
				_x = 0;
				_y -= 0.25f;
			}
			
			renChild.material.SetTextureOffset("_MainTex", __vec);
			
			if(_y == 0 && _x == 0.75f)
			{
				break;
			}
			
			yield return new WaitForSeconds(SpeedAnim);
		}
	}

	private void DeleteMe()
	{
		BrameroGui.use.ChGoReagent();
		ClsBox.AddReactiv();
		
		bool b = true;
		
		for (int i = 0; i < ScrMainBox.arPlanes.Length; i++)
		{
			var s = ScrMainBox.arPlanes[i];
			
			// b stays true only if every entry is null or has bRun set.
			if(s == null || s.bRun)continue;
			
			b = false;
			break;
		}
		
		// Setting ChangeLevel makes later planes skip this clear until Update resets the flag at a
		// zero count.
		if(b && !ClsBox.ChangeLevel)
		{
			ClsBox.FirstAddPointOnlayer = true;
			ClsBox.ChangeLevel = true;
			ScrMainBox.use.ClearTableAndRunBoxes();
			
			StaticMethods.use.Volume(eVolume.ChangeLevel);
		}

		Destroy(gameObject);
	}
#endregion

}
