/*
 * Drives one cube in a board slot, which ClsBox.arClsBoxes[MyNum] refers back to. Each frame
 * Update runs the hover spin, falling (WalkToDown), swapping (WalkReverse), merge movement
 * (WalkCombination) and the snow icon spin. The movement methods keep ClsBox.iCountBoxesInFly
 * balanced: it goes up when a box starts moving and down when the box lands or stops mid-flight.
 * ToBonus sends boxes toward a target box. When every member has arrived, BonusConnect turns that
 * target into a bonus through CrBonus and SetBonus and deletes the members. DeleteMe removes a
 * box: it frees the slot, calls ClsBox.BoxGoDown and clears shared references.
 */
using UnityEngine;

public class ScrBox : MonoBehaviour {
	public int MyNum;
	public eGroupBoxes MyGroup;
	public int Health;
	public bool bReverse;
	private Vector3 NextPos;
	public Transform myTrans;
	public Vector3 StandartScale;
	private Vector3 NextScale;
	public Animation myAnim;
	/// <summary>
	/// Shared by all boxes and filled once by CreateArAnim on the first Start. Index 0 is the hover
	/// animation and index 1 the death animation.
	/// </summary>
	public static string[] arAnimations;
	public bool isBonus;
	//-------
	public eGroupBoxes targetGroup;
	bool RootBack;
	float SpeedRoote;
	bool RootOn;
	/// <summary>
	/// MyNum of the box that last started a spin. Hovering over that same box again does not
	/// restart its spin.
	/// </summary>
	public static int OldRootName;
	bool DieEndRoot;
	public bool NeedDie;
	public bool isDie;
	float MaxRootY;
	public bool RunCombinations;
	public float Dist;
	public bool WalkOn;
	int IndMaterial;

	/// <summary>
	/// A zero StandartScale is replaced by the initial scale. ToBonus and SetScale later restore or
	/// compare against it.
	/// </summary>
	void Awake(){		
		if (StandartScale == Vector3.zero) {
			StandartScale = myTrans.localScale;
		}
	}

	// Use this for initialization
	void Start () {		
		CreateArAnim();
		SetAnim(0);
	}

	public static int NumAnim = -1;

	static void CreateArAnim() {
		if (arAnimations == null) {
			arAnimations = new string[2];	
			arAnimations[0] = "On_mouse_over";
			arAnimations[1] = "action1";
		}
	}

	/// <summary>
	/// При наведении мышки
	/// </summary>
	void OnMouseOver () {		
		// Hover starts a 15-degree spin at 70 degrees per second, but only in the game window,
		// outside level changes, for a box that is not moving, merging or a bonus, and only for
		// groups whose enum value is below 10.
		if (!DieEndRoot && OldRootName != MyNum && !ClsBox.ChangeLevel && !bReverse
		    && !RunCombinations && !isBonus && BrameroGui.use.Status == eStatusWindow.Game && (int)MyGroup<10) 
		{
			StartRoot(15, false,70);
		}
    }
	/// <summary>
	/// Вращает куб при выделении
	/// </summary>
	/// <param name="_MaxRootY"></param>
	/// <param name="_DieEndRoot"></param>
	/// <param name="_SpeedRoot"></param>
	public void StartRoot(float _MaxRootY, bool _DieEndRoot, float _SpeedRoot) {
		// Ignored once a spin is set to end in death. Any leftover yaw is reset to 0 so the new
		// spin starts from rest.
		if (!DieEndRoot) {
			if (myTrans.localEulerAngles.y != 0) {
				RootOn = false;
				Vector3 v3 = myTrans.localEulerAngles;
				v3.y = 0;
				myTrans.localEulerAngles = v3;
			}
			RootBack = false;
			SpeedRoote = _SpeedRoot;
			DieEndRoot = _DieEndRoot;
			MaxRootY = _MaxRootY;
			OldRootName = MyNum;
			RootOn = true;
		}
	}

	/// <summary>
	/// Проигрывает один из типов анимации куба
	/// </summary>
	public void SetAnim(int _animNum) {
		// "action1" schedules OnHit 0.25 s later and marks NeedDie, so later SetAnim calls return
		// early. No animation restarts while action1 is playing, so a hover cannot cut off the
		// death animation.
		if (myAnim != null && !NeedDie && !isBonus && !RunCombinations) {
			if (arAnimations[_animNum] == "On_mouse_over") {
				if (myAnim["On_mouse_over"].speed != 2.5f) {
					myAnim["On_mouse_over"].speed = 2.5f;
				}
			}
			else if (arAnimations[_animNum] == "action1") { //кубы умирают , Смерть_1 но не Смерть_2
				myAnim["action1"].speed = 2.5f;
				Invoke("OnHit", 0.25f);
				NeedDie = true;
			}
			if (!myAnim.IsPlaying("action1")) {
				myAnim.Play(arAnimations[_animNum]);
			}
		}	
	}

	// Update is called once per frame
	void Update () {
		// Forward phase: rotates while yaw is below MaxRootY, then either turns back or, if
		// DieEndRoot is set, calls OnHit. Back phase: yaw wraps from just above 0 to near 360, and
		// the > 340 check catches the wrap. For example, 0.8 minus a 1.17 step gives 359.63, which
		// snaps to 0 and ends the spin.
		if (RootOn) {
			if (!RootBack) {
				float y = myTrans.localEulerAngles.y;
				if (y>-1 && y<MaxRootY) {
					myTrans.Rotate(0, SpeedRoote * Time.deltaTime, 0, Space.Self);
				}
				else if (!DieEndRoot) {
					RootBack = true;
				} else {
					OnHit();
				}
			}
			else {
				float y = myTrans.localEulerAngles.y;
				if (y>-1) {
					myTrans.Rotate(0, -SpeedRoote * Time.deltaTime, 0, Space.Self);
					if (myTrans.localEulerAngles.y > 340)  {
						Vector3 v3 = myTrans.localEulerAngles;
						v3.y = 0;
						myTrans.localEulerAngles = v3;
						RootBack = false;
						RootOn = false;
					}
				}
			}
		}
		WalkToDown();
		WalkReverse();
		WalkCombination();
		RunBore();
	}
	/// <summary>
	/// Проигрывает метлу
	/// </summary>
	void RunBore() {
		// Spins the snow bonus icon at 20 degrees per second about its local z axis.
		if (tBonus != null && MyGroup == eGroupBoxes.Snow) {
			tBonus.Rotate(0,0,-20*Time.deltaTime);		
		}
	}
	
	private float qoofToDown;
	private bool Right;
	
	/// <summary>
	/// Retargets every frame to the bonus box's current position, lowered by 2*qoofToDown. Same-row
	/// boxes are also shifted by 0.9*qoofToDown along z. Each step moves a share of the remaining
	/// gap, so the box slows as it nears. Arrival within Dist marks it dead and tries BonusConnect,
	/// repeating each frame until the merge happens.
	/// </summary>
	private void WalkCombination() {
		if (RunCombinations && !EndOrder) {
			if (Bonus != null) {				
				NextPos = Bonus.myTrans.position;
				NextPos.y -= qoofToDown * 0.8f * 2.5f;
				if (Right) {	
					NextPos.z += (qoofToDown) * 0.9f;
				}
			}
			Vector3 v3Dir = NextPos - myTrans.position;
			if (v3Dir != Vector3.zero) {
				myTrans.Translate(v3Dir * spComb * 1.2f * Time.deltaTime);
			}
			if (Vector3.Distance(myTrans.position, NextPos) < Dist) {
				NeedDie = true;
				BonusConnect();
			}
		}
	}
	
	public ScrBox Bonus;
	public bool PowerOn;
	public ScrBox[] arBonusCombination;
	
	/// <summary>
	/// The bonus is created only once every non-null member has NeedDie set. If two of three have
	/// arrived, nothing happens until the third arrives. Bonus is cleared on each member before
	/// deleting it, and a box with no bonus target just deletes itself.
	/// </summary>
	private void BonusConnect() {
		if (Bonus != null && RunCombinations) {
			bool bCreateBonus = true;
			for (int i=0; i<arBonusCombination.Length; i++) {
				if (arBonusCombination[i] != null && !arBonusCombination[i].NeedDie) {
					bCreateBonus = false;
					break;
				}
			}
			if (bCreateBonus) {
				Bonus.CrBonus(PowerOn, MyGroup);
				for (int i=0; i<arBonusCombination.Length; i++) {
					if (arBonusCombination[i] != null) {
						arBonusCombination[i].Bonus = null;						
						arBonusCombination[i].DeleteMe();
					}		
				}
			}
		}else{
			DeleteMe();
		}
	}
	
	/// <summary>
	/// True means the box is unavailable: its transform is gone, it is a bonus, or it is merging.
	/// </summary>
	public bool isRun(){
		if (myTrans == null || isBonus || RunCombinations) {
			return true;
		}else{
			return false;	
		}	
	}
	
	public bool FirstDown=true;
	/// <summary>
	/// isDie makes removal happen once. A box removed mid-flight first gives back its fly count.
	/// After that the slot is flagged for refill, the board drops, and stale vortex and selection
	/// references are cleared. A MoneyBird reward is paid if removal falls within 0.5 s of
	/// SetTimeBonusPoint.
	/// </summary>
	private void DeleteMe() {
		if (!isDie) {
			isDie = true;
			if (WalkOn || bReverse) {
				WalkOn = false;
				bReverse = false;
				ClsBox.iCountBoxesInFly--;
			}
			ScrMainBox.use.DestrPlane(myTrans.position);
			ClsBox.arClsBoxes[MyNum].bNeedNewBox = true;
			ClsBox.BoxGoDown();
			if (MyGroup == eGroupBoxes.Vortex) {
			    // i-- after Remove re-checks the element that shifted into index i, so adjacent
			    // matches are not skipped.
			    for (int i = 0; i < ScrBonus.lstWortex.Count; i++) {
			        if (ScrBonus.lstWortex[i] == null || ScrBonus.lstWortex[i].MyNum == MyNum) {
			            ScrBonus.lstWortex.Remove(ScrBonus.lstWortex[i]);
                        i--;
			        }
			    }
			}
			if (ClsBox.ScrCurBox1 != null && ClsBox.ScrCurBox1.MyNum == MyNum) {
				ClsBox.ScrCurBox1 = null;
			}
			if (TimeBonusPoint > Time.time) {
				ScrMainBox.use.AddBonusPoint(DDBalanceParameters.use.MoneyBird, myTrans.position);
			}
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Falls along world -z at SpeedDown*SpCoef units per second. When it passes NextPos.z it snaps
	/// onto NextPos, so any overshoot is dropped, then leaves the fly count and updates its scale.
	/// </summary>
	void WalkToDown() {
		if (WalkOn && !EndOrder) {
			myTrans.Translate(0,0,-ClsBox.SpeedDown * ClsBox.SpCoef * Time.deltaTime, Space.World);
			if (myTrans.position.z < NextPos.z) {
				if (FirstDown) {
					FirstDown = false;
				}
				WalkOn = false;
				ClsBox.iCountBoxesInFly--;
				myTrans.position = NextPos;
				SetScale();
			}
		}
	}
	
	private Vector3 OldPos;
	private bool bGoodReverse;
	private float MySpeedLeftRight;
	private bool EndOrder;
	private Vector3 FinPos;
	/// <summary>
	/// Lerps toward NextPos, with the speed growing 0.5% per frame. At 0.2 units a good swap
	/// finishes. A bad swap sets a second leg back to OldPos, the slot's own position, and finishes
	/// when that leg arrives.
	/// </summary>
	void WalkReverse() {
		if (bReverse) {
			myTrans.position = Vector3.Lerp(myTrans.position, NextPos, Time.deltaTime*MySpeedLeftRight);
			MySpeedLeftRight *= 1.005f;
			if (Vector3.Distance(myTrans.position, NextPos) < 0.2) {
				if (bGoodReverse) {
					bReverse = false;
					ClsBox.iCountBoxesInFly--;
					myTrans.position = NextPos;
					SetScale();
				} else {
					bGoodReverse = true;
					NextPos = OldPos;
				}
			}
		}
	}
	/// <summary>
	/// Куб становится бонусным
	/// </summary>
	/// <param name="_PowerOn">If set to <c>false</c>, выстрел с бонусом обычный.</param>
	/// <param name="_curGroup">Текущий бонус.</param>
	public void CrBonus(bool _PowerOn, eGroupBoxes _curGroup) {
	    // Maps BoxActive0 to 5 to a bonus group and a material index for SetBonus. A vortex joins
	    // lstWortex and deletes itself after TimelifeWortex1 seconds, and a rainbow joins
	    // lstMultiColor. An unknown group only logs and keeps the previous IndMaterial. Clearing
	    // RunCombinations makes the box hittable again.
	    PowerOn = _PowerOn;
	    RunCombinations = false;
	    switch (_curGroup) {
	        case eGroupBoxes.BoxActive0:
	            IndMaterial = 10;
	            MyGroup = eGroupBoxes.Bomb;
	            break;
	        case eGroupBoxes.BoxActive1:
	            IndMaterial = 18;
	            MyGroup = eGroupBoxes.Vortex;
	            ScrBonus.lstWortex.Add(this);
	            Invoke("DeleteMe", ScrBonus.TimelifeWortex1);
	            break;
	        case eGroupBoxes.BoxActive2:
	            IndMaterial = 20;
	            MyGroup = eGroupBoxes.RainBow;
	            ScrBonus.lstMultiColor.Add(this);
	            break;
	        case eGroupBoxes.BoxActive3:
	            IndMaterial = 14;
	            MyGroup = eGroupBoxes.Lightning;
	            break;
	        case eGroupBoxes.BoxActive4:
	            IndMaterial = 12;
	            MyGroup = eGroupBoxes.Snow;
	            break;
	        case eGroupBoxes.BoxActive5:
	            IndMaterial = 16;
	            MyGroup = eGroupBoxes.BoxBonus26_Water;
	            break;
	        default:
	            Debug.Log("Unknown Bonus " + _curGroup);
	            break;
	    }
	    SetBonus(IndMaterial);
	    Bonus = null;
	}

	/// <summary>
	/// Once EndOrder is set, every later move is ignored. The fly count rises only when the box was
	/// not already moving, so repeated calls do not count twice. A _speed of -1 selects the board
	/// default SpeedLeftRight*SpCoef. A bad swap records the slot position for the return leg.
	/// </summary>
	public void ChangePlaceBoxes(Vector3 _NextPos, bool _bGoodReverse, float _speed = -1, bool _EndOrder = false) {
		if (!EndOrder) {
			EndOrder = _EndOrder;
			MySpeedLeftRight = _speed;
			if (!bReverse && !WalkOn) {
				ClsBox.iCountBoxesInFly++;	
			}
			WalkOn = false;
			if (MySpeedLeftRight == -1 && MySpeedLeftRight != ClsBox.SpeedLeftRight*ClsBox.SpCoef) {
				MySpeedLeftRight = ClsBox.SpeedLeftRight*ClsBox.SpCoef;
			}
			bGoodReverse = _bGoodReverse;
			if (!bGoodReverse) {
				OldPos = ClsBox.arClsBoxes[MyNum].myPos;
			}
			NextPos = _NextPos;
			bReverse = true;
		}
	} 
	
	/// <summary>
	/// Merging boxes are skipped unless they are bonuses, and a bonus caught in a merge is released
	/// so it can fall. The fly count rises only if the box was not already moving.
	/// </summary>
	public void GoDown(Vector3 nextPos) {
		if (!EndOrder) {
			if (!RunCombinations || (RunCombinations && isBonus)) {
				if (!bReverse && !WalkOn) {
					ClsBox.iCountBoxesInFly++;	
				}
				bReverse = false;
				NextPos = nextPos;
				if (isBonus) {
					RunCombinations=false;
				}
				WalkOn = true;
			}
		}
	}

	/// <summary>
	/// Повреждает куб выстрелом.
	/// </summary>
	/// <param name="Damage">Урон от выстрела.</param>
	public void OnHit() {
		// One hit of damage.
		OnHit(1);
	}
	/// <summary>
	/// Ignored for removed or merging boxes. Each accepted hit scores 1 and removes the box.
	/// </summary>
	public void OnHit(int Damage) {
		if (!isDie && !RunCombinations) {
			ClsBox.AddScore(1);
			DeleteMe();
		}
	}

	/// <summary>
	/// Превращает базовый куб в Бонус
	/// </summary>
	/// <param name="_Bonus">Цель куда побежит куб.</param>
	public void ToBonus(ScrBox _Bonus, bool _PowerOn, float _qoofToDown, ScrBox[] _arBonusCombination) {
		// Gets the box ready to merge. It clears the yaw, snaps it to NextPos, resets its scale,
		// drops it by 1.35*qoofToDown and leaves the fly count. Its target is the bonus position
		// lowered by 1.2*qoofToDown. A box on the bonus box's row moves faster (5.5), stops closer
		// (0.2) and is shifted along z. Any other box uses 4.5 and a stop distance of 1.2.
		if (!RunCombinations && myTrans != null && !EndOrder) {
			if (myTrans.localEulerAngles.y != 0) {
				Vector3 v3 = myTrans.localEulerAngles;
				v3.y = 0;
				myTrans.localEulerAngles = v3;
			}
			NeedDie = true;
			myTrans.position = NextPos;
			if (myTrans.localScale != StandartScale) {
				ChangeScale crChange = gameObject.GetComponent<ChangeScale>();
				if (crChange != null) {
					Destroy (crChange);
				}
				myTrans.localScale = StandartScale;
			}				
			myTrans.Translate(0,-_qoofToDown*0.9f * 1.5f,0);
			qoofToDown = _qoofToDown;
			if (WalkOn || bReverse) {
				WalkOn = false;
				bReverse = false;
				ClsBox.iCountBoxesInFly--;
			}
			PowerOn = _PowerOn;			
			Bonus = _Bonus;
			NextPos = _Bonus.myTrans.position;
			NextPos.y -= (_qoofToDown) * 0.8f * 1.5f;			
			if (ClsBox.arClsBoxes[MyNum].myPos.z == ClsBox.arClsBoxes[_Bonus.MyNum].myPos.z) {
				Right = true;
				spComb = 5.5f;
				Dist = 0.2f;
				myTrans.Translate(0,0, (_qoofToDown) * 0.7f);
				NextPos.z += (_qoofToDown) * 0.5f;
			}else{
				Right = false;
				Dist = 1.2f;
				spComb = 4.5f;
			}
			arBonusCombination = _arBonusCombination;
			RunCombinations = true;
		}
		
	}
	
	public Renderer childRen;
	
	public Transform tChild;
	private Transform tBonus;
	/// <summary>
	/// Replaces tChild with the bonus icon chosen by material index, plays its start sound and
	/// parents the icon to this box. When PowerOn is set, each icon except index 20 is scaled by
	/// 1.3.
	/// </summary>
	public void SetBonus(int _group) {
		if (tChild != null) {
			Destroy (tChild.gameObject);
		}
		switch (_group) {
			case 10:
				tBonus = (Transform)Instantiate(ScrMainBox.use.arUoBonuses[0], myTrans.position, Quaternion.identity);
				SoundManager.PlayOneShot("GUISoundsMine", "StartBomb");
				break;
			case 12:
				tBonus = (Transform)Instantiate(ScrMainBox.use.arUoBonuses[1], myTrans.position, Quaternion.identity);
				SoundManager.PlayOneShot("GUISoundsMine", "StartSnow");
				break;
			case 14:
				tBonus = (Transform)Instantiate(ScrMainBox.use.arUoBonuses[2], myTrans.position, Quaternion.identity);
				SoundManager.PlayOneShot("GUISoundsMine", "StartLightning");
				break;
			case 16:
				tBonus = (Transform)Instantiate(ScrMainBox.use.arUoBonuses[3], myTrans.position, Quaternion.identity);
				SoundManager.PlayOneShot("GUISoundsMine", "StartWatch");
				break;
			case 18:
				tBonus = (Transform)Instantiate(ScrMainBox.use.arUoBonuses[4], myTrans.position, Quaternion.identity);
				SoundManager.PlayOneShot("GUISoundsMine", "StartVortex");
				break;
			case 20:
				tBonus = (Transform)Instantiate(ScrMainBox.use.arUoBonuses[5], myTrans.position, Quaternion.Euler(270,0,0));
				SoundManager.PlayOneShot("GUISoundsMine", "StartMultiColor");
				break;
			default:
				break;
		}
		if (tBonus != null) {
			tBonus.parent = myTrans;
			if (PowerOn && _group!=20) {
				tBonus.localScale *= 1.3f;
			}	
		}
	}

	/// <summary>
	/// Стреляет волнами из вортекса
	/// </summary>
	/// <param name="_targ">Цель полета</param>
	public void WortexShot(ScrBox _targ) {
		// Fires a vortex projectile from 0.6 units above this box at _targ.
		Vector3 v3 = myTrans.position;
		v3.y += 0.6f;
		((ScrBonus)Instantiate(ScrMainBox.use.scBonus, v3, Quaternion.identity)).Init(eGroupBoxes.Vortex, false, null, _targ);
	}
	
	public void SetMaterial(int _group) {
		childRen.material = ScrMainBox.use.arMaterials[_group];
	}

	/// <summary>
	/// Called on landing. On a plane cell it shrinks the box; elsewhere it restores a scale that
	/// differs from StandartScale.
	/// </summary>
	public void SetScale() {
		if (ScrMainBox.use.isPlane(MyNum)) {
			gameObject.AddComponent<ChangeScale>().Init(eScOrder.PlaneDownScale);	
		} else {
			if (myTrans.localScale != StandartScale) {
				gameObject.AddComponent<ChangeScale>().Init(eScOrder.PlaneUpScale);
			}							
		}
	}

	public float spComb = 3.5f;
	private ChangeScale myScr;
	
	GameObject AuraCurs;
	/// <summary>
	/// The aura cursor is a separate object, so it is destroyed together with this box.
	/// </summary>
	void OnDestroy() {
		if (AuraCurs != null) {
			Destroy(AuraCurs);
		}		
	}
	
	/// <summary>
	/// Выбирает текущий куб
	/// </summary>
	/// <param name="_Set">If set to <c>true</c>, выбрать текущий куб.</param>
	public void SetCurBox(bool _Set) {		
		// Selecting replaces any running ChangeScale with a Cast effect and spawns an aura cursor
		// that follows this box. Deselecting removes the aura and, on a plane cell, swaps in
		// PlaneDownScale. In both deselect cases the remaining effect is flagged IMayDead.
		if (_Set) {
			if (myScr != null) {
				Destroy(myScr);
			}
			myScr = gameObject.AddComponent<ChangeScale>();
			myScr.Init(eScOrder.Cast);
			AuraCurs = (GameObject)Instantiate(ScrMainBox.use.uoAuraCurs, myTrans.position, Quaternion.identity);
			AuraCurs.GetComponent<ScrAuraCursor>().tTarget = myTrans;
		}
		else {
			if (AuraCurs != null) {
				Destroy(AuraCurs);
			}
			if (ScrMainBox.use.isPlane(MyNum)) {
				if (myScr != null) {
					Destroy(myScr);
				}
				myScr = gameObject.AddComponent<ChangeScale>();
				myScr.Init(eScOrder.PlaneDownScale);	
			}
			if (myScr != null) {
				myScr.IMayDead = true;
			}
		}
	}

	/// <summary>
	/// Opens a 0.5 s window in which DeleteMe pays MoneyBird bonus points.
	/// </summary>
	public void SetTimeBonusPoint() {
		TimeBonusPoint = Time.time + 0.5f;
	}
	
	float TimeBonusPoint;
}
