/*
 * Runs the game's window and HUD layer as a single scene object, reached through the static use
 * field. Awake calls StartInit, which sets use, starts each window script and sets the localized
 * button captions, so every static member needs Awake to have run first. Almost every open or
 * close call goes through SetStatePanel with an index into myWindowGameProcessing. SetStatePanel
 * switches that panel, applies its side effects (pause, sounds, input mode, moving side panels)
 * and queues further window openings while a non-overlay window is showing. Experience is turned
 * into a level, a progress slider value and a rank from the levelNewRank and indexRankUpdate
 * tables.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Almost all public members are static and forward to the single instance held in use.
/// </summary>
public class sWin : MonoBehaviour
{
    [SerializeField] private GameObject exitPanel;
    [SerializeField] private UILabel myMoneyTxt;
    [SerializeField] private UILabel myReagentTxt;
    [SerializeField] private UILabel myLevelTxt;
    [SerializeField] private UISlider indicatorLevel;
    /// <summary>
    /// Ascending experience thresholds. LevelPlayer returns an index i where levelNewRank[i-1] &lt;
    /// exp &lt;= levelNewRank[i], and _txtExp uses the same two entries to compute slider progress.
    /// </summary>
    [SerializeField] private float[] levelNewRank;
    /// <summary>
    /// Levels at which the rank goes up. RankNamePlayer returns the index of the last entry that is
    /// not greater than the level.
    /// </summary>
    private int[] indexRankUpdate = new int[] {1, 5, 15, 20, 25, 30};
    [SerializeField] private BrameroSpeak messageControl;
    /// <summary>
    /// Indexed by panel number. Every index passed to SetStatePanel, and each index cast in
    /// StartInit, must exist and hold the expected script type.
    /// </summary>
    [SerializeField] private StructSystems[] myWindowGameProcessing;

    [SerializeField] private Transform panelListIconQuests;
    [SerializeField] private Transform panelListNewEntity;

    [SerializeField] private MyStructures.useNGUI.listButtons_type0 buttonsDownPanel;
    [SerializeField] private UILabel[] txtLocalizeDownPanelButtons = new UILabel[6];

    [SerializeField]
    private GameObject[] skillPassiveDragonIcons;
    [SerializeField] private ParticleSystem[] effects;
    [SerializeField] private UILabel dbTextIdQuest;
    [SerializeField] private UILabel dbTextIdBattle;
    [SerializeField] private Transform DownPanelButtons;
    [SerializeField] private Transform UpPanelInfo;
    [SerializeField] private infoButtonStruct buttonPauseInWorldIsland;
    [SerializeField] private UILabel _textInfoLevelBattle;
    [SerializeField] private TweenScale tweenButtonAlmanach;
    [SerializeField] private GameObject[] mSkillsUpgrade;
    [SerializeField] private float maxRatioRadialMenu = 0.75f;

    /// <summary>
    /// Set in StartInit. Static members dereference it without a null check, so they throw if
    /// called before Awake.
    /// </summary>
    public static sWin use;
    public enum Win { Sale = 8 }
    public static class type { public const int STAR = 1; }
    /// <summary>
    /// Cached array length, used to loop over all panels in _atLeastOneShow and CloseCurrentWindow.
    /// </summary>
    private static int CountPanel;

    [SerializeField] private mAlmanach almanach;

    /// <summary>
    /// Panel indexes asked to open while another non-overlay window was showing. Duplicates are
    /// skipped, and one index is dequeued each time a non-overlay window closes.
    /// </summary>
    private Queue <int> delayedIndexWindowOpen = new Queue <int> ();


    public static bool isStarting = false;

    /// <summary>
    /// Turns both the NGUI input camera and the GUI render camera on or off together.
    /// </summary>
    public static bool GUICamera
    {
        set {
            use.nGui.enabled = value;
            use.cGui.enabled = value;
        }
    }

    public static int[] isShowTutorial = new int[1];

    /// <summary>
    /// True while a non-overlay window is open. SetStatePanel sets it on open, clears it on close,
    /// and reads it to decide whether to queue a new opening.
    /// </summary>
    public static bool ShowWindow = false;
    private static bool DebugMode = false;
    public static bool isWinAllBattle = false;
    public static bool Stopped = false;

    private static Camera myCam = null;

    public static string activeWindowName = string.Empty;

    public static bool enabledRadialMenuTurret = false, enabledPanelCollections = false;

    [SerializeField] private mHelpPromt toolTip;

    /// <summary>
    /// int.TryParse sets id to 0 when parsing fails, so non-numeric text and a missing label both
    /// give 0.
    /// </summary>
    public static int debugIdQuestRun
    {
        get {
            int id = 0;
            if (use.dbTextIdQuest != null)
            {
                string text = use.dbTextIdQuest.text;
                int.TryParse(text, out id);
            }
            return id;
        }
    }

    /// <summary>
    /// Parsed the same way as debugIdQuestRun, then clamped to 0..16. For example "20" gives 16,
    /// "-3" gives 0 and "abc" gives 0.
    /// </summary>
    public static int debugIdBattleRun
    {
        get {
            int id = 0;
            if (use.dbTextIdBattle != null)
            {
                string text = use.dbTextIdBattle.text;
                int.TryParse(text, out id);
            }
            if (id < 0)
                id = 0;
            if (id > 16)
                id = 16;
            return id;
        }
    }

    [SerializeField]
    private GameObject[] combatDeActiveObject;
    [SerializeField] private Transform Clouds;

    public static int showStory
    {
        set {
            mStory.index = value;
        }
    }

    /// <summary>
    /// Pausing blocks input for 0.2 s of real time, which keeps running while timeScale is 0. It
    /// also changes the button sprite and caption and shows panel 26. Unpausing hides panel 26 and
    /// restores timeScale to 1 but leaves the caption as it was.
    /// </summary>
    public static bool isPauseWorld
    {
        set {
            if (value)
                InputControl.BlockedTime = Time.realtimeSinceStartup + 0.2f;
            use.buttonPauseInWorldIsland.myBack.spriteName = value ? "Play" : "Pause";
            if (value)
                use.buttonPauseInWorldIsland.myText.text = LangXML.Label(99);
            use.myWindowGameProcessing[26].Actived = value;
            Time.timeScale = value ? 0f : 1f;
        }
    }

    public static bool isPauseGUIBattle
    {
        set {
            // Battle indexes below 13 map to consecutive labels starting at 383: battle 1 gives
            // 383 and battle 12 gives 394. Every index from 13 up shares label 774.
            int labelBattle = mTeleport.selectBattleIndex < 13 ? 383 + mTeleport.selectBattleIndex - 1 : 774;
            // Empty when the value is false, so the label below is disabled instead of showing
            // stale text.
            string info = !value ? string.Empty : LangXML.Label(labelBattle) + " (" + LangXML.Label(404 + mTeleport.selectLevelIndex) + " " + LangXML.Label(409) + ")";
            use.tweenButtonAlmanach.enabled = value;
            // The almanach button scale is reset whatever the value, so a stopped tween does not
            // leave it mid-scale.
            use.tweenButtonAlmanach.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
            use._textInfoLevelBattle.text = info;
            use._textInfoLevelBattle.enabled = !string.IsNullOrEmpty(info);
        }
    }

    /// <summary>
    /// A value from 0 to 2 only turns on that icon and leaves the other two unchanged. Any other
    /// value turns all three off.
    /// </summary>
    public static int enabledSkillPassiveDragonIcons
    {
        set {
            if (value > -1 && value < 3)
            {
                use.skillPassiveDragonIcons[value].SetActiveRecursively(true);
            }
            else
            {
                use.skillPassiveDragonIcons[0].SetActiveRecursively(false);
                use.skillPassiveDragonIcons[1].SetActiveRecursively(false);
                use.skillPassiveDragonIcons[2].SetActiveRecursively(false);
            }
        }
    }

    [ContextMenu("Test")]
    private void ActivatedTestDebug ()
    {
        DisablePanel(20);
        ActivatedPanel(31);
        ActivatedPanel(20);
    }

    /// <summary>
    /// Central open/close routine behind nearly every window member. The order matters: queue
    /// check, special close of panel 26, shared HUD flags, activation, per-panel side effects,
    /// sound, tween reset, and finally the queue drain.
    /// </summary>
    private void SetStatePanel (int indexPanel, bool state)
    {
        // Panels 1 and 20 are overlays. They skip the queue, leave the shared HUD flags alone, and
        // do not clear ShowWindow when they close.
        bool isOverlay = indexPanel == 20 || indexPanel == 1;
        // Only openings are deferred. A close request always goes through, so the panel now
        // showing can always be dismissed.
        if (ShowWindow && state && !isOverlay)
        {
            if (!delayedIndexWindowOpen.Contains(indexPanel))
                delayedIndexWindowOpen.Enqueue(indexPanel);
            return;
        }
        // Closing panel 26 only unpauses the world; isPauseWorld(false) itself deactivates panel
        // 26. Returning here skips the sound and the queue drain.
        if (!state && indexPanel == 26)
        {
            isPauseWorld = false;
            return;
        }
        if (!isOverlay)
        {
            // Opening a non-overlay window hides the quest icons, the new-entity list and the
            // speech panel, and closing shows them again. ShowWindow is only raised here and is
            // lowered at the end of the close path.
            DragCamera.ShowWindow = state;
            if (state)
                ShowWindow = state;
            mHelp.offsetShowPanel = !state;
            BrameroSpeak.ShowPanel = !state;
            // The quest icon panel is left where it is while Battle.Starting is true.
            if (!Battle.Starting)
                isShowPanelIconQuest = !state;
            isShowPanelNewEntity = !state;
            if (isWinAllBattle)
                lastWinMessage = !state;
        }
        // The panel is activated before the switch. The switch then only adds side effects and may
        // replace the default open/close sound chosen next.
        myWindowGameProcessing[indexPanel].Actived = state;
        string sound = state ? "OpenWindow" : "CloseWindow";
        switch (indexPanel)
        {
        case 0:
            ShowMainPanelButtons = !state;
            IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.ChangeStateWindow, indexPanel, state);
            if (state)
                sound = "ClickShop";
            break;
        case 1:
            ShowMainPanelButtons = !state;
            if (state)
                sound = "ClickStorage";
            break;
        case 2:
            if (state)
            {
                InputControl.myWindow = InputControl.TypeWindowCurrent.ActiveAction;
                sound = "ShowDialog";
            }
            // While the skills panel (12) is active, its content is hidden for as long as this
            // dialog is open and shown again when the dialog closes.
            if (isActivePanel(12))
            {
                mSkills.ShowPanel = !state;
                if (state)
                    ShowWindow = true;
            }
            break;
        case 8:
            // Closing the sale panel reopens the window recorded in activeWindowName. Storage (1)
            // opens at once because it is an overlay. Shop (0) is queued, because ShowWindow is
            // still true at this point, and is then opened by the queue drain at the end of this
            // call.
            if (!state)
            {
                InputControl.SliderInfoSale = -1;
                if (activeWindowName.Equals("Storage"))
                    enabledStorage = true;
                else if (activeWindowName.Equals("Shop"))
                    enabledShop = true;
            }
            break;
        case 10:
            if (!state)
                Turret.resetSelected = true;
            // The exit panel and the radial-menu flag follow the turret menu's state. Closing the
            // menu also sets Turret.resetSelected.
            panelExit = state;
            enabledRadialMenuTurret = state;
            break;
        case 12:
            ShowMainPanelButtons = !state;
            ShowUpInfoPanel = !state;
            // Closing skills with unsaved changes, and no pending wait on help 15, opens dialog
            // type 6. That request lands on panel 2 while ShowWindow is still true, so it is
            // queued and opens during the drain below.
            if (!state && mSkills.isChanged && !mHelp.WaitResponseHelpId_15)
                enabledDialogPanel(6);
            if (state)
                sound = "ClickSkill";
            IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.ChangeStateWindow, indexPanel, state);
            // The checks are nested: a SavePoint below 18 hides upgrade element 3, and a SavePoint
            // below 14 also hides elements 0 to 2. Nothing here shows them again.
            if (state && IslandWorld.SavePoint < 18)
            {
                mSkillsUpgrade[3].SetActiveRecursively(false);
                if (IslandWorld.SavePoint < 14)
                {
                    mSkillsUpgrade[0].SetActiveRecursively(false);
                    mSkillsUpgrade[1].SetActiveRecursively(false);
                    mSkillsUpgrade[2].SetActiveRecursively(false);
                }
            }
            break;
        case 13:
            if (state)
                sound = "ClickTeleport";
            IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.ChangeStateWindow, indexPanel, state);
            break;
        case 14:
            if (state)
                sound = "ClickSwords";
            IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.ChangeStateWindow, indexPanel, state);
            break;
        case 15:
            // Options pauses a running battle, or pauses the world when no battle is starting. On
            // close it undoes whichever pause applies, then checks for changed options.
            if (state)
            {
                if (Battle.isPlay && !infoBattle.isPause)
                    infoBattle.isPause = true;
                else if (!Battle.Starting)
                    isPauseWorld = true;
            }
            else
            {
                if (Battle.isPlay && infoBattle.isPause)
                    infoBattle.isPause = false;
                else if (!Battle.Starting)
                    isPauseWorld = false;
                Player.isCheckChangedOptions(false);
                mOptions.isOpenWindow = false;
            }
            break;
        case 16:
            if (state)
                sound = "GetLevel";
            break;
        // On close, the award counters for the two listed keys are updated. On open, input is
        // blocked for 2 s.
        case 19:
            enabledPanelCollections = state;
            if (Battle.isPlay)
                infoBattle.isPause = false;
            if (state)
                InputControl.BlockedTime = Time.realtimeSinceStartup + 2f;
            else
                mAwards.UpdateCounter(new string[] {"СОБИРАТЕЛЬ", "ИСКАТЕЛЬ"});
            break;
        case 20:
            // Closing help during battle with idLastOpen below 3 chains to the next help page
            // instead. For example, idLastOpen 1 reopens panel 20 with page 2, or closes it if
            // updateInfo rejects that page.
            if (!state && Battle.isPlay && mHelp.idLastOpen < 3)
            {
                enabledHelpId = mHelp.idLastOpen + 1;
            }
            else
            {
                mHelp.isShow = state;
                if (state)
                    sound = "ShowHelp";
                else
                    mHelp.updateInfoClose();
            }
            break;
        case 21:
            ShowMainPanelButtons = !state;
            ShowUpInfoPanel = !state;
            IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.ChangeStateWindow, indexPanel, state);
            if (state)
                sound = "ClickAchiev";
            break;
        case 22:
            ShowMainPanelButtons = !state;
            ShowUpInfoPanel = !state;
            if (state)
                sound = "ClickAchiev";
            break;
        case 23:
            // The story window switches the input mode to Story and back to None.
            InputControl.myWindow = state ? InputControl.TypeWindowCurrent.Story : InputControl.TypeWindowCurrent.None;
            break;
        case 24:
            // The almanach only pauses and unpauses a battle that is being played. The world is
            // not paused.
            if (state)
            {
                if (Battle.isPlay && !infoBattle.isPause)
                    infoBattle.isPause = true;
            }
            else if (Battle.isPlay && infoBattle.isPause)
            {
                infoBattle.isPause = false;
            }
            break;
        case 25:
            if (state)
            {
                // The award popup blocks input for 2 s so that an ongoing click does not dismiss
                // it at once.
                InputControl.BlockedTime = Time.realtimeSinceStartup + 2f;
                sound = "GetAchiev";
                if (Battle.isPlay && !infoBattle.isPause)
                    infoBattle.isPause = true;
            }
            else if (Battle.isPlay && infoBattle.isPause)
            {
                infoBattle.isPause = false;
            }
            break;
        }
        SoundManager.PlayOneShot("GUISounds", sound);
        // When a panel with a TweenPosition closes, its parent snaps back to the tween's start
        // position, so the next opening animates from the same place.
        if (!state && myWindowGameProcessing[indexPanel].isTweenPosition != null)
            myWindowGameProcessing[indexPanel].myParent.transform.localPosition = myWindowGameProcessing[indexPanel].isTweenPosition.from;
        // Any opening hides the tooltip. Closing a non-overlay window clears ShowWindow and opens
        // at most one queued panel. That nested call sets ShowWindow again, so any remaining
        // entries wait for the next close.
        if (state)
        {
            mHelpPromt.Hide();
        }
        else if (!isOverlay)
        {
            ShowWindow = false;
            if (delayedIndexWindowOpen.Count > 0)
                SetStatePanel(delayedIndexWindowOpen.Dequeue(), true);
        }
    }

    [SerializeField]
    private GameObject panelDebugGUI;
    [SerializeField] private bool LoadDebugKey;
    /// <summary>
    /// When LoadDebugKey is false, debug is always on. Otherwise debug is on only if the first
    /// Int32 of debug.dat in the data folder equals the constant. A missing file gives false, and a
    /// file shorter than 4 bytes makes ReadInt32 throw.
    /// </summary>
    private bool DebugKey
    {
        get {
            if (!LoadDebugKey)
                return true;
            string path = Application.dataPath + "/debug.dat";
            if (System.IO.File.Exists(path))
            {
                using (System.IO.BinaryReader bi = new System.IO.BinaryReader(System.IO.File.Open(path, System.IO.FileMode.Open)))
                {
                    bool result = 31415926 == bi.ReadInt32();
                    bi.Close();
                    return result;
                }
            }
            return false;
        }
    }

    public bool showTeleport;

    [SerializeField] private UISprite iconGetArtefact;
    [SerializeField] private UILabel labelGetArtefact;
    [SerializeField] private UILabel titleGetArtefact;

    [SerializeField] private UISprite iconGetAward;
    [SerializeField] private UILabel labelGetAward;
    [SerializeField] private UILabel labelGetAwardTitle;

    [SerializeField] private GameObject _lastWinMessage;

    /// <summary>
    /// Does nothing when the state is unchanged. A request to show the message while
    /// Battle.Starting is true is dropped.
    /// </summary>
    public static bool lastWinMessage
    {
        set {
            if (use._lastWinMessage.active != value)
            {
                if (value && Battle.Starting)
                    return;
                use._lastWinMessage.SetActiveRecursively(value);
            }
        }
    }

    [SerializeField] private GameObject _panelDebug;
    [SerializeField] private UILabel _txtButtonpanelDebug;
    public static bool PanelDebug
    {
        get {
            return use.panelDebug;
        }
        set {
            use.panelDebug = value;
        }
    }

    /// <summary>
    /// Reads and writes the debug panel's active state and keeps the toggle button caption in step
    /// with it.
    /// </summary>
    private bool panelDebug
    {
        get {
            return _panelDebug.active;
        }
        set {
            _panelDebug.SetActiveRecursively(value);
            _txtButtonpanelDebug.text = value ? "H." : "S.";
        }
    }

    /// <summary>
    /// Moves the panel along y (-35 shown, 500 hidden) instead of deactivating it, so its objects
    /// stay active.
    /// </summary>
    public static bool ShowUpInfoPanel
    {
        set {
            Transform panel = use.UpPanelInfo;
            Vector3 pos = panel.localPosition;
            pos.y = value ? -35f : 500f;
            panel.localPosition = pos;
        }
    }

    /// <summary>
    /// Moves the bottom button bar to y -383 to show it or -550 to hide it. The bar is never
    /// deactivated.
    /// </summary>
    public static bool ShowMainPanelButtons
    {
        set {
            Transform panel = use.DownPanelButtons;
            Vector3 pos = panel.localPosition;
            pos.y = value ? -383f : -550f;
            panel.localPosition = pos;
        }
    }

    /// <summary>
    /// Entering combat sets Stopped and disables the world camera before anything else. Leaving
    /// combat enables them again only after the HUD, objects and clouds are restored. The clouds
    /// move to y 282.4 in combat and back to the origin outside it.
    /// </summary>
    public static bool ToCombat
    {
        set {
            if (value)
            {
                Stopped = true;
                msCamera.world.enabled = false;
            }
            ShowMainPanelButtons = !value;
            if (use.combatDeActiveObject != null)
            {
                for (int count = use.combatDeActiveObject.Length, i = 0; i < count; i++)
                    use.combatDeActiveObject[i].SetActiveRecursively(!value);
            }
            use.Clouds.position = value ? new Vector3(0f, 282.4f, 0f) : Vector3.zero;
            if (!value)
            {
                Stopped = false;
                msCamera.world.enabled = true;
            }
        }
    }

    public static bool enabledPanelBuilding
    {
        set {
            use._enabledPanelBuilding(value);
        }
    }

    /// <summary>
    /// Control is enabled by clearing Stopped and enabling the game GUI state on msCamera, and
    /// disabled by the reverse.
    /// </summary>
    public static bool ActiveControl
    {
        set {
            Stopped = !value;
            msCamera.StateGameGUI = value;
        }
    }

    /// <summary>
    /// Opening refreshes the almanach pages first. Closing goes ahead only if panel 24 is actually
    /// active, so a redundant close plays no sound.
    /// </summary>
    public static bool enabledAlmanach
    {
        set {
            if (value)
                mAlmanach.updateInfoPages();
            else if (!value && !isActivePanel(24))
                return;
            use.SetStatePanel(24, value);
        }
    }

    public static bool enabledTurretRadialMenu
    {
        set {
            use.SetStatePanel(10, value);
        }
    }

    public static bool enabledTraider
    {
        set {
            use.SetStatePanel(7, value);
        }
    }

    /// <summary>
    /// Records activeWindowName so that closing the sale panel (8) can return to this window.
    /// </summary>
    public static bool enabledStorage
    {
        set {
            if (value)
            {
                mStorage.updateCells();
                activeWindowName = "Storage";
            }
            use.SetStatePanel(1, value);
        }
    }

    /// <summary>
    /// Refreshes shop cells and records "Shop" in activeWindowName before opening panel 0.
    /// </summary>
    public static bool enabledShop
    {
        set {
            if (value)
            {
                mShop.updateCells();
                activeWindowName = "Shop";
            }
            use.SetStatePanel(0, value);
        }
    }

    /// <summary>
    /// mVehicle.Show is set for both open and close. The cells are refreshed only when opening.
    /// </summary>
    public static bool enabledVehicle
    {
        set {
            mVehicle.Show = value;
            if (value)
                mVehicle.updateCells();
            use.SetStatePanel(6, value);
        }
    }

    public static bool enabledTeleport
    {
        set {
            if (value)
                mTeleport.updateCells();
            use.SetStatePanel(13, value);
        }
    }

    public static bool enabledSkills
    {
        set {
            if (value)
                mSkills.updateCells();
            use.SetStatePanel(12, value);
        }
    }

    public static bool enabledCollections
    {
        set {
            if (value)
                mCollections.updateCells();
            use.SetStatePanel(21, value);
        }
    }

    public static bool enabledAwards
    {
        set {
            if (value)
                mAwards.updateCells();
            use.SetStatePanel(22, value);
        }
    }

    /// <summary>
    /// A non-negative value selects that quest and opens panel 27. Any negative value closes it.
    /// </summary>
    public static int indexQuestOpen
    {
        set {
            if (value > -1)
            {
                mQuest.indexRun = value;
                use.SetStatePanel(27, true);
            }
            else
            {
                use.SetStatePanel(27, false);
            }
        }
    }

    /// <summary>
    /// The &amp;&amp; stops updateInfo from being called for negative ids. Panel 20 opens only when
    /// the id is at least 0 and updateInfo returns true, and closes in every other case.
    /// </summary>
    public static int enabledHelpId
    {
        set {
            if (value > -1 && mHelp.updateInfo(value))
                use.SetStatePanel(20, true);
            else
                use.SetStatePanel(20, false);
        }
    }

    /// <summary>
    /// Opening is refused only when a battle is starting but not yet being played. Closing always
    /// goes through.
    /// </summary>
    public static bool enabledMenuOptions
    {
        get {
            return isActivePanel(15);
        }
        set {
            if (value)
            {
                bool canOpen = Battle.Starting && Battle.isPlay || !Battle.Starting;
                if (!canOpen)
                    return;
                mOptions.updateState = value;
            }
            use.SetStatePanel(15, value);
        }
    }

    /// <summary>
    /// Fills the artefact popup with the given sprite name and text, then opens panel 19.
    /// </summary>
    public static void enabledGetArtefact (string id, string text)
    {
        use.iconGetArtefact.spriteName = id;
        use.labelGetArtefact.text = text;
        use.titleGetArtefact.text = LangXML.Label(231);
        use.SetStatePanel(19, true);
    }

    public static void enabledGetAward (string icon, string text)
    {
        use.iconGetAward.spriteName = icon;
        use.labelGetAward.text = text;
        use.labelGetAwardTitle.text = LangXML.Label(568);
        use.SetStatePanel(25, true);
    }

    [SerializeField] private UICamera nGui;
    [SerializeField] private Camera cGui;

    private void Awake ()
    {
        StartInit();
    }

    /// <summary>
    /// use is assigned first so that static members called during the window inits below can reach
    /// this instance. Each cast expects the script type at that index; a different type makes 'as'
    /// return null and the StartInit call throw.
    /// </summary>
    private void StartInit ()
    {
        use = this;
        msCamera.SetGameGUI(cGui, nGui);
        CountPanel = myWindowGameProcessing.Length;
        (myWindowGameProcessing[0].myScript as mShop).StartInit();
        (myWindowGameProcessing[1].myScript as mStorage).StartInit();
        (myWindowGameProcessing[2].myScript as ActionDialogPanel).StartInit();
        (myWindowGameProcessing[6].myScript as mVehicle).StartInit();
        (myWindowGameProcessing[8].myScript as mSale).StartInit();
        (myWindowGameProcessing[9].myScript as mInfoBuild).StartInit();
        (myWindowGameProcessing[12].myScript as mSkills).StartInit();
        (myWindowGameProcessing[13].myScript as mTeleport).StartInit();
        (myWindowGameProcessing[15].myScript as mOptions).StartInit();
        (myWindowGameProcessing[16].myScript as mLevelInfo).StartInit();
        (myWindowGameProcessing[20].myScript as mHelp).StartInit();
        (myWindowGameProcessing[21].myScript as mCollections).StartInit();
        (myWindowGameProcessing[22].myScript as mAwards).StartInit();
        (myWindowGameProcessing[23].myScript as mStory).StartInit();
        (myWindowGameProcessing[27].myScript as mQuest).StartInit();
        // Starts with an empty queue, so no opening is left pending from before.
        delayedIndexWindowOpen = new Queue <int> ();
        // Without the debug key, the debug GUI is destroyed. With it, an FPS component is added to
        // this object.
        DebugMode = DebugKey;
        if (!DebugMode)
            Destroy(panelDebugGUI);
        else
            gameObject.AddComponent<FPS>();
        // Slots 0 to 5 get the consecutive labels 687 to 692. The others are set one by one, so
        // the serialized array must hold at least 19 labels.
        for (int i = 0; i < 6; i++)
            txtLocalizeDownPanelButtons[i].text = LangXML.Label(687 + i);
        txtLocalizeDownPanelButtons[6].text = LangXML.Label(99);
        txtLocalizeDownPanelButtons[7].text = LangXML.Label(438);
        txtLocalizeDownPanelButtons[8].text = LangXML.Label(434);
        txtLocalizeDownPanelButtons[9].text = LangXML.Label(435);
        txtLocalizeDownPanelButtons[10].text = LangXML.Label(439);
        txtLocalizeDownPanelButtons[11].text = LangXML.Label(462);
        txtLocalizeDownPanelButtons[12].text = LangXML.Label(464);
        txtLocalizeDownPanelButtons[13].text = LangXML.Label(712);
        txtLocalizeDownPanelButtons[14].text = LangXML.Label(722);
        txtLocalizeDownPanelButtons[15].text = LangXML.Label(153);
        txtLocalizeDownPanelButtons[16].text = LangXML.Label(744);
        txtLocalizeDownPanelButtons[17].text = LangXML.Label(780);
        txtLocalizeDownPanelButtons[18].text = LangXML.Label(781);
        mAlmanach.Localize(almanach);
        messageControl.StartInit();
        toolTip.StartInit();
        // Set last, after all windows and localization are ready.
        isStarting = true;
    }

    /// <summary>
    /// Toggles the exit panel only when its active state actually changes.
    /// </summary>
    public static bool panelExit
    {
        set {
            if (use.exitPanel.active != value)
                use.exitPanel.SetActiveRecursively(value);
        }
    }

    public static string txtMoney
    {
        set {
            use.myMoneyTxt.text = value;
        }
    }

    public static int txtReagent
    {
        set {
            use.myReagentTxt.text = value.ToString();
        }
    }

    /// <summary>
    /// Forwards the experience total to _txtExp, which updates the level, the slider and the rank.
    /// </summary>
    public static int txtExp
    {
        set {
            use._txtExp = value;
        }
    }

    /// <summary>
    /// For example, level 17 returns 2, because 15 &lt;= 17 &lt; 20. A level below 1 matches no
    /// entry and returns 0.
    /// </summary>
    private int RankNamePlayer (
    int lvl)
    {
        int rank = 0;
        for (int i = 0; i < indexRankUpdate.Length; i++)
        {
            if (lvl >= indexRankUpdate[i])
                rank = i;
        }
        return rank;
    }

    private int LevelPlayer (
    int exp)
    {
        // Returns the first index from 1 whose threshold is at least exp; exp above every
        // threshold returns the bracket past the last one.
        for (int count = levelNewRank.Length, i = 1; i < count; i++)
        {
            // With thresholds {0, 100, 300}: exp 50 returns 1, exp 300 returns 2, and exp 400
            // returns 3.
            if (exp <= levelNewRank[i])
                return i;
        }
        return levelNewRank.Length;
    }

    /// <summary>
    /// With thresholds {0, 100, 300} and exp 150, LevelPlayer returns 2, so Player.Level becomes 1
    /// and progress = (150-100)/(300-100) = 0.25. Exp 50 also gives level 1 but with progress 0.
    /// Exp 400 gives level 2 with progress 0.
    /// </summary>
    private int _txtExp
    {
        set {
            int oldLevel = Player.Level;
            int level = LevelPlayer(value);
            Player.Level = level > 1 ? level - 1 : 1;
            float progress = level > 1 && level < levelNewRank.Length ? (value - levelNewRank[level - 1]) / (levelNewRank[level] - levelNewRank[level - 1]) : 0f;
            indicatorLevel.sliderValue = progress;
            level = Player.Level;
            myLevelTxt.text = LangXML.Label(6) + " " + level;
            // Only a real increase outside save loading opens the level-up panel (16) and plays
            // effect 3. Otherwise the current rank is only stored in mLevelInfo.
            if (oldLevel < level && !Player.isApplySave)
            {
                enabledNewLevelInfo(level, 1, RankNamePlayer(level));
                PlayEffect(3, 0);
            }
            else
            {
                mLevelInfo.indexCurrentRank = RankNamePlayer(level);
            }
        }
    }

    /// <summary>
    /// Slides the quest icon list between x -32 (shown) and x 100 (hidden), keeping y and z
    /// unchanged.
    /// </summary>
    public static bool isShowPanelIconQuest
    {
        set {
            use.panelListIconQuests.localPosition = value ? new Vector3(-32f, -180f, -40f) : new Vector3(100f, -180f, -40f);
        }
    }

    public static bool isShowPanelNewEntity
    {
        set {
            use.panelListNewEntity.localPosition = value ? new Vector3(70.3064f, -248.3141f, -40f) : new Vector3(-370.3064f, -248.3141f, -40f);
        }
    }

    public static void ActivatePanelGameButtons (
    string nameButton)
    {
        use.buttonsDownPanel.Activate(nameButton, true);
    }

    public static void DeActivatePanelGameButtons ()
    {
        use.buttonsDownPanel.Activate("All", false);
    }

    /// <summary>
    /// The value argument means something different for each index: an emit count for 2 and 6, an
    /// on/off flag for 1 and 4, and nothing for the rest. Index 4 also drives effects[5]. Indexes
    /// 12 to 14 first make sure passive icons 0 to 2 are shown. Unlisted indexes do nothing.
    /// </summary>
    public static void PlayEffect (
    int index,
    int value)
    {
        switch (index)
        {
        case 0:
            use.effects[index].Play(true);
            break;
        case 1:
            // Emission is on only while the "Skills" button is active and value is positive.
            use.effects[index].enableEmission = use.buttonsDownPanel.isActivate("Skills") && value > 0;
            break;
        case 2:
        case 6:
            use.effects[index].Emit(value);
            break;
        case 3:
            use.effects[index].Play(true);
            break;
        case 4:
            if (value > 0)
            {
                use.effects[index].Play(true);
                use.effects[5].Play(true);
            }
            else
            {
                use.effects[index].Stop(true);
                use.effects[5].Stop(true);
            }
            break;
        case 12:
        case 13:
        case 14:
            int iconIndex = index - 12;
            if (!use.skillPassiveDragonIcons[iconIndex].active)
                use.skillPassiveDragonIcons[iconIndex].SetActiveRecursively(true);
            use.effects[index].Play(true);
            break;
        case 15:
            use.effects[index].Emit(1);
            break;
        }
    }


    public sWin ()
    {
    }
    /// <summary>
    /// One window entry: its script, its root object and a cached TweenPosition.
    /// </summary>
    [System.Serializable]
    private class StructSystems
    {
        [SerializeField] private string nameWindow;
        public MonoBehaviour myScript;
        public GameObject myParent;
        private TweenPosition _isTweenPosition;
        private bool updateInfo;

        /// <summary>
        /// The component is looked up once, and the updateInfo flag stops repeated lookups even
        /// when the result is null.
        /// </summary>
        public TweenPosition isTweenPosition
        {
            get {
                if (!updateInfo)
                {
                    updateInfo = true;
                    _isTweenPosition = myParent.GetComponent<TweenPosition>();
                }
                return _isTweenPosition;
            }
        }

        /// <summary>
        /// Reads false when myParent is missing. The setter does nothing in that case.
        /// </summary>
        public bool Actived
        {
            get {
                return myParent != null ? myParent.active : false;
            }
            set {
                if (myParent)
                    myParent.SetActiveRecursively(value);
            }
        }
    }
    /// <summary>
    /// Sets up the action dialog for selling the object, then opens panel 2 and switches input to
    /// ActiveAction.
    /// </summary>
    public static void enabledSaleObject (int type, GameObject sellObject, int Cost)
    {
        ActionDialogPanel.use.initPanel(type, sellObject, Cost);
        ActivatedPanel(2);
        InputControl.myWindow = InputControl.TypeWindowCurrent.ActiveAction;
    }
    /// <summary>
    /// Clears the dialog and stores a money cost before building form type, so the dialog starts
    /// from a reset state.
    /// </summary>
    public static void enabledDialogPanel (int type, int value)
    {
        ActionDialogPanel.Clear();
        ActionDialogPanel.saveValueCost = value;
        ActionDialogPanel.saveTypeCost = GameResources.Money;
        ActionDialogPanel.use.initPanel(type);
        ActivatedPanel(2);
        InputControl.myWindow = InputControl.TypeWindowCurrent.ActiveAction;
    }

    public static void enabledDialogPanel (int type)
    {
        ActionDialogPanel.Clear();
        ActionDialogPanel.use.initPanel(type);
        ActivatedPanel(2);
        InputControl.myWindow = InputControl.TypeWindowCurrent.ActiveAction;
    }

    /// <summary>
    /// Stores the connection cost and resource type and selects form 1 before opening panel 2.
    /// </summary>
    public static void enabledConnectedIsland (
    int CostConnected,
    GameResources CostType)
    {
        ActionDialogPanel.Clear();
        ActionDialogPanel.saveValueCost = CostConnected;
        ActionDialogPanel.saveTypeCost = CostType;
        ActionDialogPanel.initFormaPanel = 1;
        ActivatedPanel(2);
    }

    /// <summary>
    /// The assigned value is not read. Any assignment opens the dialog in form 2. The two setters
    /// below behave the same way with forms 7 and 8.
    /// </summary>
    public static bool enableRepairObject
    {
        set {
            ActionDialogPanel.initFormaPanel = 2;
            ActivatedPanel(2);
            InputControl.myWindow = InputControl.TypeWindowCurrent.ActiveAction;
        }
    }

    public static bool enableSailObject
    {
        set {
            ActionDialogPanel.initFormaPanel = 7;
            ActivatedPanel(2);
            InputControl.myWindow = InputControl.TypeWindowCurrent.ActiveAction;
        }
    }

    public static bool enableToTravel
    {
        set {
            ActionDialogPanel.initFormaPanel = 8;
            ActivatedPanel(2);
            InputControl.myWindow = InputControl.TypeWindowCurrent.ActiveAction;
        }
    }

    public static void enabledNewLevelInfo ()
    {
        use.SetStatePanel(16, false);
    }

    /// <summary>
    /// Fills the level info first so that panel 16 shows the new data when it opens.
    /// </summary>
    public static void enabledNewLevelInfo (
    int level,
    int star,
    int rank)
    {
        mLevelInfo.updateInfo(level, star, rank);
        use.SetStatePanel(16, true);
    }

    /// <summary>
    /// The panel is activated before init runs, so init works on an active panel.
    /// </summary>
    public static void enableInfoBuild (
    initInfoBuild initdata)
    {
        use.SetStatePanel(9, true);
        mInfoBuild.init(initdata);
    }

    public static void disableInfoBuild ()
    {
        use.SetStatePanel(9, false);
    }

    public static void ActivatedPanel (
    int indexPanel)
    {
        use.SetStatePanel(indexPanel, true);
    }

    public static void ActivatedPanel (
    int indexPanel,
    Vector3 setPos)
    {
        use.setPosWindow(indexPanel, setPos);
        use.SetStatePanel(indexPanel, true);
    }

    /// <summary>
    /// Unlike calling SetStatePanel directly, this also resets the input mode to None.
    /// </summary>
    public static void DisablePanel (
    int indexPanel)
    {
        use.SetStatePanel(indexPanel, false);
        InputControl.myWindow = InputControl.TypeWindowCurrent.None;
    }

    /// <summary>
    /// Places the window at a world point and applies a fixed local offset with z = -200. It then
    /// converts the window's position to screen space, clamps it with maxRatioRadialMenu and moves
    /// it back to world space only if clamping changed it.
    /// </summary>
    private void setPosWindow (int indexPanel, Vector3 setPos)
    {
        Transform window = myWindowGameProcessing[indexPanel].myParent.transform;
        window.position = setPos;
        Vector3 localPos = window.localPosition;
        localPos.z = -200f;
        localPos.x += 7.39f;
        localPos.y += 31.3f;
        window.localPosition = localPos;
        Vector3 screenPos = msCamera.ScreenPoint(window.position);
        bool isOffsetUpY = false;
        if (isOffsetCorrectAspectRatio(ref screenPos, maxRatioRadialMenu, ref isOffsetUpY))
        {
            Vector3 worldPos = msCamera.WorldPoint(screenPos);
            window.position = worldPos;
        }
    }

    /// <summary>
    /// Clamps x to [width*(1-maxRatio), width*maxRatio], and y the same way with height. For
    /// example, width 800 and ratio 0.75 clamp x = 700 to 600 and return true. Only the upper y
    /// clamp sets isOffsetUpY, and it is never reset here. z is left unchanged.
    /// </summary>
    public static bool isOffsetCorrectAspectRatio (
    ref Vector3 posScreen,
    float maxRatio,
    ref bool isOffsetUpY)
    {
        bool isOffset = false;
        float width = Screen.width;
        float height = Screen.height;
        if (posScreen.x > width * maxRatio)
        {
            isOffset = true;
            posScreen.x = width * maxRatio;
        }
        else if (posScreen.x < width * (1f - maxRatio))
        {
            isOffset = true;
            posScreen.x = width * (1f - maxRatio);
        }
        if (posScreen.y > height * maxRatio)
        {
            isOffset = true;
            posScreen.y = height * maxRatio;
            isOffsetUpY = true;
        }
        else if (posScreen.y < height * (1f - maxRatio))
        {
            isOffset = true;
            posScreen.y = height * (1f - maxRatio);
        }
        return isOffset;
    }

    public static bool isActivePanel (
    int index)
    {
        return use._isActivePanel(index);
    }

    private bool _isActivePanel (
    int index)
    {
        return myWindowGameProcessing[index].Actived;
    }

    /// <summary>
    /// Returns on the first active index. An empty argument list returns false, and every index
    /// must be valid.
    /// </summary>
    public static bool atLeastOneActive (params int[] stateControl)
    {
        for (int count = stateControl.Length, i = 0; i < count; i++)
        {
            if (use.myWindowGameProcessing[stateControl[i]].Actived)
                return true;
        }
        return false;
    }

    public static bool atLeastOneShow
    {
        get {
            return use._atLeastOneShow;
        }
    }

    /// <summary>
    /// Scans every panel, overlays included.
    /// </summary>
    public bool _atLeastOneShow
    {
        get {
            for (int i = 0; i < CountPanel; i++)
            {
                if (myWindowGameProcessing[i].Actived)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Closes each active panel in index order through DisablePanel. A close can drain the queue
    /// and open a waiting panel, which this same loop closes again only if its index is higher than
    /// the current one.
    /// </summary>
    public static void CloseCurrentWindow ()
    {
        for (int i = 0; i < CountPanel; i++)
        {
            if (use._isActivePanel(i))
                DisablePanel(i);
        }
    }

    private void _enabledPanelBuilding (bool value)
    {
    }
}
