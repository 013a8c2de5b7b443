/*
 * Runs the board of a tile-matching level: it lays out an 8×8 grid of boxes, reads mouse input to
 * select, swap or trigger tiles, and fires bonus effects such as dynamite, ice, lightning, rockets
 * and rainbow. It also drains and refills a water timer and turns combo points into a score popup.
 * StartLevel resets the shared ClsBox counters and queues LoadLevel, which rebuilds the boxes and
 * planes. Update then drives Cast, combination search, scoring and water drain each frame while
 * the game window is active. Most state is static: arPlanes, BoxMulticolor and the ClsBox fields
 * are read by many of the methods below.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScrMainBox : MonoBehaviour
{
    /// <summary>
    /// Prefab that CreateBonus7 instantiates; its Bonus7 component is kept in scrBonus7.
    /// </summary>
    public Object uoBonus7;
    /// <summary>
    /// The one live Bonus7; while it is non-null, CreateBonus7 spawns no new one.
    /// </summary>
    public static Bonus7 scrBonus7;
    public Camera myCamera;
    /// <summary>
    /// Instance set in Awake, so static methods can reach the prefabs, camera and coroutines
    /// through it.
    /// </summary>
    public static ScrMainBox use;
    public Object uoBox;
    public ScrPlane scrPlane;
    public Material[] arMaterials;
    /// <summary>
    /// Holds the box most recently instantiated in AddBoxes.
    /// </summary>
    static GameObject goBox;
    /// <summary>
    /// True only while the first full grid of a level is being built; AddBoxes then uses the fly-in
    /// path and clears it.
    /// </summary>
    public static bool bFirstCreateBoxes = false;
    public ScrBonus scBonus;
    public Transform[] arUoBonuses;
    public Object uoAuraCurs;
    Ray r;
    RaycastHit hit;
    public static bool DeepDiveOn = false;
    /// <summary>
    /// Planes created for the current level; entries become null once hit, so every loop over it
    /// skips nulls.
    /// </summary>
    public static ScrPlane[] arPlanes = new ScrPlane[0];
    float currentTime;
    ScrBox scrTouchBox;
    private float timeClickTile;
    /// <summary>
    /// Time of the last plane hit; a second hit within 0.1 s lowers the next plane's SpeedRun.
    /// </summary>
    float lastPlane;
    /// <summary>
    /// Score does nothing until Time.time passes this value; LoadLevel sets it back to 0.
    /// </summary>
    public static float TimeSuperBonus = 0f;
    /// <summary>
    /// The non-rainbow box from the last rainbow swap; BonusActivated always targets the tile in
    /// this box's slot, whatever the random roll.
    /// </summary>
    static ScrBox BoxMulticolor = null;
    void Awake()
    {
        use = this;
    }
    /// <summary>
    /// Resets the ClsBox score and level counters and refills water to StartWaterCount. Level1 is
    /// set to 0 so that LoadLevel's increment makes it 1, and level 1 gets no water top-up.
    /// LoadLevel runs 0.1 s later through Invoke.
    /// </summary>
    public void StartLevel()
    {
        myCamera.enabled = true;
        ClsBox.ChangeLevel = true;
        ClsBox.CurPoint = 0;
        ClsBox.AllPoint1 = 0;
        ClsBox.CountReactive1 = 0;
        ClsBox.Level1 = 0;
        ClsBox.WaterCount = ClsBox.StartWaterCount;

        BrameroGui.use.bRunValues = false;
        Invoke("LoadLevel", 0.1f);
        DeepDiveOn = true;
        BrameroDebug.StartGame = Time.time;
    }
    /// <summary>
    /// Builds a level. ChangeLevel must be false before AddBoxes and AddWater, since both do
    /// nothing while it is true; it is set to true again only after both have run. iCountBoxesInFly
    /// starts at 64, and each box AddBoxes sends flying lowers it.
    /// </summary>
    void LoadLevel()
    {
        TimeSuperBonus = 0f;
        BrameroGui.use.BtnOff();
        ScrBonus.lstWortex.Clear();
        ScrBonus.lstMultiColor.Clear();
        ClsBox.ChangeLevel = false;
        ClsBox.Level1++;
        bFirstCreateBoxes = true;
        ClsBox.iCountBoxesInFly = 64;
        ClsBox.CreateClsBox(8, 8);
        AddBoxes();
        CreatePlanes();
        ClsBox.RefreshTimer();
        // Water is topped up on every level after the first.
        if (ClsBox.Level1 > 1)
        {
            AddWater(ClsBox.CountWaterFromlayer1 + BrameroSkils.CountAddChangeLayerWater);
        }
        ClsBox.ChangeLevel = true;
        
    }
    /// <summary>
    /// Places one plane above each of CountPlanes distinct random boxes and destroys the planes of
    /// the previous level.
    /// </summary>
    void CreatePlanes()
    {
        // Level1 rounded down to even, halved, plus 4: level 1 gives 4 planes, level 5 gives
        // (5-1)/2+4 = 6.
        int CountPlanes = (int)((ClsBox.Level1 - ClsBox.Level1 % 2) / 2) + 4;
        // 64 is the number of grid cells. Since each plane needs its own box, a larger count could
        // never finish the retry loop below.
        if (CountPlanes > 64) CountPlanes = 64;

        ScrPlane.CountPlanesInFly = CountPlanes;
        for (int i=0;i<arPlanes.Length;i++)
        {
            if (arPlanes[i] == null) continue;

            Destroy(arPlanes[i].gameObject);
        }
        arPlanes = new ScrPlane[CountPlanes];

        for (int i = 0; i < CountPlanes; i++)
        {
            ClsBox clsBox = ClsBox.arClsBoxes[Random.Range(0, ClsBox.arClsBoxes.Length)];

            bool NoPlane = true;
            // If an earlier plane already sits on the chosen box, the slot is redone by
            // decrementing i.
            for (int j = 0; j < i; j++ )
            {
                if (clsBox.scrBox.MyNum == arPlanes[j].myScrBox.MyNum)
                {
                    NoPlane = false;
                    break;
                }
            }
            if (NoPlane)
            {
                Vector3 pos = clsBox.scrBox.myTrans.position;
                pos.x += 0.18f;
                pos.y += 3f;
                pos.z -= 0.3f;
                arPlanes[i] = (ScrPlane)Instantiate(scrPlane, pos, Quaternion.identity);
                // Parents the plane to its box so it moves with it; MyNum copies the box's grid
                // index for DestrPlane and isPlane.
                arPlanes[i].transform.parent = clsBox.scrBox.myTrans;
                arPlanes[i].myScrBox = clsBox.scrBox;
                arPlanes[i].MyNum = clsBox.scrBox.MyNum;
            }
            else i -= 1;
        }
    }
	/// <summary>
	/// Runs only while a dive is on and the GUI is in Game status. Input comes first, then matches
	/// are searched, then combo points are scored, then water drains.
	/// </summary>
	void Update () 
    {
        if (DeepDiveOn)
        {
            if (BrameroGui.use.Status == eStatusWindow.Game)
            {
                Cast();
                ClsBox.SearchCombination();
                Score();
                MinusWater();
            }
        }
	}
    /// <summary>
    /// Counters of how often each combo tier in Score was applied; -1 is the starting value.
    /// </summary>
    int DebCount16 = -1;
    int DebCount14 = -1;
    int DebCount12 = -1;
    static float TimeNextSteepMinusWater;
    /// <summary>
    /// Arms the low-water sound. It is cleared when the sound plays and re-armed once water rises
    /// above 20% again, so each drop below the mark plays the sound once.
    /// </summary>
    bool NeedSignal = true;
    /// <summary>
    /// Ticks at most every 0.05 s and removes 0.075 water per tick, about 1.5 per second. It pauses
    /// while ChangeLevel is set and stops once water is no longer positive.
    /// </summary>
    void MinusWater()
    {
        currentTime = Time.time;
        if (currentTime > TimeNextSteepMinusWater && ClsBox.WaterCount > 0 && !ClsBox.ChangeLevel)
        {
            TimeNextSteepMinusWater = currentTime + 0.05f;

            if (!NeedSignal && ClsBox.WaterCount > ClsBox.StartWaterCount * 0.2f) NeedSignal = true; 

            ClsBox.WaterCount -= 0.075f;
            if (NeedSignal && ClsBox.WaterCount < ClsBox.StartWaterCount * 0.2f)
            {
                NeedSignal = false;
                StaticMethods.use.Volume(eVolume.Time02);
                
            }
            BrameroGui.use.SetWaterSlider(currentTime);
            // Water below zero ends the run: the pending combo points are dropped and the finish
            // window opens.
            if (ClsBox.WaterCount < 0)
            {
                StaticMethods.use.Volume(eVolume.EndTime);
                ClsBox.CurPoint = 0;
                BrameroGui.use.Activated(eStatusWindow.FinishWindow);
            }
        }
    }
    /// <summary>
    /// Turns the points collected in ClsBox.CurPoint into a combo result. Totals above 100, 50 and
    /// 30 are multiplied by QoofKombo3, 2 and 1, checked from the highest tier down. For example,
    /// 60 points with QoofKombo2 = 1.5 becomes Round(90) = 90. Totals of 30 or less pass unchanged.
    /// The result is shown and CurPoint is cleared.
    /// </summary>
    void Score()
    {
        if (!ClsBox.FirstAddPointOnlayer && TimeSuperBonus < Time.time)
        {
            if (ClsBox.CurPoint != 0 && !ClsBox.ChangeLevel)
            {
                if (ClsBox.CurPoint > 100)
                {
                    ClsBox.CurPoint = (int) System.Math.Round((double) (ClsBox.CurPoint * DDBalanceParameters.use.QoofKombo3));
                    DebCount16    ++;
                }
                else
                {
                    if (ClsBox.CurPoint > 50)
                    {
                        ClsBox.CurPoint = (int)System.Math.Round((double)(ClsBox.CurPoint * DDBalanceParameters.use.QoofKombo2));
                        DebCount14++;
                    }
                    else
                    {
                        if (ClsBox.CurPoint > 30)
                        {
                            ClsBox.CurPoint = (int)System.Math.Round((double)(ClsBox.CurPoint * DDBalanceParameters.use.QoofKombo1));
                            DebCount12++;
                        }
                    }
                }
                BrameroGui.use.SetKomboWindow(false, ClsBox.CurPoint);
                ClsBox.CurPoint = 0;
            }
        }
    }
    /// <summary>
    /// Handles a click or drag on a box. A ray from the mouse hits layer 23 only (mask 1 &lt;&lt;
    /// 23) within 500 units. Plain tiles (group below 10), Vortex and RainBow are selected or
    /// swapped. Any other group is a bonus and is fired on touch.
    /// </summary>
    void Cast()
    {
        r = myCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(r, out hit, 500.0f, 1 << 23))
        {
            if (IMayCast())
            {
                if (hit.collider != null)
                {
                    if ((scrTouchBox = hit.collider.GetComponent<ScrBox>()) != null)
                    {
                        // Limits the click sound to once per real-time second, so a drag over many
                        // tiles does not repeat it every frame.
                        if (Time.realtimeSinceStartup > timeClickTile)
                        {
                            timeClickTile = Time.realtimeSinceStartup + 1f;
                            StaticMethods.use.Volume(eVolume.ClickTile);
                        }
                        if (!scrTouchBox.RunCombinations)
                        {
                            int temp = (int)scrTouchBox.MyGroup;
                            // A selected box that is about to die is dropped so it cannot take
                            // part in a swap.
                            if (ClsBox.ScrCurBox1 != null && ClsBox.ScrCurBox1.NeedDie) ClsBox.ScrCurBox1 = null;
                            if (temp < 10 || scrTouchBox.MyGroup == eGroupBoxes.Vortex || scrTouchBox.MyGroup == eGroupBoxes.RainBow)
                            {
                                // A touch becomes the new selection unless it lies next to the
                                // current one. 1.3 × SizeBox takes in side neighbours at 1 ×
                                // SizeBox and leaves out diagonals at about 1.41 × SizeBox.
                                if (ClsBox.ScrCurBox1 == null ||
                                        Vector3.Distance(ClsBox.arClsBoxes[ClsBox.ScrCurBox1.MyNum].myPos, ClsBox.arClsBoxes[scrTouchBox.MyNum].myPos) > ClsBox.SizeBox * 1.3f)
                                {
                                    ClsBox.ScrCurBox1 = scrTouchBox;
                                }
                                else
                                {
                                    // Touching the selected box again, or either box being about
                                    // to die, leaves the selection as it is; otherwise the
                                    // selection is cleared after the swap.
                                    if (!(ClsBox.ScrCurBox1 == scrTouchBox || scrTouchBox.NeedDie || ClsBox.ScrCurBox1.NeedDie))
                                    {
                                        if ((ClsBox.ScrCurBox1.MyGroup != eGroupBoxes.RainBow) && (scrTouchBox.MyGroup != eGroupBoxes.RainBow))
                                            ClsBox.ReVerseBoxes(ClsBox.ScrCurBox1, scrTouchBox, false);
                                        else
                                        {
                                            // A rainbow paired with another tile does not swap.
                                            // Instead the rainbow's entry in lstMultiColor is
                                            // given the partner's group as its target and is
                                            // activated.
                                            ScrBox ScrExplodeMultiColor = null;
                                            if (scrTouchBox.MyGroup == eGroupBoxes.RainBow)
                                            {
                                                ScrExplodeMultiColor = scrTouchBox;
                                                BoxMulticolor = ClsBox.ScrCurBox1;
                                            }
                                            else
                                            {
                                                ScrExplodeMultiColor = ClsBox.ScrCurBox1;
                                                BoxMulticolor = scrTouchBox;
                                            }
                                            for (int i = 0; i < ScrBonus.lstMultiColor.Count; i++)
                                            {
                                                // Null entries are removed in place; i-- keeps the
                                                // loop from skipping the element that moves into
                                                // this index.
                                                if (ScrBonus.lstMultiColor[i] == null)
                                                {
                                                    ScrBonus.lstMultiColor.Remove(ScrBonus.lstMultiColor[i]);
                                                    i--;
                                                    continue;
                                                }
                                                if (ScrBonus.lstMultiColor[i].MyNum == ScrExplodeMultiColor.MyNum)
                                                {
                                                    ScrBonus.lstMultiColor[i].targetGroup = BoxMulticolor.MyGroup;
                                                    BonusActivated(ScrBonus.lstMultiColor[i]);
                                                }
                                            }

                                        }
                                        ClsBox.ScrCurBox1 = null;
                                    }
                                }
                            }
                            else if (!ClsBox.ChangeLevel)
                            {
                                BonusActivated(scrTouchBox);
                                scrTouchBox.OnHit();
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// With no box selected only the press frame counts. Once one is selected, a held button also
    /// counts, which lets the player drag onto a neighbour to swap.
    /// </summary>
    static bool IMayCast()
    {
        if (ClsBox.ScrCurBox1 != null) return Input.GetKey(KeyCode.Mouse0);
        else                           return Input.GetMouseButtonDown(0);
    }
    /// <summary>
    /// Fills every cell marked bNeedNewBox. Each of the 8 columns is walked from index i+56 down to
    /// i in steps of 8. On the first build boxes start 900 units below the board, each one further
    /// along z, and fly to their cells. Later refills are placed past the box in cell j+8 and
    /// dropped with GoDown.
    /// </summary>
    public static void AddBoxes()
    {
        if (!ClsBox.ChangeLevel)
        {
            for (int i = 0;i < 8; i++)
            {
                float z = 34.5f;
                for (int j = i + 56; j > -1; j -= 8)
                {
                    if (ClsBox.arClsBoxes[j].bNeedNewBox)
                    {
                        ClsBox.arClsBoxes[j].bNeedNewBox = false;
                        ClsBox C = ClsBox.arClsBoxes[j];
                        if (bFirstCreateBoxes) 
                        {
                            Vector3 pos = new Vector3(-1022.5f + i * ClsBox.SizeBox, 0, z);
                            pos.y = pos.y - 900f;
                            goBox = (GameObject)Instantiate(use.uoBox, pos, Quaternion.identity);
                            z = z + ClsBox.SizeBox;
                        }
                        else
                        {
                            goBox = (GameObject)Instantiate(use.uoBox, new Vector3(-1022.5f + i * ClsBox.SizeBox, 0, ClsBox.arClsBoxes[j + 8].scrBox.myTrans.position.z + ClsBox.SizeBox * 2), Quaternion.identity);
                        }
                        C.scrBox = goBox.GetComponent<ScrBox>();
                        C.scrBox.MyGroup = ClsBox.GetNextGroupBox(j, bFirstCreateBoxes);
                        // Groups below 10 are plain tiles with a material per group. Higher groups
                        // are bonuses, given a look that depends on their kind.
                        if ((int)C.scrBox.MyGroup < 10) C.scrBox.SetMaterial((int)C.scrBox.MyGroup);
                        else
                        {
                            eGroupBoxes MyGroup = eGroupBoxes.BoxZero;
                            switch (C.scrBox.MyGroup)
                            {
                                case eGroupBoxes.Bomb:
                                    MyGroup = eGroupBoxes.BoxActive0;
                                    break;
                                case eGroupBoxes.Snow:
                                    MyGroup = eGroupBoxes.BoxActive4;
                                    break;
                                case eGroupBoxes.Vortex:
                                    MyGroup = eGroupBoxes.BoxActive1;
                                    break;
                            }
                            bool ActivePower = false;
                            // Random.Range(0, 4) with ints yields 0 to 3, so only 3 passes: one
                            // bonus in four is created powered.
                            if (Random.Range(0, 4) > 2) 
                            {
                                ActivePower = true;
                            }
                            C.scrBox.CrBonus(ActivePower, MyGroup);
                        }
                        C.scrBox.MyNum = j;
                        if (bFirstCreateBoxes)
                        {
                            // The fly-in lasts a random 2 to 4 units passed to ChangePlaceBoxes,
                            // which staggers the arrival of the first grid.
                            C.scrBox.ChangePlaceBoxes(C.myPos, true, Random.Range(2f, 4f), false);
                            ClsBox.iCountBoxesInFly--;
                        }
                        else
                            C.scrBox.GoDown(C.myPos);
                    }
                }
            }

            // Only the first grid of a level flies in; later refills use GoDown.
            if (bFirstCreateBoxes) bFirstCreateBoxes = false;
        }
    }
    void SeeLevelWindow()
    {
        BrameroGui.use.LevelWindowOn();
    }
    /// <summary>
    /// Clears the board between levels. LoadLevel is queued for 1 s later, every Bonus-tagged
    /// object is deleted, and each remaining box flies 250 units up over 0.8 to 1.2 units passed to
    /// ChangePlaceBoxes.
    /// </summary>
    public void ClearTableAndRunBoxes()
    {
        ClsBox.ScrCurBox1 = null;
        Invoke("LoadLevel", 1f);
        GameObject[] arBonuses = GameObject.FindGameObjectsWithTag("Bonus");
        for (int i=0;i<arBonuses.Length;i++)
        {
            if (arBonuses[i] == null) continue;
            arBonuses[i].GetComponent<ScrBonus>().DeleteMe(0f);
        }
        for (int j = 0; j < ClsBox.arClsBoxes.Length; j++)
        {
            ClsBox clsBox = ClsBox.arClsBoxes[j];
            if (clsBox.scrBox != null)
            {
                Vector3 pos = clsBox.scrBox.myTrans.position;
                pos.y = pos.y + 250f;
                clsBox.scrBox.ChangePlaceBoxes(pos, true, Random.Range(0.8f, 1.2f), true);
                ClsBox.iCountBoxesInFly--;
            }
        }

    }
    /// <summary>
    /// Lets static code destroy an object through this MonoBehaviour's Destroy.
    /// </summary>
    static internal void Destr(GameObject _gameObject)
    {
        Destroy(_gameObject);
    }
    /// <summary>
    /// Hits and clears every plane sitting on grid cell _MyNum.
    /// </summary>
    internal void DestrPlane(int _MyNum)
    {
        int CountPlans = arPlanes.Length;
        for (int i =0; i<CountPlans;i++)
        {
            if (arPlanes[i] == null) continue;
            if (arPlanes[i].MyNum == _MyNum)
            {
                if (lastPlane + 0.1f > Time.time)
                {
                    arPlanes[i].SpeedRun--;
                }
                arPlanes[i].OnHit();
                arPlanes[i] = null;
                lastPlane = Time.time;
                
                
            }
        }
    }
    /// <summary>
    /// Hits and clears every plane whose x-z position is less than 1 unit from pos; height is
    /// ignored.
    /// </summary>
    internal void DestrPlane(Vector3 pos)
    {
        int CountPlans = arPlanes.Length;
        Vector2 pos1 = new Vector2(pos.x, pos.z);
        for (int i = 0; i < CountPlans; i++)
        {
            if (arPlanes[i] == null) continue;
            Vector3 pos2 = arPlanes[i].myTrans.position;
            Vector2 pos3 = new Vector2(pos2.x, pos2.z);
            // Squared length compared with 1, so the radius is 1 unit without a square root.
            if ((pos3 - pos1).sqrMagnitude < 1f)
            {
                if (lastPlane + 0.1f > Time.time)
                {
                    arPlanes[i].SpeedRun--;
                }
                arPlanes[i].OnHit();
                arPlanes[i] = null;
                lastPlane = Time.time;


            }
        }
    }
    /// <summary>
    /// True if a live plane is on grid cell _MyNum.
    /// </summary>
    internal bool isPlane(int _MyNum)
    {
        int CountPlans = arPlanes.Length;
        for (int i = 0; i < CountPlans; i++)
        {
            if (arPlanes[i] == null) continue;
            if (arPlanes[i].MyNum == _MyNum)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns up to 8 neighbours of cell CurNum, with CurNum % 8 read as the column. Slots 0 to 2
    /// are the left column, 3 to 5 the right, and 6 and 7 the cells 8 below and 8 above. Slots
    /// whose neighbour would lie off the grid stay null.
    /// </summary>
    static ScrBox[] GetBoxesIntoDinamyte(int CurNum)
    {
        ScrBox[] arBoxesIntoDinamyte = new ScrBox[8];
        // Skipped in column 0 so that CurNum - 1 does not wrap to the previous row; the right-side
        // block below skips column 7 the same way.
        if (CurNum % 8 != 0)
        {
            arBoxesIntoDinamyte[0] = ClsBox.arClsBoxes[CurNum - 1].scrBox;
            if (CurNum - 8 - 1 > -1) arBoxesIntoDinamyte[1] = ClsBox.arClsBoxes[CurNum - 8 - 1].scrBox;
            if (CurNum + 8 - 1 < 64) arBoxesIntoDinamyte[2] = ClsBox.arClsBoxes[CurNum + 8 - 1].scrBox;
        }

        if ((CurNum + 1) % 8 != 0)
        {
            arBoxesIntoDinamyte[3] = ClsBox.arClsBoxes[CurNum + 1].scrBox;
            if (CurNum - 8 + 1 > -1) arBoxesIntoDinamyte[4] = ClsBox.arClsBoxes[CurNum - 8 + 1].scrBox;
            if (CurNum + 8 + 1 < 64) arBoxesIntoDinamyte[5] = ClsBox.arClsBoxes[CurNum + 8 + 1].scrBox;
        }
        if (CurNum - 8 > -1) arBoxesIntoDinamyte[6] = ClsBox.arClsBoxes[CurNum - 8].scrBox;
        if (CurNum + 8 < 64) arBoxesIntoDinamyte[7] = ClsBox.arClsBoxes[CurNum + 8].scrBox;

        return arBoxesIntoDinamyte;
    }
    /// <summary>
    /// Fires the effect for a bonus box. Each activation refreshes the timer, and every kind except
    /// the water bonus also adds CountWaterBonusActivated water. Vortex has no effect here. Unknown
    /// groups log an error.
    /// </summary>
    internal static void BonusActivated(ScrBox _scrBonus)
    {
        if (!ClsBox.ChangeLevel)
        {
            ClsBox.RefreshTimer();
            if (_scrBonus.MyGroup != eGroupBoxes.BoxBonus26_Water)
            {
                AddWater(BrameroSkils.CountWaterBonusActivated);
            }

            switch (_scrBonus.MyGroup)
            {
                case eGroupBoxes.Bomb:
                    StaticMethods.use.Volume(eVolume.BonusDynamite);
                    SearchTargetAndDynamyte(_scrBonus);
                    break;
                case eGroupBoxes.Snow:
                    StaticMethods.use.Volume(eVolume.BonusIceBore);
                    SearchTargetAndCreatIce(_scrBonus);
                    break;
                case eGroupBoxes.Lightning:
                    SearchTargetAndCreateUpLighting(_scrBonus.PowerOn, false);
                    SoundManager.PlayOneShot("GUISoundsMine", "HitLightning");
                    break;
                case eGroupBoxes.BoxBonus26_Water:
                    StaticMethods.use.Volume(eVolume.BonusWater);
                    int AddWaterCount = DDBalanceParameters.use.TimeWaterBonus1;
                    if (_scrBonus.PowerOn) AddWaterCount = DDBalanceParameters.use.TimeWaterBonus2;
                    // A powered water bonus uses TimeWaterBonus2 instead of TimeWaterBonus1; the
                    // skill bonus is added either way.
                    AddWater(AddWaterCount + BrameroSkils.CountWaterBonusActivated);
                    break;
                case eGroupBoxes.Vortex:
                    break;
                case eGroupBoxes.RainBow:
                    StaticMethods.use.Volume(eVolume.BonusMultiColor);
                    for(int i=0; i<ScrBonus.lstMultiColor.Count;i++)
                    {                       
                        if(ScrBonus.lstMultiColor[i] == null)
                        {
                            ScrBonus.lstMultiColor.Remove(ScrBonus.lstMultiColor[i]);
                            i--;
                            continue;
                        }
                        else if (ScrBonus.lstMultiColor[i] == _scrBonus)
                        {
                            // Random.Range(1, 100) with ints returns 1 to 99, so a chance of 100
                            // always spawns and a chance of 65 spawns 64 times in 99. The tile
                            // under BoxMulticolor is spawned for regardless.
                            int ChansToSpear = 100;
                            if (!ScrBonus.lstMultiColor[i].PowerOn) ChansToSpear = 65;
                            Vector3 pos = ScrBonus.lstMultiColor[i].myTrans.position;
                            pos.y += 0.6f;
                            for (int j = 0; j < ClsBox.arClsBoxes.Length; j++)
                            {
                                ClsBox clsBox = ClsBox.arClsBoxes[j];
                                if (clsBox.scrBox != null)
                                {
                                    if (clsBox.scrBox.MyGroup == ScrBonus.lstMultiColor[i].targetGroup)
                                    {
                                        if (Random.Range(1, 100) < ChansToSpear || (BoxMulticolor != null && BoxMulticolor.MyNum == clsBox.scrBox.MyNum))
                                            ((ScrBonus)Instantiate(use.scBonus, pos, Quaternion.identity)).Init(eGroupBoxes.RainBow, false, null, clsBox.scrBox);
                                    }
                                }
                            }
                            // The rainbow itself is hit after its effects have been spawned at
                            // each matching tile.
                            ScrBonus.lstMultiColor[i].OnHit();
                        }
                    }
                    break;
                default: Debug.LogError("Uncoknown NumBonus !" + _scrBonus.MyGroup + "!"); break;
            }
        }
    }
    /// <summary>
    /// Hits the up to 8 neighbours of the bomb's cell; a powered bomb also launches 3 rockets from
    /// the bomb's cell.
    /// </summary>
    static void SearchTargetAndDynamyte(ScrBox _scrBonus)
    {
        ScrBox[] Boxes = GetBoxesIntoDinamyte(_scrBonus.MyNum);
        for (int i = 0; i < Boxes.Length; i++)
        {
            if (Boxes[i] != null)
            {
                Boxes[i].OnHit();
            }
        }
        if (_scrBonus.PowerOn)
        {
            SearchTargetAndCreateDynRocket(3, ClsBox.arClsBoxes[_scrBonus.MyNum].myPos);
        }
    }
    /// <summary>
    /// Sends 1 bolt, or 3 when powered, from 120 units ahead in z of the camera at boxes that carry
    /// a live plane. A repeated target is redrawn while there are at least as many planes as bolts;
    /// otherwise it is swapped for GetGoodBoxTarget. With no planes, nothing is spawned.
    /// </summary>
    static void SearchTargetAndCreateUpLighting(bool _PowerOn, bool _isRashodnik)
    {
        int CountSearch = 1;
        if (_PowerOn) CountSearch = 3;
        Vector3 pos = use.myCamera.transform.position;
        List<ClsBox> lstTargetBoxes = new List<ClsBox>();
        for (int i=0;i<arPlanes.Length;i++)
        {
            if (arPlanes[i] == null) continue;

            lstTargetBoxes.Add(ClsBox.arClsBoxes[arPlanes[i].MyNum]);
        }
        
        Vector3[] targPos = new Vector3[CountSearch];
        int CountPlanes = lstTargetBoxes.Count;
        if (CountPlanes > 0)
        {
            for (int i = 0; i < CountSearch; i++)
            {
                targPos[i] = lstTargetBoxes[Random.Range(0, CountPlanes)].myPos;
                for (int j = 0; j < i; j++)
                {
                    if (targPos[i] == targPos[j])
                    {
                        if (CountPlanes >= CountSearch)
                        {
                            i--;
                            break;
                        }
                        targPos[i] = GetGoodBoxTarget().myTrans.position;
                    }
                }
            }
            pos.z += 120f;
            for (int i = 0; i < targPos.Length; i++)
            {
                // The GUI-triggered version spawns Lightning; the bonus version spawns Fireball.
                if (_isRashodnik)
                {
                    ((ScrBonus)Instantiate(use.scBonus, pos, Quaternion.identity)).Init(eGroupBoxes.Lightning, false, new Vector3[] { targPos[i] }, null);
                }
                else ((ScrBonus)Instantiate(use.scBonus, pos, Quaternion.identity)).Init(eGroupBoxes.Fireball, false, new Vector3[] { targPos[i] }, null);
            }
        }
    }
    /// <summary>
    /// Draws random cells until it finds a box that exists, has group 5 or below, and is not
    /// combining, a bonus or in its first drop. It gives up after 500 redraws, so the result can
    /// still miss these conditions or be null.
    /// </summary>
    public static ScrBox GetGoodBoxTarget()
    {
        ScrBox Box = null;
        Box = ClsBox.arClsBoxes[Random.Range(0, ClsBox.arClsBoxes.Length)].scrBox;
        for (int CI = 0; (Box == null || (int)Box.MyGroup > 5 || Box.RunCombinations || Box.isBonus || Box.FirstDown) && CI < 500; CI++)
        {
            Box = ClsBox.arClsBoxes[Random.Range(0, ClsBox.arClsBoxes.Length)].scrBox;
        }
        return Box;
    }
    /// <summary>
    /// Adds water only during play, outside level changes and the finish window, and never for
    /// zero. The amount is also shown as a score popup.
    /// </summary>
    static void AddWater(int CountWater)
    {
        if (!ClsBox.ChangeLevel && BrameroGui.use.Status != eStatusWindow.FinishWindow && CountWater != 0)
        {
            use.StartAddWater(CountWater);
            BrameroGui.use.SeeWaterScore(CountWater);
        }
    }
    /// <summary>
    /// Adds to the pending amount and starts another CurAddWater. Coroutines already running drain
    /// the same counter.
    /// </summary>
    private void StartAddWater(int CountWater)
    {
        if (!gameObject.active) return;
        NeedAddWater += CountWater;
        StartCoroutine("CurAddWater");
    }
    int NeedAddWater = 0;
    /// <summary>
    /// Moves pending water into WaterCount one unit every 0.03 s. When StartWaterCount is passed,
    /// water is clamped and the loop stops, leaving the rest of NeedAddWater in place.
    /// </summary>
    public IEnumerator CurAddWater()
    {
        while (NeedAddWater > 0)
        {
            NeedAddWater--;
            ClsBox.WaterCount++;
            if (ClsBox.WaterCount > ClsBox.StartWaterCount)
            {
                ClsBox.WaterCount = ClsBox.StartWaterCount;
                break;
            }
            else BrameroGui.use.SetWaterSlider(Time.time);
            yield return new WaitForSeconds(0.03f);
        }
        yield break;
        
    }
    /// <summary>
    /// Picks CountRocket distinct good targets and launches a powered bomb rocket at each from
    /// StartPos. A duplicate grid index redoes that slot.
    /// </summary>
    static void SearchTargetAndCreateDynRocket(int CountRocket, Vector3 StartPos)
    {
        StaticMethods.use.Volume(eVolume.BonusRocketDynamite);
        ScrBox[] arBoxesTarget = new ScrBox[CountRocket];
        for (int i = 0; i < arBoxesTarget.Length; i++)
        {
            arBoxesTarget[i] = GetGoodBoxTarget();
            for (int j = 0; arBoxesTarget[i] == null && j < 500; j++)
            {
                arBoxesTarget[i] = ClsBox.arClsBoxes[Random.Range(0, ClsBox.arClsBoxes.Length)].scrBox;
            }
            for (int j = 0; j < i; j++)
            {
                if (arBoxesTarget[i].MyNum == arBoxesTarget[j].MyNum)
                {
                    i--;
                    break;
                }
            }
        }
        for (int i = 0; i < arBoxesTarget.Length; i++)
        {
            if (arBoxesTarget[i] == null) continue;
            ((ScrBonus)Instantiate(use.scBonus, StartPos, Quaternion.identity)).Init(eGroupBoxes.Bomb, true, null, arBoxesTarget[i]);
        }
    }
    /// <summary>
    /// Launches ice along the bonus's row. The first shot covers the cells to its left, nearest
    /// first, and the second covers its own cell and the cells to its right. For MyNum 19 (column
    /// 3) these are 18, 17, 16 and 19 to 23. Empty cells leave a zero vector in the target list.
    /// Column 0 gets no left shot.
    /// </summary>
    static void SearchTargetAndCreatIce(ScrBox _Bonus)
    {
        int MyNum = _Bonus.MyNum;
        Vector3[] targcet1 = new Vector3[MyNum % 8];
        for (int i = 0; i < targcet1.Length; i++)
        {
            if (ClsBox.arClsBoxes[MyNum - (i + 1)].scrBox == null) continue;
            Vector3 pos = ClsBox.arClsBoxes[MyNum - (i + 1)].myPos;
            pos.y += 0.6f;
            targcet1[i] = pos;
        }
        Vector3[] targcet2 = new Vector3[8 - MyNum % 8];
        for (int i = 0; i < targcet2.Length; i++)
        {
            if (ClsBox.arClsBoxes[MyNum + i].scrBox == null) continue;
            Vector3 pos = ClsBox.arClsBoxes[MyNum + i].myPos;
            pos.y += 0.6f;
            targcet2[i] = pos;
        }
        Vector3 startPos = _Bonus.myTrans.position;
        if (targcet1.Length > 0) ((ScrBonus)Instantiate(use.scBonus, startPos, Quaternion.identity)).Init(eGroupBoxes.Snow, _Bonus.PowerOn, targcet1, null);
        if (targcet2.Length > 0) ((ScrBonus)Instantiate(use.scBonus, startPos, Quaternion.identity)).Init(eGroupBoxes.Snow, _Bonus.PowerOn, targcet2, null);
        
    }
    static float TineLastLighting;
    /// <summary>
    /// Fires the GUI lightning if its cooldown has passed and returns whether it fired. The
    /// cooldown is IntervalUplighting scaled by 1 - ReloadPlayerAttack: 10 s with 0.2 gives 8 s.
    /// The same time greys out the button.
    /// </summary>
    public static bool CreateGuiLighting()
    {
        if (TineLastLighting < Time.time)
        {
            float tempTime = DDBalanceParameters.use.IntervalUplighting * (1f - BrameroSkils.ReloadPlayerAttack);
            TineLastLighting = Time.time + tempTime;
            ClsBox.RefreshTimer();

            BrameroGui.use.TurIsGrayPU(tempTime);

            SearchTargetAndCreateUpLighting(false, true);
            return true;
        }
        return false;
    }
	/// <summary>
	/// Destroys every bonus, box and plane on the board. Each array is null-checked first, so this
	/// works before any level has been built.
	/// </summary>
	internal void DeleteAll()
	{
        StaticMethods.clearTiles = true;
		GameObject[] arBonus = GameObject.FindGameObjectsWithTag("Bonus");
		int count = ((arBonus!=null) ? arBonus.Length : 0);
		for (int i=0; i<count; i++)
		{
			if (arBonus[i] != null) Destroy(arBonus[i]);
		}
		count = ((ClsBox.arClsBoxes!=null) ? ClsBox.arClsBoxes.Length : 0);
		for (int i=0; i<count; i++)
		{
			ClsBox clsBox = ClsBox.arClsBoxes[i];
			if (clsBox.scrBox != null) Destroy(clsBox.scrBox.gameObject);
		}
		count = ((arPlanes!=null) ? arPlanes.Length : 0);
		for (int i=0; i<count; i++)
		{
			if (arPlanes[i] != null) Destroy(arPlanes[i].gameObject);
		}
	}
	/// <summary>
	/// Keeps a single Bonus7 alive; the start sound plays even when one already exists.
	/// </summary>
	internal void CreateBonus7()
	{
		if(scrBonus7 == null)
		{
			StaticMethods.use.Volume(eVolume.BonusBird);
			GameObject go = (GameObject) Instantiate(uoBonus7);
			scrBonus7 = go.GetComponent<Bonus7>();
		}
		
		SoundManager.PlayOneShot("GUISoundsMine", "StartBird"); 
	}
	
    /// <summary>
    /// Adds _CountPoint to the level total. A score popup is spawned 2 units left and 6 up from
    /// _pos, rotated 90° about x, with SeeTime set 0.3 s ahead.
    /// </summary>
    internal void AddBonusPoint(int _CountPoint, Vector3 _pos)
    {
        _pos.x -= 2; _pos.y += 6;
        ClsBox.AllPoint1 += _CountPoint;
        BrameroScores scores = ((GameObject)Instantiate(BrameroGui.use.uoBonusScore, _pos, Quaternion.Euler(90, 0, 0))).GetComponent<BrameroScores>();
        scores.SetNumbers(_CountPoint, false, eGroup.BonusPoint);
        scores.SeeTime = Time.time + 0.3f;
    }
}
