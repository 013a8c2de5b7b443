/*
 * Runs a skill-tree and dragon-upgrade panel in which stars are spent on 32 skill cells, on
 * training levels for three dragons and on discovering two of them. Choices are first staged in
 * temporary state: tempCountStar, the temp levels, the cells' UnLock flags and the visibility of
 * the discover buttons. _Apply commits the staged state into the saved statics, rereads stat
 * bonuses from the upgrade tables and persists it with Player.Save. Nearly every member is static
 * and reaches the scene component through use, so StartInit must run before any of them. Save and
 * ApplySave round-trip the committed state as 39 comma-separated integers.
 */
using UnityEngine;
using System.Collections;

public class mSkills : MonoBehaviour
{
    public enum type
    {
        None = -1,
        Perk1,
        Perl2
    };
    /// <summary>
    /// Indexed by skill number 0–31. The rows are 0–5, 6–11, 12–17, 18–24 and 25–31, and Update and
    /// FirstSkillsAvailableApply rely on those bounds.
    /// </summary>
    public mCellSkill[] cells;

    [System.Serializable]
    public class infoDragonUpgrade
    {
        public int damage = 10;
        public int hp = 100;
        public int skillPower = 1;

        public infoDragonUpgrade()
        { }

        public infoDragonUpgrade(int _hp, int _damage, int _skillPower)
        {

            damage = _damage;
            hp = _hp;
            skillPower = _skillPower;
        }
    }

    /// <summary>
    /// Star cost of one training step for each dragon.
    /// </summary>
    [SerializeField] private int countStarTrainHunter = 3;
    [SerializeField] private int countStarTrainBoulder = 4;
    [SerializeField] private int countStarTrainLightning = 5;
    /// <summary>
    /// One-time star cost of discovering a dragon.
    /// </summary>
    [SerializeField] private int countStarDiscovBoulder = 25;
    [SerializeField] private int countStarDiscovLightning = 35;
    /// <summary>
    /// Money charged per committed star when a reset is applied, on top of a flat 5000.
    /// </summary>
    [SerializeField] private int countMoneyOneStar = 50;
    [SerializeField] private infoDragonUpgrade[] upgradeInfoHunter;
    [SerializeField] private infoDragonUpgrade[] upgradeInfoBoulder;
    [SerializeField] private infoDragonUpgrade[] upgradeInfoLightning;
    [SerializeField] private Color defaultColorLabel = Color.white;
    /// <summary>
    /// Per-instance guard so Localize fills the labels only once.
    /// </summary>
    private bool isLocalize = false;

    [SerializeField]
    private UISprite[] slotsUpgradeHunter;
    [SerializeField]
    private UISprite[] slotsUpgradeBoulder;
    [SerializeField]
    private UISprite[] slotsUpgradeLightning;

    [SerializeField]
    private infoButtonStruct[] buttons;

    /// <summary>
    /// The one scene instance, set by StartInit; every static member dereferences it.
    /// </summary>
    static mSkills use = null;

    [SerializeField]
    private UILabel txtCountStar;

    [SerializeField]
    private UILabel txtDmgHunter;
    [SerializeField]
    private UILabel txtHpHunter;
    [SerializeField]
    private UILabel txtPowerSkillHunter;

    [SerializeField]
    private UILabel txtDmgBoulder;
    [SerializeField]
    private UILabel txtHpBoulder;
    [SerializeField]
    private UILabel txtPowerSkillBoulder;

    [SerializeField]
    private UILabel txtDmgLightning;
    [SerializeField]
    private UILabel txtHpLightning;
    [SerializeField]
    private UILabel txtPowerSkillLightning;

    private string txtHp = "hp:";
    private string txtDmg = "dmg:";
    private string txtSkillPower = "Skill power";
    private string emptySlot = "Raidal_menu_perk_lvl_empty";
    private string fullSlot = "Raidal_menu_perk_lvl_ready";

    /// <summary>
    /// Committed unlock flags, one per cell. cells[i].UnLock holds the staged flag until _Apply
    /// copies it here.
    /// </summary>
    private static bool[] saveUnLockSkills = new bool[32];
    /// <summary>
    /// temp* levels are what the panel shows and stages; save* levels are the committed ones.
    /// </summary>
    private static int tempLevelHunter = 0;
    private static int tempLevelBoulder = 0;
    private static int tempLevelLightning = 0;
    private static int saveLevelHunter = 0;
    private static int saveLevelBoulder = 0;
    private static int saveLevelLightning = 0;
    /// <summary>
    /// Stars spent on committed purchases; CountStar holds the unspent committed stars, and the two
    /// add up to allCountStar.
    /// </summary>
    private static int SaveUseCountStar = 0;
    public static bool isDiscoveredLightning = false;
    public static bool isDiscoveredBoulder = false;
    public static bool isDiscoveredHunter = true;

    /// <summary>
    /// Set by tempReset and consumed by _Apply, which then charges the reset fee.
    /// </summary>
    private static bool isReset = false;

    [SerializeField]
    private UILabel[] txtLocalize = new UILabel[7];

    [SerializeField]
    private UISprite iconStar;

    public static int allCountStar
    {
        get {
            return CountStar + SaveUseCountStar;
        }
    }

    private static int _CountStar = 0;
    /// <summary>
    /// The setter clamps negative values to 0 and plays the star effect on every assignment. It
    /// saves only when the value actually changes and Manager.isChange is false; for example,
    /// assigning 5 when the stored value is 5 plays the effect but does not save.
    /// </summary>
    public static int CountStar
    {
        get
        {
            return _CountStar;
        }
        set
        {
            if (value < 0)
            {
                value = 0;
            }

            bool needSave = _CountStar - value != 0 && Manager.isChange == false;

            _CountStar = value;

            sWin.PlayEffect(sWin.type.STAR, value);

            if (needSave)
            {
                Player.Save(Manager.STORAGE.SKILLS);
            }
        }
    }

    /// <summary>
    /// current* values are committed bonuses read by damageAdd, hpAdd and powerAdd; temp* values
    /// back the labels while choices are staged.
    /// </summary>
    private static int currentHPHunter = 0;
    private static int currentDMGHunter = 0;
    private static int currentPowerSkillHunter = 0;

    private static int tempHPHunter = 0;
    private static int tempDMGHunter = 0;
    private static int tempPowerSkillHunter = 0;

    private static int currentHPBoulder = 0;
    private static int currentDMGBoulder = 0;
    private static int currentPowerSkillBoulder = 0;

    private static int tempHPBoulder = 0;
    private static int tempDMGBoulder = 0;
    private static int tempPowerSkillBoulder = 0;

    private static int currentHPLightning = 0;
    private static int currentDMGLightning = 0;
    private static int currentPowerSkillLightning = 0;

    private static int tempHPLightning = 0;
    private static int tempDMGLightning = 0;
    private static int tempPowerSkillLightning = 0;

    private static int _tempCountStar = 0;
    /// <summary>
    /// Stars left to spend while staging. A negative assignment is ignored rather than clamped, so
    /// the old value stays. Each accepted value is also written to txtCountStar.
    /// </summary>
    public static int tempCountStar
    {
        get {
            return _tempCountStar;   
        }
        set
        {
            if (value > -1)
            {
                _tempCountStar = value;
                use.txtCountStar.text = value.ToString();
            }
        }
    }

    /// <summary>
    /// mTeleport.selectDragonIndex 0 selects the Hunter and 1 the Boulder; any other value selects
    /// Lightning. hpAdd and powerAdd follow the same rule.
    /// </summary>
    public static int damageAdd
    {
        get {
            return (mTeleport.selectDragonIndex == 0) ?
                currentDMGHunter : (mTeleport.selectDragonIndex == 1) ?
                currentDMGBoulder : currentDMGLightning;
        }
    }

    public static int hpAdd
    {
        get {
            return (mTeleport.selectDragonIndex == 0) ?
                currentHPHunter : (mTeleport.selectDragonIndex == 1) ?
                currentHPBoulder : currentHPLightning;
        }
    }

    /// <summary>
    /// Each skill-power point is worth 5%; for example, a power of 4 yields 0.2f.
    /// </summary>
    public static float powerAdd
    {
        get {
            return 0.05f * ((mTeleport.selectDragonIndex == 0) ?
                currentPowerSkillHunter : (mTeleport.selectDragonIndex == 1) ?
                currentPowerSkillBoulder : currentPowerSkillLightning);
        }
    }

    /// <summary>
    /// Returns the multiplier a cell grants, or 1 while the cell is not unlocked. Cells 18–24 and
    /// 31 give 2, and indices outside the listed cases give 1. Cell 29 gives 1.05 only while
    /// IslandWorld.NumberApplyConnected is positive; otherwise it breaks out of the switch and
    /// returns 1.
    /// </summary>
    public static float kefAdd(int index)
    {
        if (use.cells[index].UnLock == false)
        {
            return 1;
        }

        switch (index)
        {
            case 25:
                return 1.01f;
            case 26:
                return 20.0f;
            case 27:
                return 0.8f;
            case 28:
                return 1.5f;
            case 29:
                if (IslandWorld.NumberApplyConnected > 0) {
                    return 1.05f;
                }
                break;
            case 30:
                return 1.3f;
            case 31:
                return 2;
            case 18:
                return 2;
            case 19:
                return 2;
            case 20:
                return 2;
            case 21:
                return 2;
            case 22:
                return 2;
            case 23:
                return 2;
            case 24:
                return 2;
        }

        return 1;
    }

    /// <summary>
    /// Maps a turret skill name to one of cells 0–17 and reports whether that cell is unlocked. A
    /// name not listed leaves index at 0, so the answer is cell 0's state.
    /// </summary>
    public static bool isAllowed(string nameSkillTurret)
    {
        int index = 0;

        switch (nameSkillTurret)
        {
            case "ThomsWave":
                index = 1;
                break;
            case "Glazier":
                index = 5;
                break;
            case "ZeroCold":
                index = 3;
                break;
            case "Poison":
                index = 0;
                break;
            case "SleepyHollow":
                index = 4;
                break;
            case "Trapper":
                index = 2;
                break;
            case "WarCry":
                index = 7;
                break;
            case "SixthSense":
                index = 9;
                break;
            case "Slam":
                index = 12;
                break;
            case "Vengeance":
                index = 6;
                break;
            case "AdvancedReciept":
                index = 8;
                break;
            case "MechanizedAttack":
                index = 11;
                break;
            case "TacticalCharge":
                index = 13;
                break;
            case "Barrage":
                index = 15;
                break;
            case "HalfLife":
                index = 17;
                break;
            case "Immolate":
                index = 10;
                break;
            case "Catapult":
                index = 14;
                break;
            case "Schrapnel":
                index = 16;
                break;
        }

        return use.cells[index].UnLock;
    }

    private static bool _isChanged = false;
    /// <summary>
    /// Whatever value is assigned, the setter shows buttons[5].
    /// </summary>
    public static bool isChanged
    {
        get
        {
            return _isChanged;
        }

        set
        {
            if (_isChanged != value)
            {
                _isChanged = value;
            }

            use.buttons[5].Show = true;
        }
    }

    /// <summary>
    /// True for a cell unlocked in staging but not yet committed; only such cells can be taken back
    /// by a right click.
    /// </summary>
    private bool isTempUnLock(int indexCell)
    {
        return saveUnLockSkills[indexCell] == false && cells[indexCell].UnLock;
    }

    /// <summary>
    /// A right click raycasts against colliders whose names start with "Sk" and parses the numeric
    /// suffix. Suffixes 0–31 undo the last staged unlock in that cell's row. Suffixes 34–36 undo
    /// one staged training level of a dragon and refund its stars.
    /// </summary>
    private void Update()
    {
        RaycastHit hitinfo;
        if (Input.GetMouseButtonUp(1))
        {
            if (Physics.Raycast(msCamera.GetRay(Input.mousePosition), out hitinfo, 1048576f))
            {
                InputControl.pTouch cl = new InputControl.pTouch();
                cl.Add(hitinfo.collider.name);
                
                if (cl.Compare("Sk"))
                {
                    int indexCell = cl.Suffix;

                    if (indexCell < 32)
                    {
                        int minLineIndex = 0;
                        // Moves indexCell to the last cell of the clicked row so the loop walks
                        // the row backward. For example, a click on 8 gives indexCell 11 and
                        // minLineIndex 6; if 9 is the highest staged unlock, it is relocked,
                        // cells[10] becomes unavailable and cells[9].countStar is refunded.
                        if (indexCell >= 0 && indexCell <= 5)
                        {
                            indexCell = 5;
                            minLineIndex = 0;
                        }
                        else if (indexCell >= 6 && indexCell <= 11)
                        {
                            indexCell = 11;
                            minLineIndex = 6;
                        }
                        else if (indexCell >= 12 && indexCell <= 17) {
                            indexCell = 17;
                            minLineIndex = 12;
                        }
                        else if (indexCell >= 18 && indexCell <= 24) {
                            indexCell = 24;
                            minLineIndex = 18;
                        }
                        else if (indexCell >= 25 && indexCell <= 31) {
                            indexCell = 31;
                            minLineIndex = 25;
                        }

                        int returnIndx = -1;
                        for (int i = indexCell; i >= minLineIndex; i--)
                        {
                            if (isTempUnLock(i))
                            {
                                returnIndx = i;
                                break;
                            }
                        }

                        if (returnIndx > -1)
                        {
                            cells[returnIndx].UnLock = false;
                            // The next cell was reachable only through this one, so it is made
                            // unavailable again. This is skipped at the row's last cell because
                            // the following index belongs to another row.
                            if (returnIndx < indexCell)
                            {
                                cells[returnIndx + 1].Available = false;
                            }
                            tempCountStar += cells[returnIndx].countStar;
                        }
                    }
                    else if (indexCell == 34)
                    {
                        // Only levels above the committed one can be refunded, so committed
                        // training is never undone here.
                        if (tempLevelHunter > saveLevelHunter)
                        {
                            tempCountStar += use.countStarTrainHunter;
                            use.levelUpgradeHunter--;
                            use.buttons[0].Show = true;
                        }
                    }
                    else if (indexCell == 35)
                    {
                        if (tempLevelBoulder > saveLevelBoulder)
                        {
                            tempCountStar += use.countStarTrainBoulder;
                            use.levelUpgradeBoulder--;
                            use.buttons[1].Show = true;
                        }
                    }
                    else if (indexCell == 36)
                    {
                        if (tempLevelLightning > saveLevelLightning)
                        {
                            tempCountStar += use.countStarTrainLightning;
                            use.levelUpgradeLightning--;
                            use.buttons[2].Show = true;
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Moves the panel on screen (x = 0) or off it (x = 2000), and sets sWin's info panel, and its
    /// final win message after all battles are won, to the opposite state.
    /// </summary>
    public static bool ShowPanel
    {
        set {
            use.transform.localPosition = (value == true) ? new Vector3(0, -130 + 50, -180) : new Vector3(2000, -130 + 50, -180);
            sWin.ShowUpInfoPanel = !value;
            if (sWin.isWinAllBattle)
            {
                sWin.lastWinMessage = !value;
            }
        }
    }

    /// <summary>
    /// Stages a full reset. The money is charged later, when _Apply sees isReset.
    /// </summary>
    public static void tempReset()
    {
        use.Reset();
        isReset = true;
        isChanged = true;
    }

    /// <summary>
    /// Codes below 32 go to that cell's Input. 32 applies the staged state, 33 opens the reset
    /// dialog, 34–36 train a dragon and 37–38 discover one. Each purchase first checks
    /// tempCountStar and blinks the button and the star counter when it is short.
    /// </summary>
    public static int tInput
    {
        set
        {
            if (value < countCellsSkill)
            {
                use.cells[value].Input = value;
            }
            else {
                switch (value)
                {
                    case 32:
                        use._Apply();
                        isChanged = false;
                        break;
                    case 33:
                        // The reset fee shown is countMoneyOneStar × SaveUseCountStar + 5000; for
                        // example, 50 × 10 gives 500 and a dialog price of 5500. The dialog is
                        // skipped when that product is below 1 and nothing has been spent in
                        // staging.
                        int m = Mathf.Abs(use.countMoneyOneStar * SaveUseCountStar);
                        if (m < 1 && tempCountStar == CountStar) {
                            break;
                        }
                        sWin.ShowWindow = false;
                        sWin.enabledDialogPanel(DiaGroup.type.skillsReset, m + 5000);
                        break;

                    case 34:
                        if (tempCountStar >= use.countStarTrainHunter)
                        {
                            tempCountStar -= use.countStarTrainHunter;
                            use.levelUpgradeHunter++;
                            isChanged = true;
                        }
                        else {
                            notEnoughStarsClickButton(0);
                        }
                        break;
                    case 35:
                        if (tempCountStar >= use.countStarTrainBoulder)
                        {
                            tempCountStar -= use.countStarTrainBoulder;
                            use.levelUpgradeBoulder++;
                            isChanged = true;
                        }
                        else {
                            notEnoughStarsClickButton(1);
                        }
                        break;
                    case 36:
                        if (tempCountStar >= use.countStarTrainLightning)
                        {
                            tempCountStar -= use.countStarTrainLightning;
                            use.levelUpgradeLightning++;
                            isChanged = true;
                        }
                        else {
                            notEnoughStarsClickButton(2);
                        }
                        break;
                    case 37:
                        if (tempCountStar >= use.countStarDiscovBoulder)
                        {
                            tempCountStar -= use.countStarDiscovBoulder;
                            use.tempDiscoveredBoulder = true;
                            isChanged = true;
                        }
                        else {
                            notEnoughStarsClickButton(3);
                        }
                        break;
                    case 38:
                        if (tempCountStar >= use.countStarDiscovLightning)
                        {
                            tempCountStar -= use.countStarDiscovLightning;
                            use.tempDiscoveredLightning = true;
                            isChanged = true;
                        }
                        else {
                            notEnoughStarsClickButton(4);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Writes 32 unlock flags, the Boulder and Lightning discovery flags, the three committed
    /// levels, SaveUseCountStar and CountStar: 39 fields in the order ApplySave reads them. The
    /// Hunter's discovery flag is not written.
    /// </summary>
    public static string Save
    {
        get
        {
            string returnValue = string.Empty;
            int value = 0;

            for (int i = 0; i < countCellsSkill; i++)
            {
                value = (saveUnLockSkills[i] == true) ? 1 : 0;
                returnValue += value + ",";
            }

            value = (isDiscoveredBoulder == true) ? 1 : 0;
            returnValue += value + ",";

            value = (isDiscoveredLightning == true) ? 1 : 0;
            returnValue += value + ",";

            returnValue += saveLevelHunter + ",";
            returnValue += saveLevelBoulder + ",";
            returnValue += saveLevelLightning + ",";
            returnValue += SaveUseCountStar + ",";
            returnValue += CountStar;

            return returnValue;
        }
    }

    /// <summary>
    /// Arrays whose length is not exactly 39 are ignored. Reset runs first so the panel's staged
    /// state is cleared. CountStar is assigned through its property, so loading can also play the
    /// star effect and trigger a save.
    /// </summary>
    public static int[] ApplySave
    {
        set
        {
            if (value != null && value.Length == 39)
            {
                use.Reset();

                for (int i = 0; i < countCellsSkill; i++)
                {
                    saveUnLockSkills[i] = value[i] > 0;
                }

                isDiscoveredBoulder = value[32] > 0;
                isDiscoveredLightning = value[33] > 0;
                saveLevelHunter = value[34];
                saveLevelBoulder = value[35];
                saveLevelLightning = value[36];
                SaveUseCountStar = value[37];
                CountStar = value[38];
            }
        }
    }

    /// <summary>
    /// Rebuilds the staged state from the committed one. Availability is cleared and then only the
    /// first cell of each row is re-enabled before the unlock flags are copied back. Cells above 17
    /// use the small slot sprites, and the border variant marks a committed unlock.
    /// </summary>
    void SetSaveLatestSettings()
    {
        tempCountStar = CountStar;
        tempDiscoveredBoulder = isDiscoveredBoulder;
        tempDiscoveredLightning = isDiscoveredLightning;
        levelUpgradeHunter = saveLevelHunter;
        levelUpgradeBoulder = saveLevelBoulder;
        levelUpgradeLightning = saveLevelLightning;

        int count = countCellsSkill;

        for (int i = 0; i < count; i++)
        {
            cells[i].Available = false;
        }

        FirstSkillsAvailableApply();

        for (int i = 0; i < count; i++)
        {
            cells[i].UnLock = saveUnLockSkills[i];

            if (i > 17) {
                cells[i].spriteBackground = (saveUnLockSkills[i]) ? "Skill_slot_small_border" : "Skill_slot_small";
            } else {
                cells[i].spriteBackground = (saveUnLockSkills[i]) ? "Raidal_menu2_border" : "Raidal_menu2";
            }
        }
    }

    /// <summary>
    /// Restores the colour, rotation, position and scale that the blink effects may have changed.
    /// The loop assumes buttons holds at least 8 entries.
    /// </summary>
    void ResetTempData()
    {
        isChanged = false;
        isShowPathArrow = false;
        isReset = false;
        for (int i = 0; i < 8; i++)
        {
            buttons[i].myText.color = defaultColorLabel;
            buttons[i].myText.cachedTransform.localEulerAngles = Vector3.zero;
        }

        txtCountStar.cachedTransform.localEulerAngles = Vector3.zero;
        txtCountStar.color = new Color(103 / 255f, 103 / 255f, 103 / 255f);
        iconStar.cachedTransform.localPosition = new Vector3(360.1753f, -277.6586f, 0);
        iconStar.cachedTransform.localScale = new Vector3(50, 50, 1);
    }

    public static void updateCells()
    {
        use._updateCells();
    }

    /// <summary>
    /// Localize runs only on the first call, because isStartUpdate is static. After that the panel
    /// is reset to the committed state and shown.
    /// </summary>
    void _updateCells() {
        if (isStartUpdate == false)
        {
            isStartUpdate = true;
            Localize();
        }
        ResetTempData();
        SetSaveLatestSettings();
        ShowPanel = true;
    }

    public static void Apply()
    {
        use._Apply();
    }

    /// <summary>
    /// The stars staged away move into SaveUseCountStar; for example, CountStar 10 with
    /// tempCountStar 4 adds 6 to it and leaves CountStar at 4. Almanach entries are added only for
    /// dragons discovered by this apply. The bonuses come from each table at the newly committed
    /// level.
    /// </summary>
    void _Apply()
    {
        SaveUseCountStar += CountStar - tempCountStar;
        CountStar = tempCountStar;

        if (tempDiscoveredBoulder == true && isDiscoveredBoulder == false)
        {
            mAlmanach.ToListNewEntity = "Boulder";
        }

        if (tempDiscoveredLightning == true && isDiscoveredLightning == false) {
            mAlmanach.ToListNewEntity = "Lightning";
        }

        isDiscoveredBoulder = tempDiscoveredBoulder;
        isDiscoveredLightning = tempDiscoveredLightning;
        saveLevelHunter = tempLevelHunter;
        currentHPHunter =  upgradeInfoHunter[saveLevelHunter].hp;
        currentDMGHunter = upgradeInfoHunter[saveLevelHunter].damage;
        currentPowerSkillHunter = upgradeInfoHunter[saveLevelHunter].skillPower;
        saveLevelBoulder = tempLevelBoulder;
        currentHPBoulder = upgradeInfoBoulder[saveLevelBoulder].hp;
        currentDMGBoulder = upgradeInfoBoulder[saveLevelBoulder].damage;
        currentPowerSkillBoulder = upgradeInfoBoulder[saveLevelBoulder].skillPower;
        saveLevelLightning = tempLevelLightning;
        currentHPLightning = upgradeInfoLightning[saveLevelLightning].hp;
        currentDMGLightning = upgradeInfoLightning[saveLevelLightning].damage;
        currentPowerSkillLightning = upgradeInfoLightning[saveLevelLightning].skillPower;
        int count = countCellsSkill;

        for (int i = 0; i < count; i++)
        {
            saveUnLockSkills[i] = cells[i].UnLock;

            if (i > 17) {
                cells[i].spriteBackground = (saveUnLockSkills[i]) ? "Skill_slot_small_border" : "Skill_slot_small";
            } else {
                cells[i].spriteBackground = (saveUnLockSkills[i]) ? "Raidal_menu2_border" : "Raidal_menu2";
            }
        }

        // After a reset, the fee is charged and the spent stars are folded back into CountStar,
        // which clears SaveUseCountStar.
        if (isReset)
        {
            isReset = false;
            Player.Money -= Mathf.Abs(countMoneyOneStar * SaveUseCountStar + 5000);
            CountStar = SaveUseCountStar + tempCountStar;
            SaveUseCountStar = 0;
        }

        Player.Save(Manager.STORAGE.SKILLS);
        CostResetUpdate();
    }

    /// <summary>
    /// The first cell of each of the five rows is always reachable.
    /// </summary>
    void FirstSkillsAvailableApply()
    {
        cells[0].Available = true;
        cells[6].Available = true;
        cells[12].Available = true;
        cells[18].Available = true;
        cells[25].Available = true;
    }

    /// <summary>
    /// Clears all staged choices and gives back every star earned (CountStar + SaveUseCountStar) as
    /// tempCountStar. Without the FirstSkillsAvailableApply call at the end, no cell would be
    /// reachable.
    /// </summary>
    public void Reset()
    {
        tempDiscoveredLightning = false;
        tempDiscoveredBoulder = false;
        int count = countCellsSkill;
        buttons[0].Show = true;
        for (int i = 0; i < count; i++)
        {
            cells[i].Reset();
        }
        levelUpgradeHunter = 0;
        levelUpgradeBoulder = 0;
        levelUpgradeLightning = 0;
        tempCountStar = CountStar + SaveUseCountStar;
        FirstSkillsAvailableApply();
    }

    /// <summary>
    /// The discovery state lives in button visibility: the Boulder counts as discovered while its
    /// discover button (buttons[3]) is hidden. Setting it also toggles the train button, the 10
    /// upgrade slots and the stat labels.
    /// </summary>
    bool tempDiscoveredBoulder
    {
        get {
            return !buttons[3].Show;
        }
        set {
            buttons[3].Show = !value;
            buttons[1].Show = value;
            for (int i = 0; i < 10; i++)
            {
                slotsUpgradeBoulder[i].enabled = value;
            }
            txtDmgBoulder.enabled = value;
            txtHpBoulder.enabled = value;
            txtPowerSkillBoulder.enabled = value;
        }
    }

    /// <summary>
    /// The same scheme for Lightning, using buttons[4] and buttons[2].
    /// </summary>
    bool tempDiscoveredLightning
    {
        get
        {
            return !buttons[4].Show;
        }
        set {
            buttons[4].Show = !value;
            buttons[2].Show = value;
            for (int i = 0; i < 10; i++)
            {
                slotsUpgradeLightning[i].enabled = value;
            }
            txtDmgLightning.enabled = value;
            txtHpLightning.enabled = value;
            txtPowerSkillLightning.enabled = value;
        }
    }

    /// <summary>
    /// Values above 10 are ignored, and reaching 10 hides the train button. Labels show the base
    /// stat plus the table bonus for the level. The first value slots are drawn full; for example,
    /// level 3 fills slots 0–2.
    /// </summary>
    int levelUpgradeHunter
    {
        get {
            return tempLevelHunter;
        }
        set {
            if (value <= 10)
            {
                tempLevelHunter = value;
                if (tempLevelHunter == 10)
                {
                    buttons[0].Show = false;
                }

                tempDMGHunter = upgradeInfoHunter[tempLevelHunter].damage;
                txtDmgHunter.text = (tempDMGHunter > 0) ? txtDmg + " 3-5 +" + tempDMGHunter : txtDmg + " 3-5";

                tempHPHunter = upgradeInfoHunter[tempLevelHunter].hp;
                txtHpHunter.text = (tempHPHunter > 0) ? txtHp + " 600 +" + tempHPHunter : txtHp + " 600";

                tempPowerSkillHunter = upgradeInfoHunter[tempLevelHunter].skillPower;
                txtPowerSkillHunter.text = (tempPowerSkillHunter > 0) ? txtSkillPower + " 20 +" + tempPowerSkillHunter : txtSkillPower + " 20";

                for (int i = 0; i < 10; i++)
                {
                    slotsUpgradeHunter[i].spriteName = (i < value) ? fullSlot : emptySlot;
                }
            }
        }
    }

    /// <summary>
    /// The same as levelUpgradeHunter, using the Boulder's table, labels, slots and buttons[1].
    /// </summary>
    int levelUpgradeBoulder
    {
        get {
            return tempLevelBoulder;
        }
        set {
            if (value <= 10)
            {
                tempLevelBoulder = value;
                if (tempLevelBoulder == 10)
                {
                    buttons[1].Show = false;
                }

                tempDMGBoulder = upgradeInfoBoulder[tempLevelBoulder].damage;
                txtDmgBoulder.text = (tempDMGBoulder > 0) ? txtDmg + " 0.5-0.6 +" + tempDMGBoulder : txtDmg + " 0.5-0.6";

                tempHPBoulder = upgradeInfoBoulder[tempLevelBoulder].hp;
                txtHpBoulder.text = (tempHPBoulder > 0) ? txtHp + " 2400 +" + tempHPBoulder : txtHp + " 2400";

                tempPowerSkillBoulder = upgradeInfoBoulder[tempLevelBoulder].skillPower;
                txtPowerSkillBoulder.text = (tempPowerSkillBoulder > 0) ? txtSkillPower + " 20 +" + tempPowerSkillBoulder : txtSkillPower + " 20";

                for (int i = 0; i < 10; i++)
                {
                    slotsUpgradeBoulder[i].spriteName = (i < value) ? fullSlot : emptySlot;
                }
            }
        }
    }

    /// <summary>
    /// The same as levelUpgradeHunter, using the Lightning's table, labels, slots and buttons[2].
    /// </summary>
    int levelUpgradeLightning
    {
        get {
            return tempLevelLightning;
        }
        set {
            if (value <= 10)
            {
                tempLevelLightning = value;
                if (tempLevelLightning == 10)
                {
                    buttons[2].Show = false;
                }

                tempDMGLightning = upgradeInfoLightning[tempLevelLightning].damage;
                txtDmgLightning.text = (tempDMGLightning > 0) ? txtDmg + " 1-10 +" + tempDMGLightning : txtDmg + " 1-10";

                tempHPLightning = upgradeInfoLightning[tempLevelLightning].hp;
                txtHpLightning.text = (tempHPLightning > 0) ? txtHp + " 500 +" + tempHPLightning : txtHp + " 500";

                tempPowerSkillLightning = upgradeInfoLightning[tempLevelLightning].skillPower;
                txtPowerSkillLightning.text = (tempPowerSkillLightning > 0) ? txtSkillPower + " 20 +" + tempPowerSkillLightning : txtSkillPower + " 20";

                for (int i = 0; i < 10; i++)
                {
                    slotsUpgradeLightning[i].spriteName = (i < value) ? fullSlot : emptySlot;
                }
            }
        }
    }


    /// <summary>
    /// Marks a cell reachable; values of 32 or more are ignored.
    /// </summary>
    public static int skillAvailable
    {
        set {
            if (value < countCellsSkill)
            {
                use.cells[value].Available = true;
            }
        }
    }

    /// <summary>
    /// isShowPathArrow blocks overlapping arrow animations and is cleared when the coroutine ends.
    /// isStartUpdate makes Localize run only on the first panel update.
    /// </summary>
    static bool isShowPathArrow = false;
    static bool isStartUpdate = false;

    /// <summary>
    /// Lights each arrow in turn 0.1 s apart in the warning colour, holds for 0.5 s, then hides
    /// them in the same order with their colour reset. For three cells that takes 0.3 + 0.5 + 0.3 =
    /// 1.1 s.
    /// </summary>
    IEnumerator ShowPathArrow(int startIndex, int endIndex)
    {
        Color colorArrow = new Color(0, 1, 30 / 255f, 1);

        for (int i = startIndex; i <= endIndex; i++)
        {
            if (cells[i].arrowAvailable != null)
            {
                cells[i].arrowAvailable.color = cColors.incorrect;
                cells[i].arrowAvailable.enabled = true;
            }
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.5f);

        for (int i = startIndex; i <= endIndex; i++)
        {
            if (cells[i].arrowAvailable != null)
            {
                cells[i].arrowAvailable.color = colorArrow;
                cells[i].arrowAvailable.enabled = false;
            }
            yield return new WaitForSeconds(0.1f);
        }
        isShowPathArrow = false;
        yield return null;
    }

    /// <summary>
    /// Walks back from the clicked cell to the nearest available cell and animates the arrows from
    /// the cell after it up to the clicked cell. For example, clicking 4 when cell 1 is available
    /// lights 2–4. If no available cell is found, the path starts at 0; the walk does not stop at
    /// row boundaries.
    /// </summary>
    public static int clickNotAvailableSkill
    {
        set {
            if (isShowPathArrow == false)
            {
                isShowPathArrow = true;
                int endIndex = value;
                int startIndex = 0;

                value--;

                for (int i = value; i > -1; i--)
                {
                    if (use.cells[i].Available)
                    {
                        startIndex = i + 1;
                        break;
                    }

                }
                use.StartCoroutine(use.ShowPathArrow(startIndex, endIndex));
            }
        }
    }

    public static void notEnoughStarsClickButton(int indexButton)
    {
        use.StartCoroutine(ieEffects.blinkColor(use.buttons[indexButton].myText, 0.35f, cColors.incorrect, ieEffects.repeatStopped.RotateX, 0));

        notEnoughStars();
    }

    /// <summary>
    /// Blinks the star icon's scale and the counter's colour together.
    /// </summary>
    public static void notEnoughStars()
    {
        use.StartCoroutine(ieEffects.blinkScale(use.iconStar.cachedTransform, 0.35f, 0.45f, ieEffects.repeatStopped.PositionLocalZ, 0));
        use.StartCoroutine(ieEffects.blinkColor(use.txtCountStar, 0.35f, cColors.incorrect, ieEffects.repeatStopped.RotateX, 0));
    }

    void CostResetUpdate()
    {
    }

    /// <summary>
    /// Each label comes from LangXML.Label by id, with a fallback text. The train and discover
    /// buttons append their star cost.
    /// </summary>
    void Localize()
    {
        if (isLocalize == false)
        {
            isLocalize = true;
            txtLocalize[0].text = LangXML.Label(223, "Навыки путешествия");
            txtLocalize[1].text = LangXML.Label(224, "Green Dragon");
            txtLocalize[2].text = LangXML.Label(225, "Fire Dragon");
            txtLocalize[3].text = LangXML.Label(226, "Boulder Dragon");
            txtLocalize[4].text = LangXML.Label(227, "Basic ");
            txtLocalize[5].text = LangXML.Label(228, "Arcane ");
            txtLocalize[6].text = LangXML.Label(229, "Canon ");
            txtLocalize[7].text = LangXML.Label(100, string.Empty);

            txtHp = LangXML.Label(220, "hp:");
            txtDmg = LangXML.Label(221, "dmg:");
            txtSkillPower = LangXML.Label(222, "magic:");
            buttons[0].Text = LangXML.Label(219, "Train: ") + countStarTrainHunter;
            buttons[1].Text = LangXML.Label(219, "Train: ") + countStarTrainBoulder;
            buttons[2].Text = LangXML.Label(219, "Train: ") + countStarTrainLightning;
            buttons[3].Text = LangXML.Label(218, "Discover: ") + countStarDiscovBoulder;
            buttons[4].Text = LangXML.Label(218, "Discover: ") + countStarDiscovLightning;
            buttons[5].Text = LangXML.Label(217, "Сбросить: ");
            CostResetUpdate();
            buttons[7].Text = LangXML.Label(216, "Закрыть");
        }
    }

    /// <summary>
    /// Must match the length of saveUnLockSkills and the number of flag fields in the save string.
    /// </summary>
    private static int countCellsSkill = 32;

    /// <summary>
    /// Must run before any static member is used, since they all go through use.
    /// </summary>
    public void StartInit()
    {
        use = this;
    }
}
