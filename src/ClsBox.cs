/*
 * Holds the 8x8 grid of a match-three board as a static array of cells, each with a world position
 * and the ScrBox now in it, and runs the board rules over that array. CreateClsBox builds the
 * cells row by row, so index = row*8 + column and index±8 moves one row; GetNextGroupBox picks
 * groups for new boxes while avoiding ready-made lines. A player swap goes through ReVerseBoxes,
 * which swaps array entries with ChangeValues and keeps the swap only if GetGorizontLines or
 * GetVerticalLines then find a line holding either box. SearchCombination, throttled to once per
 * 0.2 s, merges crossing lines, sorts lines by length and hands them to KillBoxes; BoxGoDown drops
 * boxes into cells flagged as empty. When no line exists, Hint uses the Steep* move tests to pick
 * a hint box or reshuffles with NeedNewTable when no move and no bonus is left; score, level and
 * reactive counters are static properties whose setters also update GUI labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ClsBox {
    /// <summary>
    /// World position of this cell, set once by the constructor; other methods compare these
    /// positions to tell whether two list entries are the same cell, and equal z to tell whether
    /// two cells share a row.
    /// </summary>
    public Vector3 myPos;
    /// <summary>
    /// Box currently in this cell; ChangeValues and BoxGoDown reassign it and keep that box's MyNum
    /// equal to this cell's index.
    /// </summary>
    public ScrBox scrBox;
    /// <summary>
    /// Neighbour groups read by GetNextGroupBox; being static they keep their last values, so a
    /// cell in column 0 or 1, or in the last two rows for the Up pair, is compared against groups
    /// stored by an earlier call.
    /// </summary>
    private static eGroupBoxes GroupOneLeftBox;
    private static eGroupBoxes GroupTwoLeftBox;
    private static eGroupBoxes GroupOneUpBox;
    private static eGroupBoxes GroupTwoUpBox;
    private static eGroupBoxes CurGroup;
    /// <summary>
    /// Time.time of the last hint animation; Hint starts a new one only when more than 4 seconds
    /// have passed since it.
    /// </summary>
    private static float TimeLastHit = 0;
    public static float WaterCount;
    public static float StartWaterCount;
    private static int Level = 0;

    /// <summary>
    /// Gets the base water count1.
    /// </summary>
    public static float BaseWaterCount1 {
        // Lazily reads the base value from the balance parameters on first access; -1 means not
        // loaded yet, so a configured value of -1 would be re-read on every access.
        get {
            if (BaseWaterCount == -1f)
                BaseWaterCount = DDBalanceParameters.use.TimeBase;
            return BaseWaterCount;
        }
    }

    public static int AllPoint1 {
        get {
            return AllPoint;
        }
        set {
            // Writing the AllPoint field directly leaves the GUI point label unchanged; only this
            // setter refreshes it.
            AllPoint = value;
            BrameroGui.use.uiPoint.text = AllPoint.ToString();
        }
    }

    public static int Level1 {
        get {
            return Level;
        }
        set {
            // Same pattern as AllPoint1: the level label is refreshed only when the value goes
            // through this setter.
            Level = value;
            BrameroGui.use.uiLevel.text = Level.ToString();
        }
    }

    public static int CountReactive1 {
        get {
            return CountReactive;
        }
        set {
            // Refreshes lblCountReactive; AddReactiv bypasses this setter and updates the GUI
            // through SetReactive instead.
            CountReactive = value;
            BrameroGui.use.lblCountReactive.text = CountReactive.ToString();
        }
    }

    public static int CountWaterFromlayer1 {
        get {
            // Lazily loaded from the balance parameters with -1 as the not-loaded marker, as in
            // BaseWaterCount1.
            if (CountWaterFromlayer == -1)
                CountWaterFromlayer = DDBalanceParameters.use.TimeForlayer;
            return CountWaterFromlayer;
        }
    }

    private static ScrBox scrCurBox = null;
    public static ScrBox ScrCurBox1 {
        get {
            return scrCurBox;
        }
        set {
            // The previous box is unmarked before the new one is marked, so at most one box shows
            // as current; assigning null clears the selection.
            if (scrCurBox != null)
                scrCurBox.SetCurBox(false);
            scrCurBox = value;
            if (scrCurBox != null)
                scrCurBox.SetCurBox(true);
        }
    }

    //Сигнал таймера, игроку необходимо сделать какое либо действие, подсказка
    internal static void Hint(bool NeedAddScale) {
        // Passing null means no box is preferred, so a random box that has a possible move comes
        // back, or null when there is none.
        ScrBox NeedHintScrBox = GetScrBoxHint(null);
        if (NeedHintScrBox != null) {
            if (NeedAddScale) {
                // At most one visual hint every 4 seconds; the GUI call uses the same 4-second
                // span.
                if (TimeLastHit + 4 < Time.time) {
                    TimeLastHit = Time.time;
                    NeedHintScrBox.gameObject.AddComponent<ChangeScale>().Init(eScOrder.Hint);
                    BrameroGui.use.HintIsGrayPU(4f);
                }
            }
        } else {
            // No move exists: a Bomb or Snow box still lets the player act, so the board is
            // reshuffled only when there is none and no box is flying.
            ScrBox bonus = GetScrBonus();
            if (bonus == null && iCountBoxesInFly == 0) {
                NeedNewTable();
            }
        }
    }

    /// <summary>
    /// Returns the first Bomb or Snow box in index order and, as a side effect, adds a ChangeScale
    /// component to it; null when there is none.
    /// </summary>
    private static ScrBox GetScrBonus() {
        for (int i = 0; i < arClsBoxes.Length; i++) {
            ScrBox csb = arClsBoxes[i].scrBox;
            if (csb != null) {
                if (csb.MyGroup == eGroupBoxes.Bomb || csb.MyGroup == eGroupBoxes.Snow) {
                    csb.gameObject.AddComponent<ChangeScale>();
                    return csb;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Collects each ordinary box (group below Bomb) for which one of the four one-cell swaps would
    /// give it a line of three. If _CurBox is one of them it is returned as soon as the scan
    /// reaches it; otherwise one is chosen at random, or null when the board has no move. Every
    /// cell must hold a box, since MyGroup is read directly.
    /// </summary>
    public static ScrBox GetScrBoxHint(ScrBox _CurBox) {
        List<ScrBox> lstScr = new List<ScrBox>();
        for (int i = 0; i < arClsBoxes.Length; i++) {
            if (arClsBoxes[i].scrBox.MyGroup < eGroupBoxes.Bomb) {
                eGroupBoxes _Group = arClsBoxes[i].scrBox.MyGroup;
                if (SteepLeft(i, _Group) || SteepRight(i, _Group) || SteepUp(i, _Group) || SteepDown(i, _Group)) {
                    if (_CurBox == arClsBoxes[i].scrBox) {
                        return _CurBox;
                    }
                    lstScr.Add(arClsBoxes[i].scrBox);
                }
            }
        }
        if (lstScr.Count > 0) {
            return lstScr[UnityEngine.Random.Range(0, lstScr.Count)];
        }
        return null;
    }

    /// <summary>
    /// Steeps the down.
    /// </summary>
    /// <returns><c>true</c>, if down was steeped, <c>false</c> otherwise.</returns>
    /// <param name="CurIndex">Current index.</param>
    /// <param name="CurGroup">Current group.</param>
    public static bool SteepDown(int CurIndex, eGroupBoxes CurGroup) {
        // Tests whether moving the box at CurIndex into the cell at CurIndex+8 (next row in index
        // order) gives it a line of three. Only the moved box's own lines are tested; the box it
        // trades places with is covered when GetScrBoxHint runs SteepUp for that box. The target
        // must hold an ordinary box.
        if (CurIndex + 8 < 64 && arClsBoxes[CurIndex + 8].scrBox.MyGroup < eGroupBoxes.Bomb) {
            // Five slots stand for columns col-2..col+2 of the target row, slot 2 being the moved
            // box. A test x % 8 != 0 before reading x-1 means x is not in column 0, and (x+1) % 8
            // != 0 before reading x+1 means x is not in column 7, so no neighbour wraps into
            // another row.
            bool[] arGroup = new bool[5];
            if ((CurIndex + 8) % 8 != 0 && arClsBoxes[CurIndex + 8 - 1].scrBox.MyGroup == CurGroup) {
                arGroup[1] = true;
                if ((CurIndex + 8 - 1) % 8 != 0 && arClsBoxes[CurIndex + 8 - 2].scrBox.MyGroup == CurGroup) {
                    arGroup[0] = true;
                }
            }
            arGroup[2] = true;
            if ((CurIndex + 8 + 1) % 8 != 0 && arClsBoxes[CurIndex + 8 + 1].scrBox.MyGroup == CurGroup) {
                arGroup[3] = true;
                if ((CurIndex + 8 + 2) % 8 != 0 && arClsBoxes[CurIndex + 8 + 2].scrBox.MyGroup == CurGroup) {
                    arGroup[4] = true;
                }
            }
            // E.g. the cells left and right of the target match: slots 1, 2, 3 are true, which is
            // three in a row.
            if (SearchMatch3(arGroup)) {
                return true;
            }

            // Vertical case: the two cells further along the column, CurIndex+16 and CurIndex+24,
            // must both match; the bounds tests keep them below 64.
            arGroup = new bool[5];
            if (CurIndex + 16 < 64 && arClsBoxes[CurIndex + 16].scrBox.MyGroup == CurGroup) {
                arGroup[1] = true;
                if (CurIndex + 24 < 64 && arClsBoxes[CurIndex + 24].scrBox.MyGroup == CurGroup) {
                    arGroup[0] = true;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Steeps up.
    /// </summary>
    /// <returns><c>true</c>, if up was steeped, <c>false</c> otherwise.</returns>
    /// <param name="CurIndex">Current index.</param>
    /// <param name="CurGroup">Current group.</param>
    public static bool SteepUp(int CurIndex, eGroupBoxes CurGroup) {
        // Mirror of SteepDown for the cell at CurIndex-8: the same five-slot row window is built
        // around it, then CurIndex-16 and CurIndex-24 must both match.
        if (CurIndex - 8 > -1 && arClsBoxes[CurIndex - 8].scrBox.MyGroup < eGroupBoxes.Bomb) {
            bool[] arGroup = new bool[5];
            if ((CurIndex - 8) % 8 != 0 && arClsBoxes[CurIndex - 9].scrBox.MyGroup == CurGroup) {
                arGroup[1] = true;
                if ((CurIndex - 8 - 1) % 8 != 0 && arClsBoxes[CurIndex - 8 - 2].scrBox.MyGroup == CurGroup) {
                    arGroup[0] = true;
                }
            }
            arGroup[2] = true;
            if ((CurIndex - 8 + 1) % 8 != 0 && arClsBoxes[CurIndex - 8 + 1].scrBox.MyGroup == CurGroup) {
                arGroup[3] = true;
                if ((CurIndex - 8 + 2) % 8 != 0 && arClsBoxes[CurIndex - 8 + 2].scrBox.MyGroup == CurGroup) {
                    arGroup[4] = true;
                }
            }
            if (SearchMatch3(arGroup)) {
                return true;
            }

            arGroup = new bool[5];
            arGroup = new bool[5];
            if (CurIndex - 16 > -1 && arClsBoxes[CurIndex - 16].scrBox.MyGroup == CurGroup) {
                arGroup[1] = true;
                if (CurIndex - 24 > -1 && arClsBoxes[CurIndex - 24].scrBox.MyGroup == CurGroup) {
                    arGroup[0] = true;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Steeps the right.
    /// </summary>
    /// <returns><c>true</c>, if right was steeped, <c>false</c> otherwise.</returns>
    /// <param name="CurIndex">Current index.</param>
    /// <param name="CurGroup">Current group.</param>
    public static bool SteepRight(int CurIndex, eGroupBoxes CurGroup) {
        // Tests a swap with the right-hand neighbour; column 7 has none, which the (CurIndex+1) %
        // 8 test excludes.
        if ((CurIndex + 1) % 8 != 0 && arClsBoxes[CurIndex + 1].scrBox.MyGroup < eGroupBoxes.Bomb) {
            bool[] arGroup = new bool[5];
            // Slot 1 is the box now in the destination cell and slot 0 the cell left of CurIndex;
            // slots 3 and 4 are the two cells right of the destination.
            if (arClsBoxes[CurIndex + 1].scrBox.MyGroup == CurGroup) {
                arGroup[1] = true;
                if (CurIndex % 8 != 0 && arClsBoxes[CurIndex - 1].scrBox.MyGroup == CurGroup) {
                    arGroup[0] = true;
                }
            }
            arGroup[2] = true;
            if ((CurIndex + 2) % 8 != 0 && arClsBoxes[CurIndex + 2].scrBox.MyGroup == CurGroup) {
                arGroup[3] = true;
                if ((CurIndex + 3) % 8 != 0 && arClsBoxes[CurIndex + 3].scrBox.MyGroup == CurGroup) {
                    arGroup[4] = true;
                }
            }
            if (SearchMatch3(arGroup)) {
                return true;
            }

            // Vertical window around the destination: CurIndex now points at it, slots 0-1 are the
            // cells at -16 and -8 and slots 3-4 those at +8 and +16, so a match needs both before
            // it, one on each side, or both after it.
            arGroup = new bool[5];
            CurIndex = CurIndex + 1;
            if (CurIndex - 8 > -1 && arClsBoxes[CurIndex - 8].scrBox.MyGroup == CurGroup) {
                arGroup[1] = true;
                if (CurIndex - 16 > -1 && arClsBoxes[CurIndex - 16].scrBox.MyGroup == CurGroup) {
                    arGroup[0] = true;
                }
            }
            arGroup[2] = true;
            if (CurIndex + 8 < 64 && arClsBoxes[CurIndex + 8].scrBox.MyGroup == CurGroup) {
                arGroup[3] = true;
                if (CurIndex + 16 < 64 && arClsBoxes[CurIndex + 16].scrBox.MyGroup == CurGroup) {
                    arGroup[4] = true;
                }
            }
            if (SearchMatch3(arGroup)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Steeps the left.
    /// </summary>
    /// <returns><c>true</c>, if left was steeped, <c>false</c> otherwise.</returns>
    /// <param name="CurIndex">Current index.</param>
    /// <param name="CurGroup">Current group.</param>
    public static bool SteepLeft(int CurIndex, eGroupBoxes CurGroup) {
        // Tests a swap with the left-hand neighbour (none in column 0). Slots 0 and 1 are the two
        // cells left of the destination CurIndex-1; slot 3 needs both the destination's box and
        // CurIndex+1 to match, and slot 4 also CurIndex+2.
        bool[] arGroup = new bool[5];
        if (CurIndex % 8 != 0 && arClsBoxes[CurIndex - 1].scrBox.MyGroup < eGroupBoxes.Bomb) {
            if ((CurIndex - 1) % 8 != 0 && arClsBoxes[CurIndex - 2].scrBox.MyGroup == CurGroup) {
                arGroup[1] = true;
                if ((CurIndex - 2) % 8 != 0 && arClsBoxes[CurIndex - 3].scrBox.MyGroup == CurGroup) {
                    arGroup[0] = true;
                }
            }
            arGroup[2] = true;
            if ((CurIndex + 1) % 8 != 0 && arClsBoxes[CurIndex - 1].scrBox.MyGroup == CurGroup &&
                (CurIndex + 2) % 8 != 0 && arClsBoxes[CurIndex + 1].scrBox.MyGroup == CurGroup) {
                arGroup[3] = true;
                if ((CurIndex + 3) % 8 != 0 && arClsBoxes[CurIndex + 2].scrBox.MyGroup == CurGroup) {
                    arGroup[4] = true;
                }
            }
            if (SearchMatch3(arGroup)) {
                return true;
            }

            // Vertical window for the destination column, built as in SteepRight.
            arGroup = new bool[5];
            CurIndex = CurIndex - 1;
            if (CurIndex - 8 > -1 && arClsBoxes[CurIndex - 8].scrBox.MyGroup == CurGroup) {
                arGroup[1] = true;
                if (CurIndex - 16 > -1 && arClsBoxes[CurIndex - 16].scrBox.MyGroup == CurGroup) {
                    arGroup[0] = true;
                }
            }
            arGroup[2] = true;
            if (CurIndex + 8 < 64 && arClsBoxes[CurIndex + 8].scrBox.MyGroup == CurGroup) {
                arGroup[3] = true;
                if (CurIndex + 16 < 64 && arClsBoxes[CurIndex + 16].scrBox.MyGroup == CurGroup) {
                    arGroup[4] = true;
                }
            }
            if (SearchMatch3(arGroup)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Chooses the group for the box that will fill cell _NumNextBox. Outside the first fill there
    /// is a 2% chance (ol of 99 or 100 from 1..100) of Bomb, Snow or Vortex with equal odds,
    /// allowed only while MayCreateBonus holds.
    /// </summary>
    public static eGroupBoxes GetNextGroupBox(int _NumNextBox, bool bFirstCreateBoxes) {
        eGroupBoxes _newGroup = eGroupBoxes.BoxZero;
        int ol = UnityEngine.Random.Range(1, 101);
        if (bFirstCreateBoxes == false && ol > 98 && MayCreateBonus()) {
            int iCountBonus = UnityEngine.Random.Range(0, 3);
            switch (iCountBonus) {
            case 0:
                _newGroup = eGroupBoxes.Bomb;
                break;
            case 1:
                _newGroup = eGroupBoxes.Snow;
                break;
            case 2:
                _newGroup = eGroupBoxes.Vortex;
                break;
            }
        } else {
            // Column 2 or higher: the two cells to the left exist in this row.
            if (_NumNextBox % 8 > 1) {
                GroupOneLeftBox = arClsBoxes[_NumNextBox - 1].scrBox.MyGroup;
                GroupTwoLeftBox = arClsBoxes[_NumNextBox - 2].scrBox.MyGroup;
            }

            // Below index 48 (rows 0-5) the cells 8 and 16 further on exist.
            if (_NumNextBox < 48) {
                GroupOneUpBox = arClsBoxes[_NumNextBox + 8].scrBox.MyGroup;
                GroupTwoUpBox = arClsBoxes[_NumNextBox + 16].scrBox.MyGroup;
            }
            // Random.Range with int arguments excludes the maximum, so groups 0..iCountBoxGroups-1
            // are drawn. The loop redraws while the draw equals both left neighbours or both
            // +8/+16 neighbours, which would make three in a row: left pair (2,2) with a draw of 2
            // is redrawn, left pair (2,3) is not.
            _newGroup = (eGroupBoxes)UnityEngine.Random.Range(0, iCountBoxGroups);
            int iCountIter = 0;
            while (_newGroup == GroupOneLeftBox && _newGroup == GroupTwoLeftBox ||
                _newGroup == GroupOneUpBox && _newGroup == GroupTwoUpBox) {
                iCountIter++;
                // After 150 redraws the last draw is kept even if it completes a line, so the
                // method always returns.
                if (iCountIter > 150) {
                    Debug.LogError("CountIter > 150 break");
                    break;
                }
                _newGroup = (eGroupBoxes)UnityEngine.Random.Range(0, iCountBoxGroups);
            }
        }
        return _newGroup;
    }

    /// <summary>
    /// Counts boxes whose group is above Snow and returns false as soon as a third is found; with
    /// two or fewer a new bonus is allowed.
    /// </summary>
    private static bool MayCreateBonus() {
        int _iCountBonuses = 0;
        for (int i = 0; i < arClsBoxes.Length; i++) {
            if (arClsBoxes[i].scrBox != null && arClsBoxes[i].scrBox.MyGroup > eGroupBoxes.Snow) {
                _iCountBonuses++;
                if (_iCountBonuses > 2) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Creates the cls box.
    /// </summary>
    /// <param name="Length">Length.</param>
    /// <param name="Weight">Weight.</param>
    public static void CreateClsBox(int Length, int Weight) {
        // Destroys the boxes of the current grid and empties the array; the scan stops at the
        // first empty cell, so on the first call nothing is destroyed.
        for (int i = 0; i < arClsBoxes.Length; i++) {
            if (arClsBoxes[i] == null) {
                break;
            }
            if (arClsBoxes[i].scrBox != null) {
                ScrMainBox.Destr(arClsBoxes[i].scrBox.gameObject);
            }
            arClsBoxes[i] = null;
        }

        // Cells are numbered row by row: index = w*Length + L, x = -1022.5 + L*SizeBox, z = 27 -
        // w*SizeBox; e.g. w=1, L=2 gives index 10 at (-1007.5, 0, 19.5). The rest of the class
        // steps rows by 8 over 64 cells, so that math holds only with Length and Weight both 8.
        int NumNextBox = -1;
        float BornX;
        float BornZ = 27f;
        for (int w = 0; w < Weight; w++) {
            BornX = -1022.5f;
            for (int L = 0; L < Length; L++) {
                NumNextBox++;
                // The constructor stores the new cell in arClsBoxes itself, so the result needs no
                // assignment.
                new ClsBox(new Vector3(BornX, 0, BornZ), NumNextBox);
                BornX = BornX + SizeBox;
            }
            BornZ = BornZ - SizeBox;
        }
    }

    /// <summary>
    /// Positions of the two cells being swapped, read before ChangeValues changes MyNum.
    /// </summary>
    static Vector3 Pos1;
    static Vector3 Pos2;
    /// <summary>
    /// Reverses the 2 card.
    /// </summary>
    /// <param name="FirstScrBox">First scr box.</param>
    /// <param name="SecondScrBox">Second scr box.</param>
    /// <param name="bNeedNewTable">If set to <c>true</c> b need new table.</param>
    public static void ReVerseBoxes(ScrBox FirstScrBox, ScrBox SecondScrBox, bool bNeedNewTable) {
        // Pos1 is the first box's old cell and Pos2 the second's, so each box is later sent to the
        // other's position.
        Pos1 = arClsBoxes[FirstScrBox.MyNum].myPos;
        Pos2 = arClsBoxes[SecondScrBox.MyNum].myPos;

        ChangeValues(FirstScrBox, SecondScrBox); 

        // Reshuffle mode from NeedNewTable: the swap is kept and animated without looking for
        // lines.
        if (bNeedNewTable) {
            FirstScrBox.ChangePlaceBoxes(Pos2, true);
            SecondScrBox.ChangePlaceBoxes(Pos1, true);
            return;
        }
        // The array already holds the swapped state, so these scans see the board as if the move
        // were made.
        lstAllClsGorizontBoxes = GetGorizontLines();
        lstAllClsVerticalBoxes = GetVerticalLines();
        // Debug switch: every swap is kept whether or not it makes a line.
        if (BrameroDebug.bFreeReverse) {
            FirstScrBox.ChangePlaceBoxes(Pos2, true);
            SecondScrBox.ChangePlaceBoxes(Pos1, true);
        } else if (lstAllClsGorizontBoxes.Count > 0 || lstAllClsVerticalBoxes.Count > 0) {
            int iMaxGorizontLines = lstAllClsGorizontBoxes.Count;
            bool bIsGorizont = false;
            // The swap counts only if one of the two swapped boxes is part of some found line;
            // lines elsewhere on the board don't justify it.
            for (int Gorizont1 = 0; Gorizont1 < iMaxGorizontLines; Gorizont1++) {
                for (int GorizontIn1 = 0; GorizontIn1 < lstAllClsGorizontBoxes[Gorizont1].Count; GorizontIn1++) {
                    if (lstAllClsGorizontBoxes[Gorizont1][GorizontIn1].scrBox == FirstScrBox || lstAllClsGorizontBoxes[Gorizont1][GorizontIn1].scrBox == SecondScrBox) {
                        bIsGorizont = true;
                        break;
                    }
                }
            }
            if (!bIsGorizont) {
                iMaxGorizontLines = lstAllClsVerticalBoxes.Count;
                for (int Vertical1 = 0; Vertical1 < iMaxGorizontLines; Vertical1++) {
                    for (int VerticalIn1 = 0; VerticalIn1 < lstAllClsVerticalBoxes[Vertical1].Count; VerticalIn1++) {
                        if (lstAllClsVerticalBoxes[Vertical1][VerticalIn1].scrBox == FirstScrBox || lstAllClsVerticalBoxes[Vertical1][VerticalIn1].scrBox == SecondScrBox) {
                            bIsGorizont = true;
                            break;
                        }
                    }
                }
            }
            if (bIsGorizont) {
                FirstScrBox.ChangePlaceBoxes(Pos2, true);
                SecondScrBox.ChangePlaceBoxes(Pos1, true);
            } else {
                // ChangeValues with the arguments reversed restores both cells and MyNum values;
                // ChangePlaceBoxes then gets false for the rejected move.
                ChangeValues(SecondScrBox, FirstScrBox); // обратно ничего не находит
                FirstScrBox.ChangePlaceBoxes(Pos2, false);
                SecondScrBox.ChangePlaceBoxes(Pos1, false);
            }
        } else {
            ChangeValues(SecondScrBox, FirstScrBox); // обратно ничего не находит
            FirstScrBox.ChangePlaceBoxes(Pos2, false);
            SecondScrBox.ChangePlaceBoxes(Pos1, false);
        }
    }

    /// <summary>
    /// Line buffers shared by ReVerseBoxes and SearchCombination; each replaces them with fresh
    /// results from the two line scans before use.
    /// </summary>
    static List<List<ClsBox>> lstAllClsGorizontBoxes = new List<List<ClsBox>>();
    static List<List<ClsBox>> lstAllClsVerticalBoxes = new List<List<ClsBox>>();
    /// <summary>
    /// Lines sorted by length for KillBoxes: exactly 3, 4, 5, and 6 or more cells; merged crosses
    /// always land in the last two.
    /// </summary>
    static List<List<ClsBox>> lstThree = new List<List<ClsBox>>();
    static List<List<ClsBox>> lstFour = new List<List<ClsBox>>();
    static List<List<ClsBox>> lstFive = new List<List<ClsBox>>();
    static List<List<ClsBox>> lstSixAndMore = new List<List<ClsBox>>();
    static List<ClsBox> lstBuf = new List<ClsBox>();
    /// <summary>
    /// Time.time before which SearchCombination does nothing; -1 lets the first call run.
    /// </summary>
    public static float TimeSearch = -1;
    public static void SearchCombination() {
        // Runs at most once per 0.2 s and never while ChangeLevel is set.
        if (TimeSearch < Time.time && ChangeLevel == false) {
            TimeSearch = Time.time + 0.2f;
            lstThree.Clear();
            lstFour.Clear();
            lstFive.Clear();
            lstSixAndMore.Clear();
            lstBuf.Clear();
            lstAllClsGorizontBoxes.Clear();
            lstAllClsVerticalBoxes.Clear();

            lstAllClsGorizontBoxes = GetGorizontLines();
            lstAllClsVerticalBoxes = GetVerticalLines();
            if (lstAllClsGorizontBoxes.Count + lstAllClsVerticalBoxes.Count != 0) {
                // Any found line pushes back the combo deadline before the lines are sorted.
                RefreshTimer();

                bool bIsOk = false;
                int MaxCount = -1;
                // Finds a horizontal and a vertical line sharing a cell (equal myPos) and merges
                // them into one list with the shared cell last, which BonusCombination uses as the
                // centre. Both source lists are then emptied so the sorting loops below skip them;
                // each horizontal line merges with at most one vertical line.
                for (int Gorizont = 0; Gorizont < lstAllClsGorizontBoxes.Count; Gorizont++) {
                    if (lstAllClsGorizontBoxes[Gorizont] == null) {
                        continue;
                    }
                    for (int GorizontIn = 0; GorizontIn < lstAllClsGorizontBoxes[Gorizont].Count; GorizontIn++) {
                        if (lstAllClsGorizontBoxes[Gorizont][GorizontIn] == null) {
                            continue;
                        }
                        for (int Vertical = 0; Vertical < lstAllClsVerticalBoxes.Count; Vertical++) {
                            if (lstAllClsVerticalBoxes[Vertical] == null) {
                                continue;
                            }
                            for (int VerticalIn = 0; VerticalIn < lstAllClsVerticalBoxes[Vertical].Count; VerticalIn++) {
                                if (lstAllClsVerticalBoxes[Vertical][VerticalIn] == null) {
                                    continue;
                                }
                                if (lstAllClsGorizontBoxes[Gorizont][GorizontIn].myPos == lstAllClsVerticalBoxes[Vertical][VerticalIn].myPos) {
                                    // A new list each time, because the buffer is stored in a
                                    // bucket and must not be reused.
                                    lstBuf = new List<ClsBox>();
                                    ClsBox clsBoxBuf = lstAllClsGorizontBoxes[Gorizont][GorizontIn];
                                    // Nulling the shared cell in both lines keeps it out of the
                                    // copies below, so it appears only once, at the end.
                                    lstAllClsGorizontBoxes[Gorizont][GorizontIn] = null;
                                    lstAllClsVerticalBoxes[Vertical][VerticalIn] = null;
                                    for (int NewVertical = 0; NewVertical < lstAllClsVerticalBoxes[Vertical].Count; NewVertical++) {
                                        if (lstAllClsVerticalBoxes[Vertical][NewVertical] == null) {
                                            continue;
                                        }
                                        lstBuf.Add(lstAllClsVerticalBoxes[Vertical][NewVertical]);
                                    }
                                    for (int NewGorizont = 0; NewGorizont < lstAllClsGorizontBoxes[Gorizont].Count; NewGorizont++) {
                                        if (lstAllClsGorizontBoxes[Gorizont][NewGorizont] == null) {
                                            continue;
                                        }
                                        lstBuf.Add(lstAllClsGorizontBoxes[Gorizont][NewGorizont]);
                                    }
                                    lstBuf.Add(clsBoxBuf);
                                    lstAllClsGorizontBoxes[Gorizont].Clear();
                                    lstAllClsVerticalBoxes[Vertical].Clear();

                                    MaxCount = lstBuf.Count;
                                    // Two lines of at least three sharing one cell give at least
                                    // 3+3-1 = 5 cells, so a cross is never sorted as 3 or 4.
                                    switch (MaxCount) {
                                    case 5:
                                        lstFive.Add(lstBuf);
                                        break;
                                    default:
                                        lstSixAndMore.Add(lstBuf);
                                        break;
                                    }
                                    bIsOk = true;
                                    break;
                                } else if (bIsOk) {
                                    break;
                                }
                            }
                            if (bIsOk) {
                                break;
                            }
                        }
                        if (bIsOk) {
                            break;
                        }
                    }
                    if (bIsOk) {
                        bIsOk = false;
                    } else {
                        continue;
                    }
                }
                // Remaining straight lines are sorted by length; lines emptied by a merge have
                // Count 0 and are skipped.
                for (int i = 0; i < lstAllClsGorizontBoxes.Count; i++) {
                    if (lstAllClsGorizontBoxes[i] == null || (MaxCount = lstAllClsGorizontBoxes[i].Count) == 0) {
                        continue; ;
                    }
                    switch (MaxCount) {
                    case 3:
                        lstThree.Add(lstAllClsGorizontBoxes[i]);
                        break;
                    case 4:
                        lstFour.Add(lstAllClsGorizontBoxes[i]);
                        break;
                    case 5:
                        lstFive.Add(lstAllClsGorizontBoxes[i]);
                        break;
                    default:
                        lstSixAndMore.Add(lstAllClsGorizontBoxes[i]);
                        break;
                    }
                }
                for (int i = 0; i < lstAllClsVerticalBoxes.Count; i++) {
                    if (lstAllClsVerticalBoxes[i] == null || (MaxCount = lstAllClsVerticalBoxes[i].Count) == 0) {
                        continue; ;
                    }
                    switch (MaxCount) {
                    case 3:
                        lstThree.Add(lstAllClsVerticalBoxes[i]);
                        break;
                    case 4:
                        lstFour.Add(lstAllClsVerticalBoxes[i]);
                        break;
                    case 5:
                        lstFive.Add(lstAllClsVerticalBoxes[i]);
                        break;
                    default:
                        lstSixAndMore.Add(lstAllClsVerticalBoxes[i]);
                        break;
                    }
                }
                KillBoxes();
            } else {
                // No line: Hint(false) shows nothing, but reshuffles when no move and no bonus is
                // left.
                Hint(false);
            }
        }
    }

    public static void RefreshTimer() {
        // Sets the combo deadline to now plus TimeKombo from the balance parameters.
        ScrMainBox.TimeSuperBonus = DDBalanceParameters.use.TimeKombo + Time.time;
    }

    /// <summary>
    /// Scratch reference used by BoxGoDown.
    /// </summary>
    static ClsBox clsBox;
    /// <summary>
    /// Boxes the go down.
    /// </summary>
    public static void BoxGoDown() {
        // Lets boxes fall into cells flagged bNeedNewBox. Rows are scanned from index 55 up to 0,
        // so lower boxes move first and boxes above land on top of them.
        int index = -1;
        for (int i = arClsBoxes.Length - 1 - 8; i > -1; i--) {
            // A box at i with an empty cell under it walks down the column to the lowest empty
            // cell. E.g. in column 0 with 48 and 56 empty, the box at 40 goes to 56 and 40 becomes
            // empty; then the box at 32 stops at 48.
            if (arClsBoxes[i + 8].bNeedNewBox && !arClsBoxes[i].bNeedNewBox) {
                index = i + 8;
                for (; index + 8 < 64 && arClsBoxes[index + 8].bNeedNewBox; index = index + 8) { }
                clsBox = arClsBoxes[index];
                clsBox.bNeedNewBox = false;
                clsBox.scrBox = arClsBoxes[i].scrBox;
                clsBox.scrBox.MyNum = index;
                clsBox.scrBox.GoDown(clsBox.myPos);
                // Flagging the source cell lets a box higher in the column fall into it later in
                // this same scan.
                arClsBoxes[i].bNeedNewBox = true;
            }
        }
        ScrMainBox.AddBoxes();
    }

    /// <summary>
    /// Changes the values.
    /// </summary>
    /// <param name="FirstScrBox">First scr box.</param>
    /// <param name="SecondScrBox">Second scr box.</param>
    private static void ChangeValues(ScrBox FirstScrBox, ScrBox SecondScrBox) {
        // Swaps the boxes of two cells and gives each box its new cell index. Both indices are
        // read before anything is written, so calling it again with the arguments reversed undoes
        // the swap, as ReVerseBoxes does for a rejected move.
        int iNumFirstBox = FirstScrBox.MyNum;
        int iNumSecondBox = SecondScrBox.MyNum;

        arClsBoxes[iNumFirstBox].scrBox = SecondScrBox;
        arClsBoxes[iNumFirstBox].scrBox.MyGroup = SecondScrBox.MyGroup;
        arClsBoxes[iNumFirstBox].scrBox.MyNum = iNumFirstBox;
        arClsBoxes[iNumSecondBox].scrBox = FirstScrBox;
        arClsBoxes[iNumSecondBox].scrBox.MyGroup = FirstScrBox.MyGroup;
        arClsBoxes[iNumSecondBox].scrBox.MyNum = iNumSecondBox;
    }

    /// <summary>
    /// Scans each column from index col to col+56 and returns every run of three or more same-group
    /// cells.
    /// </summary>
    private static List<List<ClsBox>> GetVerticalLines() {
        List<List<ClsBox>> lstAllClsVerticalBoxes = new List<List<ClsBox>>();
        List<ClsBox> lstVertical = new List<ClsBox>();
        eGroupBoxes CurGroup = eGroupBoxes.BoxZero;
        for (int stolb = 0; stolb < 8; stolb++) {
            CurGroup = eGroupBoxes.BoxZero;
            lstVertical = new List<ClsBox>();
            for (int iIndex = stolb; iIndex < arClsBoxes.Length; iIndex += 8) {
                ScrBox checkScrBox = arClsBoxes[iIndex].scrBox;
                // A run breaks at the top of a column, on a change of group, on a box marked
                // NeedDie, or on a group above Snow; the breaking box starts the next run unless
                // excluded below.
                if (checkScrBox == null || checkScrBox.MyGroup != CurGroup || iIndex == stolb ||
                     checkScrBox.NeedDie || checkScrBox.MyGroup > eGroupBoxes.Snow) {
                    // A box whose isRun() is true, met while the current run is shorter than 3,
                    // discards that run and is skipped itself; CurGroup keeps its value, so the
                    // next box is compared with the old group.
                    if (checkScrBox.isRun() && lstVertical.Count < 3) {
                        lstVertical.Clear();
                        continue;
                    }
                    if (lstVertical.Count > 2) {
                        lstAllClsVerticalBoxes.Add(lstVertical);
                    }
                    lstVertical = new List<ClsBox>();
                    CurGroup = checkScrBox.MyGroup;
                }
                // Boxes marked NeedDie or RunCombinations are never added to a run.
                if (checkScrBox.NeedDie == false && checkScrBox.RunCombinations == false) {
                    lstVertical.Add(arClsBoxes[iIndex]);
                }
                // A run reaching the last row has no following box to break it, so it is saved
                // here.
                if (iIndex == stolb + 56 && lstVertical.Count > 2) {
                    lstAllClsVerticalBoxes.Add(lstVertical);
                }
            }
        }
        return lstAllClsVerticalBoxes;
    }

    /// <summary>
    /// Same run scan over the 64 cells in index order; column 0 breaks a run, so a run ending in
    /// column 7 is saved when the next row starts, and the last row's run at index 63.
    /// </summary>
    private static List<List<ClsBox>> GetGorizontLines() {
        List<List<ClsBox>> lstAllClsGorizontBoxes = new List<List<ClsBox>>();
        List<ClsBox> lstGorizont = new List<ClsBox>();
        eGroupBoxes CurGroup = eGroupBoxes.BoxZero;
        for (int iIndex = 0; iIndex < arClsBoxes.Length; iIndex++) {
            ScrBox checkScrBox = arClsBoxes[iIndex].scrBox;
            if (checkScrBox == null || checkScrBox.MyGroup != CurGroup || iIndex % 8 == 0 ||
                checkScrBox.NeedDie || checkScrBox.MyGroup > eGroupBoxes.Snow) {
                if (checkScrBox.isRun() && lstGorizont.Count < 3) {
                    lstGorizont.Clear();
                    continue;
                }
                if (lstGorizont.Count > 2) {
                    lstAllClsGorizontBoxes.Add(lstGorizont);
                }
                lstGorizont = new List<ClsBox>();
                CurGroup = checkScrBox.MyGroup;
            }

            if (checkScrBox.NeedDie == false && checkScrBox.RunCombinations == false) {
                lstGorizont.Add(arClsBoxes[iIndex]);
            }

            if (iIndex == arClsBoxes.Length - 1 && lstGorizont.Count > 2) {
                lstAllClsGorizontBoxes.Add(lstGorizont);
            }
        }
        return lstAllClsGorizontBoxes;
    }

    private static List<ScrBox> lstScrNeedKillBoxes = new List<ScrBox>();

    private static void KillBoxes() {
        // With the BigBonusOn skill each call has a 2% chance of creating an extra bonus before
        // the lines are handled.
        if (BrameroSkils.BigBonusOn && UnityEngine.Random.Range(0f, 1f) <= 0.02f) {
            ScrMainBox.use.CreateBonus7();
        }
        lstScrNeedKillBoxes.Clear();

        // Lines of three: each box gets its removal animation through SetAnim(1), or StartRoot
        // when it has no animator; exactly three cells are touched, the length of every line in
        // this bucket.
        for (int i = 0; i < lstThree.Count; i++) {
            StaticMethods.use.Volume(eVolume.Match3);
            if (lstThree[i].Count > 0) {
                BonusWortex(false, lstThree[i][0].scrBox.MyGroup);
                for (int j = 0; j < 3; j++) {
                    if (lstThree[i][j].scrBox != null) {
                        lstScrNeedKillBoxes.Add(lstThree[i][j].scrBox);
                        if (lstThree[i][j].scrBox.myAnim != null) {
                            lstThree[i][j].scrBox.SetAnim(1);
                        } else {
                            lstThree[i][j].scrBox.StartRoot(40, true, 70);
                        }
                    }
                }
            }
        }

        // Lines of four or more: vortex boxes fire, then BonusCombination turns the line into a
        // bonus.
        for (int i = 0; i < lstFour.Count; i++) {
            StaticMethods.use.Volume(eVolume.Match4AndMore);
            if (lstFour[i].Count > 0) {
                BonusWortex(true, lstFour[i][0].scrBox.MyGroup);
                BonusCombination(lstFour, i);
            }
        }

        for (int i = 0; i < lstFive.Count; i++) {
            StaticMethods.use.Volume(eVolume.Match4AndMore);
            if (lstFive[i].Count > 0) {
                BonusWortex(true, lstFive[i][0].scrBox.MyGroup);
                BonusCombination(lstFive, i);
            }
        }
        for (int i = 0; i < lstSixAndMore.Count; i++) {
            StaticMethods.use.Volume(eVolume.Match4AndMore);
            if (lstSixAndMore[i].Count > 0) {
                BonusWortex(true, lstSixAndMore[i][0].scrBox.MyGroup);
                BonusCombination(lstSixAndMore, i);
            }
        }
    }

    /// <summary>
    /// True until the first score in a layer; AddScore then restarts the combo timer once.
    /// </summary>
    public static bool FirstAddPointOnlayer = true;
    /// <summary>
    /// While true, SearchCombination does nothing; it starts true.
    /// </summary>
    public static bool ChangeLevel = true;
    /// <summary>
    /// Points collected in the running combo, one per box, shown in the combo window.
    /// </summary>
    public static int CurPoint = 0;

    public static void AddScore(int _countBoxes) {
        if (FirstAddPointOnlayer) {
            FirstAddPointOnlayer = false;
            RefreshTimer();
        }
        CurPoint += _countBoxes * 1;
        BrameroGui.use.SetKomboWindow(true, CurPoint);
    }

    /// <summary>
    /// Makes every vortex box on the board fire at targets from ScrMainBox.GetGoodBoxTarget: one
    /// shot each, or CountPowerWortexShot shots once a powered vortex has been met in the loop.
    /// </summary>
    private static void BonusWortex(bool _Power, eGroupBoxes _group) {
        if (ScrBonus.lstWortex.Count > 0) {
            int AddShot = 1;
            for (int i = 0; i < ScrBonus.lstWortex.Count; i++) {
                ScrBox w = ScrBonus.lstWortex[i];

                // Destroyed vortex boxes are dropped from the list; i steps back so the entry
                // moving into slot i is not skipped.
                if (w == null) {
                    ScrBonus.lstWortex.Remove(w);
                    i--;
                    continue;
                }
                if (w.PowerOn) {
                    AddShot = ScrBonus.CountPowerWortexShot;
                }

                for (int j = 0; j < AddShot; j++) {
                    w.WortexShot(ScrMainBox.GetGoodBoxTarget());
                }
            }
        }
    }

    /// <summary>
    /// Turns a line of four or more into a bonus: the last cell of the list is the centre (for a
    /// merged cross, the shared cell) and the rest are sent to it with ToBonus; _LargeCombination
    /// is set for five cells or more.
    /// </summary>
    private static void BonusCombination(List<List<ClsBox>> lst, int c1) {
        int _CountCombination = lst[c1].Count;
        bool _LargeCombination = false;
        if (_CountCombination > 4) {
            _LargeCombination = true;
        }
        ScrBox[] arWaves = new ScrBox[_CountCombination - 1];
        ScrBox boxCenter = lst[c1][_CountCombination - 1].scrBox;
        // A centre already marked isBonus is not used again, so the call then does nothing.
        if (boxCenter.isBonus == false) {
            boxCenter.isBonus = true;
            for (int i = 0; i < _CountCombination - 1; i++) {
                arWaves[i] = lst[c1][i].scrBox;
            }
            int iVertCount = 0;
            int iGorCount = 0;
            // Boxes at the centre's z are in its row, the others in its column; both counts
            // non-zero means the list is a cross.
            for (int i = 0; i < _CountCombination - 1; i++) {
                if (arClsBoxes[boxCenter.MyNum].myPos.z == arClsBoxes[lst[c1][i].scrBox.MyNum].myPos.z) {
                    iGorCount++;
                } else {
                    iVertCount++;
                }
            }
            int iGor = 0;
            int iVert = 0;
            for (int i = 0; i < _CountCombination - 1; i++) {
                // Cross: every box gets step 1, Dist 0.3 and spComb 8.
                if (iVertCount != 0 && iGorCount != 0) {
                    lst[c1][i].scrBox.ToBonus(boxCenter, _LargeCombination, 1, arWaves);
                    lst[c1][i].scrBox.Dist = 0.3f;
                    lst[c1][i].scrBox.spComb = 8;
                } else {
                    // Straight line: boxes get descending numbers in list order. E.g. a row of
                    // four with the centre last gives iGorCount = 3, so the three boxes get 3, 2,
                    // 1, here their distance in cells from the centre.
                    if (arClsBoxes[boxCenter.MyNum].myPos.z == arClsBoxes[lst[c1][i].scrBox.MyNum].myPos.z) {
                        lst[c1][i].scrBox.ToBonus(boxCenter, _LargeCombination, iGorCount - iGor, arWaves);
                        iGor++;
                    } else {
                        lst[c1][i].scrBox.ToBonus(boxCenter, _LargeCombination, iVertCount - iVert, arWaves);
                        iVert++;
                    }
                }
            }
        }
    }

    private static int AllPoint = 0;
    private static int CountReactive = 0;


    /// <summary>
    /// Needs the new table.
    /// </summary>
    public static void NeedNewTable() {
        // Reshuffles all ordinary boxes (group below Bomb) while bonus boxes keep their cells;
        // each ordinary cell is swapped with a box drawn from lstScr without repetition.
        List<ScrBox> lstScr = new List<ScrBox>();
        for (int i = 0; i < arClsBoxes.Length; i++) {
            if (arClsBoxes[i].scrBox.MyGroup < eGroupBoxes.Bomb) {
                lstScr.Add(arClsBoxes[i].scrBox);
            }
        }
        int iRandom = -1;
        for (int i = 0; i < arClsBoxes.Length; i++) {
            if (arClsBoxes[i].scrBox.MyGroup < eGroupBoxes.Bomb) {
                iRandom = UnityEngine.Random.Range(0, lstScr.Count);
                // Used entries are null, and the search walks forward with wrap-around. Ordinary
                // cells number lstScr.Count and swaps keep ordinary boxes in ordinary cells, so a
                // non-null entry always remains here.
                while (lstScr[iRandom] == null) {
                    iRandom++;
                    if (iRandom == lstScr.Count) {
                        iRandom = 0;
                    }
                }
                // Reshuffle-mode swap: no line check, both boxes are animated to their new cells.
                ReVerseBoxes(arClsBoxes[i].scrBox, lstScr[iRandom], true);
                lstScr[iRandom] = null;
            }
        }
    }

    /// <summary>
    /// True when three consecutive slots are true: F,T,T,T,F gives true, T,T,F,T,T gives false.
    /// </summary>
    static bool SearchMatch3(bool[] arGroup) {
        int iCountMatch = 0;
        for (int i = 0; i < arGroup.Length; i++) {
            if (arGroup[i]) {
                iCountMatch++;
                if (iCountMatch > 2) {
                    return true;
                }
            } else {
                iCountMatch = 0;
            }
        }
        return false;
    }

    /// <summary>
    /// -1 marks the value as not yet read from DDBalanceParameters; see the lazy properties above.
    /// </summary>
    private static int CountWaterFromlayer = -1;
    /// <summary>
    /// Number of ordinary groups drawn by GetNextGroupBox: enum values 0..5.
    /// </summary>
    public static int iCountBoxGroups = 6;
    private static float BaseWaterCount = -1;
    public static float SpCoef = 1.3f;

    //количество боксов которые в полете
    public static int iCountBoxesInFly = 0;
    /// <summary>
    /// Distance between neighbouring cells in world units, the x and z step used by CreateClsBox.
    /// </summary>
    public static float SizeBox = 7.5f;
    /// <summary>
    /// The board: 64 cells, index = row*8 + column.
    /// </summary>
    public static ClsBox[] arClsBoxes = new ClsBox[8 * 8];
    public static int SpeedDown = 60;
    public static float SpeedLeftRight = 8;
    /// <summary>
    /// Cells are created only by CreateClsBox, and each registers itself at its index.
    /// </summary>
    private ClsBox(Vector3 _myPos, int _NumNextBox) {
        myPos = _myPos;
        arClsBoxes[_NumNextBox] = this;
    }
    /// <summary>
    /// True while the cell has no box resting in it; BoxGoDown moves boxes into such cells and sets
    /// the flag on the cells they leave.
    /// </summary>
    public bool bNeedNewBox = true;

    /// <summary>
    /// Increments the field directly and updates the GUI through SetReactive rather than through
    /// CountReactive1.
    /// </summary>
    internal static void AddReactiv() {
        CountReactive++;
        BrameroGui.use.SetReactive(CountReactive);
    }
}
