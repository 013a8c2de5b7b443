/*
 * A flying bonus projectile. Init chooses its speed, attack radius, route or target and attaches a
 * visual child from ScrMainBox.use.arUoBonuses. Each frame Update moves it by group, while a Bomb
 * is moved by RocketCoroutine instead. On arrival it hits either one target box or every box
 * within DistAttack, skipping the hit while ClsBox.ChangeLevel is set. DeleteMe then destroys it,
 * and does so once. The static lists hold boxes that ScrBox.CrBonus turned into vortex and
 * multicolor bonuses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScrBonus : MonoBehaviour {
    public Transform myTrans;
    private Vector3 NextPos;
    /// <summary>
    /// Set in Start, so it refers to the instance that started most recently.
    /// </summary>
    public static ScrBonus myThis;
    private float Speed;
    private Vector3[] arRoute;
    private float DistAttack;
    private eGroupBoxes myGroup;
    private int Index;
    private ScrBox scrTarget;
    private Vector3 UpPos;
    private float TimeNextAddSpeed;
    private bool bNeedDie;
    /// <summary>
    /// -1 means the value is not loaded yet: the getter reads
    /// DDBalanceParameters.use.TimeLifeWortex on the first read, and setting -1 makes the next read
    /// load it again.
    /// </summary>
    private static int TimelifeWortex = -1;
    public static int TimelifeWortex1 {
        get {
            if (TimelifeWortex == -1) {
                TimelifeWortex = DDBalanceParameters.use.TimeLifeWortex;
            }
            return TimelifeWortex;
        }
        set {
            TimelifeWortex = value;
        }
    }
    // Параметры для фаербомба
    private float RotationSpeed = 0.2f;
    private Vector3 StartPos;
    /// <summary>
    /// True while the bomb climbs toward UpPos; it turns false when the bomb comes within 20 units
    /// and never turns true again.
    /// </summary>
    private bool NeedChangePoint = true;
    private Vector3 NextPoint;
    // Параметры для Вортекса
    public static int CountPowerWortexShot = 3;
    /// <summary>
    /// Filled by ScrBox.CrBonus. ScrBox.DeleteMe removes vortex entries by MyNum and drops null
    /// entries along the way.
    /// </summary>
    public static List<ScrBox> lstMultiColor = new List<ScrBox>();
    public static List<ScrBox> lstWortex = new List<ScrBox>();

	void Start () {
        myThis = this;
    }

    /// <summary>
    /// Must run right after instantiation, because Update dispatches on myGroup, which is set at
    /// the end. Snow, Fireball and Lightning need a route with at least one point. Vortex and
    /// RainBow only use _scrBox, so WortexShot passes a null route. For other groups only myGroup
    /// is set, so Update does nothing with them.
    /// </summary>
    public void Init(eGroupBoxes _group, bool _Power, Vector3[] _arRoute, ScrBox _scrBox) {
        switch (_group) {
            case eGroupBoxes.Snow:
                Speed = 60;
                NextPos = _arRoute[Index];
                DistAttack = 5;
                // Power widens the snow attack radius from 5 to 15.
                if (_Power) {
                    DistAttack = 15;
                }
                arRoute = _arRoute;
                Transform tEmission = (Transform)Instantiate(ScrMainBox.use.arUoBonuses[1], myTrans.position, Quaternion.identity);
                tEmission.parent = myTrans;
                break;
            case eGroupBoxes.Bomb:
                // Apex of the bomb flight: x and z are the midpoint between start and target, y is
                // 0.2 of the sum of the start y and the camera y, e.g. start y 0 and camera y 50
                // give 10.
                UpPos = ScrMainBox.use.myCamera.transform.position;
                Vector3 v3 = myTrans.position;
                float x = (v3.x + _scrBox.transform.position.x) * 0.5f;
                float y = (v3.y + UpPos.y) * 0.2f;
                float z = (v3.z + _scrBox.transform.position.z) * 0.5f;
                UpPos = new Vector3(x, y, z);
                scrTarget = _scrBox;
                Speed = 2.9f;
                Transform tRocket = (Transform)Instantiate(ScrMainBox.use.arUoBonuses[6], myTrans.position, Quaternion.identity);
                tRocket.parent = myTrans;
                // Update has no Bomb case, so this coroutine is the bomb's only movement.
                StartCoroutine("RocketCoroutine");
                break;
            case eGroupBoxes.Vortex:
                Speed = 5.5f;
                scrTarget = _scrBox;
                Transform tObj = (Transform)Instantiate(ScrMainBox.use.arUoBonuses[7], myTrans.position, Quaternion.identity);
                tObj.parent = myTrans;
                break;
            case eGroupBoxes.Fireball:
                Transform tFire = (Transform)Instantiate(ScrMainBox.use.arUoBonuses[8], myTrans.position, Quaternion.identity);
                tFire.parent = myTrans;
                DistAttack = 5;
                Speed = 5;
                NextPos = _arRoute[0];
                arRoute = _arRoute;
                break;
            case eGroupBoxes.Lightning:
                Transform tLg = (Transform)Instantiate(ScrMainBox.use.arUoBonuses[9], myTrans.position, Quaternion.identity);
                tLg.parent = myTrans;
                DistAttack = 5;
                Speed = 5;
                NextPos = _arRoute[0];
                arRoute = _arRoute;
                break;
            case eGroupBoxes.RainBow:
                Transform tMult = (Transform)Instantiate(ScrMainBox.use.arUoBonuses[10], myTrans.position, Quaternion.identity);
                tMult.parent = myTrans;
                Speed = 5.5f;
                scrTarget = _scrBox;
                break;
            default:
                break;
        }
        myGroup = _group;
    }
    /// <summary>
    /// Смерть бонуса
    /// </summary>
    public void DeleteMe(float timeDestr) {
        // The bNeedDie guard makes later calls do nothing, even when several paths ask for removal
        // in the same frame.
        if (!bNeedDie) {
            bNeedDie = true;
            switch (myGroup) {
                case eGroupBoxes.RainBow:
                    Destroy(gameObject);
                    break;
                case eGroupBoxes.Lightning:
                    StaticMethods.use.Volume(eVolume.HitLightning);
                    Destroy(gameObject);
                    break;
                case eGroupBoxes.Snow:
                case eGroupBoxes.Vortex:
                case eGroupBoxes.Fireball:
                    Destroy(gameObject);
                    break;
                // The bomb hits its target only here, when it is removed, and object destruction
                // may be deferred by timeDestr. Every call shown passes 0.
                case eGroupBoxes.Bomb:
                    StaticMethods.use.Volume(eVolume.RocketBabah);
                    if (scrTarget != null) {
                        scrTarget.OnHit();
                        scrTarget = null;
                    }
                    Destroy(gameObject, timeDestr);
                    break;
                default:
                    Debug.LogWarning("Не определенный тип: " + myGroup);
                    Destroy(gameObject);
                    break;
            }
        }
    }

    void Update() {
        switch (myGroup) {
            case eGroupBoxes.Lightning:
            case eGroupBoxes.Fireball:
                RunUpRocket();
                break;
            case eGroupBoxes.Snow:
                RunBore();
                break;
            case eGroupBoxes.Vortex:
            case eGroupBoxes.RainBow:
                RunWortexAndMultiColor();
                break;
        }
    }

    /// <summary>
    /// Просчет полета ракет и молнии
    /// </summary>
    private void RunUpRocket() {
        // A zero NextPos counts as no destination. Lerp moves the fraction deltaTime*Speed of the
        // remaining gap, and Speed grows by 7% at most once per frame, no more often than every
        // 0.02 s. For example, 5 becomes about 9.84 after ten increases. Lerp clamps t to 1, so
        // once the product reaches 1 the projectile lands on NextPos.
        if (NextPos != Vector3.zero) {
            myTrans.position = Vector3.Lerp(myTrans.position, NextPos, Time.deltaTime * Speed);
            if (TimeNextAddSpeed < Time.time) {
                TimeNextAddSpeed = Time.time + 0.02f;
                Speed *= 1.07f;
            }
            // Within 1 unit it damages every box around its own position, then removes itself.
            if (Vector3.Distance(myTrans.position, NextPos) < 1) {
                if (!ClsBox.ChangeLevel) {
                    AttackBore_UpRocket_Rashodnik();
                }
                DeleteMe(0);
            }
        }
    }
    /// <summary>
    /// Просчет полета Вортекса и Мультиколор
    /// </summary>
    private void RunWortexAndMultiColor() {
        // Homes on the live target position, with the same easing and speed growth as RunUpRocket.
        // If the target box is gone, the projectile deletes itself without a hit.
        if (scrTarget != null) {
            myTrans.position = Vector3.Lerp(myTrans.position, scrTarget.myTrans.position, Time.deltaTime * Speed);
            if (TimeNextAddSpeed < Time.time) {
                TimeNextAddSpeed = Time.time + 0.02f;
                Speed *= 1.07f;
            }
            if (Vector3.Distance(myTrans.position, scrTarget.myTrans.position) < 2) {
                if (!ClsBox.ChangeLevel) {
                    scrTarget.OnHit();
                }
                DeleteMe(0);
            }
        } else {
            DeleteMe(0);
        }
    }
    /// <summary>
    /// Просчет полета метлы
    /// </summary>
    private void RunBore() {
        // Unlike the rockets, it turns toward each waypoint and moves at a constant Speed along
        // its forward axis. The zero check keeps LookRotation from getting a zero vector.
        if (NextPos != Vector3.zero) {
            Vector3 v3 = NextPos - myTrans.position;
            if (v3 != Vector3.zero) {
                myTrans.rotation = Quaternion.LookRotation(v3);
            }
            myTrans.position += myTrans.forward * Speed * Time.deltaTime;
            // Each waypoint reached within 2 units triggers an area attack. A 3-point route, for
            // example, attacks at points 0, 1 and 2 and is deleted after the last one.
            if (Vector3.Distance(myTrans.position, NextPos) < 2) {
                if (!ClsBox.ChangeLevel) {
                    AttackBore_UpRocket_Rashodnik();
                }
                if (Index + 1 < arRoute.Length) {
                    Index++;
                    NextPos = arRoute[Index];
                }
                else {
                    DeleteMe(0);
                }
            }
        }
    }
    /// <summary>
    /// Просчет полета Фаербомба
    /// </summary>
    public IEnumerator RocketCoroutine() {
        // Steps every 0.02 s and moves Speed*ClsBox.SpCoef per step, so flight speed is not tied
        // to the frame rate. It first steers halfway toward UpPos until within 20 units, then
        // steers halfway toward the target. The loop ends when Unity destroys the object, which
        // stops its coroutines.
        while (true) {
            if (scrTarget != null) {
                if (NeedChangePoint && Vector3.Distance(myTrans.position, UpPos) < 20) {
                    NeedChangePoint = false;
                }
                if (NeedChangePoint) {
                    NextPoint = (myTrans.position + UpPos) * 0.5f;
                }
                else {
                    // The Slerp fraction grows by 3% per step: 0.2 passes 1 after about 55 steps
                    // (about 1.1 s), and from then the clamped Slerp makes the bomb face NextPoint
                    // outright.
                    RotationSpeed += RotationSpeed * 0.03f;
                    NextPoint = (myTrans.position + scrTarget.transform.position) * 0.5f;
                }
                myTrans.rotation = Quaternion.Slerp(myTrans.rotation, Quaternion.LookRotation(NextPoint - myTrans.position), RotationSpeed);
                myTrans.position += myTrans.forward * Speed * ClsBox.SpCoef;
                // Within 5 units, DeleteMe plays the explosion and calls the target's OnHit.
                if (Vector3.Distance(myTrans.position, scrTarget.transform.position) < 5) {
                    DeleteMe(0);
                }
            }
            else {
                DeleteMe(0);
            }
            // отела чтобы не лагало
            // чем меньше отела тем лучше (весомее) аннимация 
            yield return new WaitForSeconds(0.02f);
        }
    }
    /// <summary>
    /// Просчет атаки метлы ракет и молний 
    /// </summary>
    private void AttackBore_UpRocket_Rashodnik() {
        // Scans every board slot and hits each existing box within DistAttack of the projectile's
        // current position. Empty slots are skipped.
        for (int i = 0; i < ClsBox.arClsBoxes.Length; i++) {
            ClsBox cl = ClsBox.arClsBoxes[i];
            if (cl.scrBox != null) {
                if (Vector3.Distance(cl.scrBox.myTrans.position, myTrans.position) < DistAttack) {
                    cl.scrBox.OnHit();
                }
            }
        }
    }
}
