/*
 * Turns left-button presses and releases into game actions. Each frame Update first gives a turret
 * radial menu in battle the press, then a UI raycast against maskNGUI, and only if that hits
 * nothing a world raycast whose hit layer is remembered in _typeGetInput. UI hits act at once: the
 * collider name is split into a two-letter prefix and a numeric suffix, and the prefix chooses a
 * window. World hits wait for the release and act only if it comes within maximumPeriodTouch
 * seconds. Static fields hold the touched island, decor element, slider state and input block time
 * for other classes to read or set.
 */
using UnityEngine;

// Управление нажатиями и перемещениями в игре

public class InputControl : MonoBehaviour
{ 
    /// <summary>
    /// Parsed form of a UI collider name such as "Bt_18": the first two characters become Prefix,
    /// the text after the third character goes through myTools.IntNoCorrect into Suffix, and the
    /// character at index 2 is skipped.
    /// </summary>
    public struct pTouch
    {
        public string Prefix;
        public int Suffix;

        /// <summary>
        /// Always clears first, so a name of three characters or fewer leaves Prefix empty and
        /// Suffix -1, and no data from the last press survives. Example: "Ac_2" has length 4 and
        /// gives Prefix "Ac" with the IntNoCorrect result of "2".
        /// </summary>
        public void Add(string colliderName)
        {
            int tLen = colliderName.Length;

            Clear();

            if (tLen > 3)
            {
                Prefix = colliderName.Substring(0, 2);
                // Prefix always has exactly two characters, so a prefix string of any other length
                // can never match in Compare.
                Suffix = myTools.IntNoCorrect(colliderName.Substring(3, tLen - 3));
            }
        }

        private void Clear()
        {
            Prefix = string.Empty;
            // -1 marks an empty or unparsed touch, and both Compare overloads reject it.
            Suffix = -1;
        }

        /// <summary>
        /// True only when Prefix equals the given string and Suffix is not -1. string.Equals
        /// returns false for a null argument, so any PrefixWindowGame entry left null never
        /// matches.
        /// </summary>
        public bool Compare(string indif)
        {
            return (Prefix.Equals(indif) && Suffix > -1);
        }   // Сравнить входящие данные       

        /// <summary>
        /// Same test against several prefixes; true as soon as any one matches. An empty array
        /// gives false.
        /// </summary>
        public bool Compare(params string[] indif)
        {
            for (int i = 0; i < indif.Length; i++)
            {
                if (Prefix.Equals(indif[i]) && Suffix > -1) { return true; }
            }

            return false;
        }   // Сравнить входящие данные
    }

    public static Fabric currentBuilding;        // Здание на которое было совершено нажатие

    [System.Serializable]
    public class PrefixWindowGame
    {
        public string CloseWindow = null;           // Закрытие окна
        public string Battle = "Bt";                // Действия в боевке
        public string Teleport = "Tl";              // Окно телепорта
        public string Options = "Op";               // Окно настроек
        public string InputDownPanel = null;        // Нажатие кнопки в нижней панели      
        public string InputShop = null;             // Ввод в магазине    
        public string InputTabShop = null;          // Вкладки в магазине 
        public string GUIInGame = null;             // Игровые кнопки
        public string Training = null;              // Тренировка
        public string UseStorage = null;            // Нажатие на кнопку склада
        public string BuyStorage = null;            // Покупка из склада
        public string ActiveGame = null;            // Активные действие в GUI игры
        public string ActiveGameElements = null;    // Активные действие в магазине
        public string Skills = "Sk";                // Активные действия в меню способностей
        public string Quest = "Qs";                 // Активные действия в окне квестов
        public string Kitchen = null;               // Кухня
        public string Almanach = "Al";              // Альманах
        public string ActiveAction = "Ac";          // Ввод в окне действия
        public string ManCommands = null;           // Команды человеку
        public string Vehicle = "Ct";               // Машина
        public string Traiding = "Tc";              // Торговля
        public string InfoBuild = "Ib";             // Информация о характеристиках домика
        public string SignalGun = null;             // Сигнальная пушка (Рост)
        public string InputArrow = null;            // Стрелки выбора (Рост)
        public string Debug = "Db";                 // Окно отладки
    }

    public enum TypeWindowCurrent
    {
        Shop = 0, Storage = 1, Kitchen = 2, ManCommands = 3, CarCommands = 4,
        ActiveAction = 5, Story = 6, None = -1
    }  // Тип открытого окна

    /// <summary>
    /// Static and never read or written by the methods in this class.
    /// </summary>
    public static TypeWindowCurrent myWindow = TypeWindowCurrent.None;

    public static int indexSetBuildFromShop = -1;
    /// <summary>
    /// -1 means no slider. Any value of 0 or more makes DraggableInGameElements call
    /// mSale.UpdateSlider on every frame. InputGUIElements sets it to 0 or -1.
    /// </summary>
    public static int SliderInfoSale = -1;
    /// <summary>
    /// Collider name of the decor part hit on layer 28. It is one of the three values that
    /// correctInitDecorElement requires.
    /// </summary>
    public static string nameInputDecorElement = string.Empty;
    public PrefixWindowGame PrefixTouch;

    /// <summary>
    /// Kind of world hit that ClickInIslandWorld finds on press. TouchActiveControl acts on it at
    /// release.
    /// </summary>
    private enum typeHit
    {
        Build = 0, GUIIcon = 1, TapGUIGame = 2, None = 3, MoveObject = 4,
        Envir = 5, Dragon = 6, Decor = 7, StateObject = 8, IslandWorld = 9,
        Battle = 10, EnvironmentIslandWorld = 11
    }

    /// <summary>
    /// Layer mask for both UI raycasts, the one in ControlTouchGUI and the one in the turret menu.
    /// Neither raycast has a distance limit.
    /// </summary>
    public LayerMask maskNGUI;           // Используется для выбора активных кнопок NGUI
    private float currentTime;           // Текущее время
    /// <summary>
    /// Static, so any code can pause input by setting a future realtimeSinceStartup value. Until
    /// then Update stops right after the pending-save check.
    /// </summary>
    public static float BlockedTime;     // Время, до которого ввод заблокирован

    Vector3 posCursor = Vector3.zero;
    /// <summary>
    /// Deadline for a tap: press time plus maximumPeriodTouch. A release after it does not dispatch
    /// the world action.
    /// </summary>
    private float timeLast;
    /// <summary>
    /// Mask for the world raycast. Only hits on layers 19, 21, 22, 23, 25, 28 and 29 are acted on,
    /// and any other layer gives typeHit.None.
    /// </summary>
    public LayerMask maskInput = (LayerMask)(1 << 8);
    /// <summary>
    /// Set on press and read on release. EndedTouch puts it back to None after every release.
    /// </summary>
    private typeHit _typeGetInput = typeHit.None;
    private Ray _ray;
    /// <summary>
    /// Shared hit info, written by the turret-menu raycasts and by ControlTouchGUI.
    /// </summary>
    private RaycastHit _infoHit;

    /// <summary>
    /// Object stored by the last world hit. Neither EndedTouch nor a new miss clears it, so it
    /// keeps its old reference until another hit replaces it.
    /// </summary>
    private GameObject TouchObject = null;
    private Transform TouchTransform = null;

    private RaycastHit outInfoHit;

    private Vector3 touchIn;

    /// <summary>
    /// The Icon, Envir and BattleObject components looked up on press, so the release can call
    /// Click without another raycast.
    /// </summary>
    private Icon tapIconGame;
    private Envir tapEnvirGame;
    private BattleObject tapBattleObject;

    /// <summary>
    /// The decor root stored here is the grandparent of the collider that was hit on layer 28.
    /// </summary>
    public static GameObject parentDecor = null;                 // Объект - родитель декора
    public static GameObject elementDecor = null;                // Текущий объект-декор

    /// <summary>
    /// Island from the last layer-25 hit. TouchActiveControl uses it, and so does button "Ac"
    /// suffix 2.
    /// </summary>
    public static Island islandObj = null;                       // Объект, на котором закончил вести дракон
    public static AirDragon currentDragon = null;                // Дракон кликнул

    /// <summary>
    /// Greatest number of seconds between press and release that still counts as a tap.
    /// </summary>
    private float maximumPeriodTouch = 0.3f;

    /// <summary>
    /// Layer 29 only. The rally-point raycast in isInputBattleMenuTurret uses it.
    /// </summary>
    public LayerMask layerBattle = (LayerMask)(1 << 29);

    /// <summary>
    /// Filled in place by ControlTouchGUI on each UI hit and then passed by value to
    /// InputGUIElements.
    /// </summary>
    private pTouch MyInfo = new pTouch();

    // Игрок перемещает объекты
    public static bool movedState = false;
    /// <summary>
    /// A getter with side effects. While a battle is playing and the turret radial menu is on, it
    /// handles the press itself and returns true, so Update does no other handling, even when
    /// nothing is hit. Otherwise it returns false.
    /// </summary>
    private bool isInputBattleMenuTurret
    {
        get
        {
            if (Battle.isPlay && sWin.enabledRadialMenuTurret)
            {
                posCursor = Input.mousePosition;

                // When an arcane pillar is selected, a world-camera ray on layerBattle, up to 1000
                // units long, is tried first. A hit on a RallyPoint clicks it, closes the menu and
                // ends the handling.
                if (Turret.selectedArcanePillar != null)
                {
                    // Для понимания, какая башня выбрана, проверить, выбранный ли в башне пьедестал
                    _ray = msCamera.world.ScreenPointToRay(posCursor);

                    // Проверяем нажатие по камням
                    if (Physics.Raycast(_ray, out _infoHit, 1000f, layerBattle))
                    {
                        RallyPoint tRally = _infoHit.collider.GetComponent<RallyPoint>();

                        if (tRally != null)
                        {
                            tRally.Click();
                            sWin.enabledTurretRadialMenu = false;
                            return true;
                        }
                    }
                }

                _ray = msCamera.GetRay(posCursor);

                // maskNGUI is passed as the layer mask of this Raycast, with no distance
                // limit.
                if (Physics.Raycast(_ray, out _infoHit, Mathf.Infinity, maskNGUI))
                {
                    string buttonName = _infoHit.collider.name;

                    // Button names follow the prefix_index form, so the index is the text after
                    // the third character. Example: "Bt_19" gives 19.
                    int _indexButton = myTools.IntNoCorrect(buttonName.Substring(3, buttonName.Length - 3));

                    // An index outside 0–99 returns false. Update then goes on with the normal UI
                    // and world handling for this press.
                    if (_indexButton < 0 || _indexButton > 99) { return false; }

                    // Set to true when the pressed button's action should close the radial menu
                    // after the switch.
                    bool injunction = false;

                    // Matches the full collider name, not the parsed prefix. Names not listed here
                    // do nothing, but the press is still consumed.
                    switch (buttonName)
                    {
                        case "Cd_8":     // Отмена
                        case "Cl_10":    // Закрыть
                            injunction = true;
                            break;

                        case "Bt_3":     // Продажа
                            sWin.enabledSaleObject(3, Turret.selected.gameObject, Turret.selected.settings.sell);
                            injunction = true;
                            break;

                        case "Bt_4":    // Верх
                        case "Bt_7":    // Низ
                            // Bt_4 gives side 0 and Bt_7 gives side 1. TurretUpgrade's result
                            // decides whether the menu closes.
                            int tIndexSide = (_indexButton == 4 ? 0 : 1);

                            injunction = infoBattle.TurretUpgrade(Turret.selected, tIndexSide, true);
                            break;

                        case "Bt_5":    // Направить дракона
                            // Если дракона нет, ограничение
                            if (!battleDragon.isLive) { break; }

                            // Позиция не должна совпадать
                            if ((battleDragon.pos - Turret.posPointDragon).sqrMagnitude > 0.1f)
                            {
                                SoundManager.PlayOneShot("DragonBattle", "PointClick");
                                battleDragon.targetInfoNew = Turret.selected.poindDragon;
                                battleDragon.current.isTurret = Turret.selected;
                                injunction = true;
                            }
                            else
                            {
                                BrameroSpeak.ShowMessage(LangXML.Label(144, "Выш дракон уже в башне!"));
                            }
                            break;

                        case "Bt_18":
                        case "Bt_19":
                        case "Bt_20":
                            // Maps Bt_18, Bt_19 and Bt_20 to bottom upgrade slots 0, 1 and 2.
                            // Example: Bt_20 gives 20 - 18 = 2.
                            int tIndexBottom = _indexButton - 18;

                            injunction = infoBattle.TurretUpgrade(Turret.selected, tIndexBottom, false);
                            break;
                    }

                    if (injunction) { sWin.enabledTurretRadialMenu = false; }

                }

                // Reached even when the UI raycast missed, so while the menu is open a press never
                // reaches the world.
                return true;
            }
            else
            {
                return false;
            }
        }
    } // Продажа / ремонт и прочие операции с башнями в боевке

    private void Update()
    {
        // No input is handled in the main menu or while Manager.isChange is set. This early return
        // also skips the pending-save check.
        if (Manager.isMainMenu || Manager.isChange) return;

        // Real time ignores Time.timeScale, so the debug speed buttons and battle pause do not
        // change BlockedTime or the tap window.
        currentTime = Time.realtimeSinceStartup;

        // The save that Player.Save(type) arms is written when its time comes, paused or not.
        if (Player.isWaitingSave && currentTime > Player.timeSave) Player.Save();

        if (sWin.Stopped || currentTime < BlockedTime) { return; }

        //------------------------------------------------------------------------------------------------
        /// Активация меню настроек
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape only opens the options menu and never closes it.
            if (!sWin.enabledMenuOptions)
            {
                sWin.enabledMenuOptions = true;
            }
        }

        //------------------------------------------------------------------------------------------------
        /// Сенсор  

        if (Input.GetMouseButtonDown(0))
        {
            // Returning here also skips DraggableInGameElements and the release check for this
            // frame. _typeGetInput keeps the None that the last EndedTouch set, so the later
            // release dispatches nothing.
            if (isInputBattleMenuTurret) { return; }

            // A UI hit leaves this as None, so UI buttons act only on press and never again on
            // release.
            _typeGetInput = typeHit.None;

            // Если нажатие не по NGUI
            if (!ControlTouchGUI(Input.mousePosition))
            {
                // The world is tested only when no UI collider lies under the cursor.
                _typeGetInput = ClickInIslandWorld(Input.mousePosition);
            }

            timeLast = Time.realtimeSinceStartup + maximumPeriodTouch;
        }

        // Runs every frame, pressed or not, so the sale slider keeps following input while
        // SliderInfoSale is 0 or more.
        DraggableInGameElements();

        if (Input.GetMouseButtonUp(0))
        {
            // Example: press at 10.0 s sets timeLast to 10.3. A release at 10.2 dispatches the
            // action, and a release at 10.5 only ends the touch.
            if (Time.realtimeSinceStartup < timeLast)
            {
                TouchActiveControl(_typeGetInput);
            }

            EndedTouch();
        }
        else
        {   // Действия нажатий не связанные с мобильными
            GetMouseOtherAction();
        }
    }

    // Проверка клика в рабочем мире

    private typeHit ClickInIslandWorld(Vector2 inputT)
    {
        typeHit _typeTouch = typeHit.None;

        // The position is stored in touchIn. Only the ray on the next line uses it.
        touchIn = inputT;

        _ray = msCamera.world.ScreenPointToRay(touchIn);

        // The world ray stops at 150 units. When it hits nothing, None is returned and the touch
        // fields keep their earlier values.
        if (Physics.Raycast(_ray, out outInfoHit, 150.0f, maskInput))
        {
            int _idLayer = outInfoHit.collider.gameObject.layer;

            switch (_idLayer)
            {
                case 19:        // Остров
                    _typeTouch = typeHit.EnvironmentIslandWorld;
                    TouchObject = outInfoHit.collider.gameObject;
                    break;

                case 21:        // ГУИ иконки             
                    _typeTouch = typeHit.GUIIcon;
                    TouchObject = outInfoHit.collider.gameObject;
                    tapIconGame = TouchObject.GetComponent<Icon>();
                    break;

                case 22:        // Происходит событие Envir  
                    _typeTouch = typeHit.Envir;
                    // Envir colliders can be children, so the parent is used when there is one.
                    // That object is searched for the Envir component.
                    TouchObject = outInfoHit.transform.parent != null
                        ? outInfoHit.transform.parent.gameObject
                        : outInfoHit.transform.gameObject;
                    tapEnvirGame = TouchObject.GetComponent<Envir>();
                    break;

                case 23:        // ГУИ события в игре           
                    _typeTouch = typeHit.TapGUIGame;
                    // Layers 23 and 25 both read the collider's parent. For layer 25 the parent's
                    // Island component becomes islandObj.
                    TouchObject = outInfoHit.transform.parent.gameObject;
                    break;

                case 25:        // Рабочий мир           
                    _typeTouch = typeHit.IslandWorld;
                    islandObj = outInfoHit.transform.parent.GetComponent<Island>();
                    break;

                case 28:        // Работа с декором     
                    _typeTouch = typeHit.Decor;
                    // Decor stores three linked values: the collider's grandparent, the collider
                    // itself and its name. correctInitDecorElement checks all three.
                    parentDecor = outInfoHit.transform.parent.parent.gameObject;
                    elementDecor = outInfoHit.collider.gameObject;
                    nameInputDecorElement = outInfoHit.collider.name;
                    break;

                case 29:        // Работа с элементами боевки
                    _typeTouch = typeHit.Battle;
                    TouchObject = outInfoHit.collider.gameObject;
                    tapBattleObject = TouchObject.GetComponent<BattleObject>();
                    break;

                default:
                    break;
            }
        }

        return _typeTouch;
    }

    // Проверка на нажатие по экрану NGUI

    private bool ControlTouchGUI(Vector2 myPos)
    {
        // Returns true for any hit under maskNGUI, even when InputGUIElements finds no matching
        // prefix. So any UI collider blocks the world click under it.
        _ray = msCamera.GetRay(myPos);

        bool _activeEvent = false;

        // maskNGUI is passed as the layer mask of this Raycast, with no distance limit.
        if (Physics.Raycast(_ray, out _infoHit, Mathf.Infinity, maskNGUI))
        {
            MyInfo.Add(_infoHit.collider.name);
            _activeEvent = true;

            // Its bool result is not used here. The button's effect happens right away, during the
            // press.
            InputGUIElements(MyInfo);
        }

        return _activeEvent;
    }

    // Проверка того, куда нажали после срабатывания ControlTouchGUI

    private bool InputGUIElements(pTouch infoTouch)
    {
        if (infoTouch.Compare(PrefixTouch.CloseWindow))
        {
            // The suffix identifies the panel to close.
            sWin.DisablePanel(infoTouch.Suffix);

            return true;
        }

        // Окно отладки
        if (infoTouch.Compare(PrefixTouch.Debug))
        {
            // Debug suffixes 0–5 and 10–21 each run one cheat or test action. Any other suffix
            // does nothing, and the branch always returns false.
            switch (infoTouch.Suffix)
            {
                case 10:    // Показать / скрыть панель отладки
                    sWin.PanelDebug = !sWin.PanelDebug;
                    break;

                case 11:    // Деньги
                    Player.Money += 100000;
                    break;

                case 12:    // Реагенты
                    Player.Reagent += 20;
                    break;

                case 13:    // Выйти из боевки с победой
                    if (Battle.isPlay)
                    {
                        infoBattle.ExitBattle(true, false);
                    }
                    else
                    {
                        BrameroSpeak.ShowMessage("Сейчас нет игры в боевке!");
                    }
                    break;

                case 21:    // Выйти из боевки с поражением
                    if (Battle.isPlay)
                    {
                        infoBattle.ExitBattle(false, false);
                    }
                    else
                    {
                        BrameroSpeak.ShowMessage("Сейчас нет игры в боевке!");
                    }
                    break;

                case 14:    // Открыть уровни телепорта
                    if (!Battle.isPlay)
                    {
                        mTeleport.maxOpenLevel = 12;
                        sWin.enabledTeleport = true;
                    }
                    break;

                case 15:
                    StaticMethods.ActivateShopMine();
                    break;

                case 16:    // Звезды
                    mSkills.CountStar += 10;
                    break;

                case 17:    // Энергия в боевке
                    if (Battle.isPlay)
                    {
                        infoBattle.energy += 1000;
                    }
                    break;

                case 18:    // Опыт
                    Player.Exp += 2000;
                    break;

                case 19:    // Запуск квеста
                    int idQuest = sWin.debugIdQuestRun;
                    listQuests.Run((listQuests.listIdQuest)idQuest, 0.1f);
                    break;

                case 20:    // Запуск боевки
                    if (!Battle.Starting)
                    {
                        int idBattle = sWin.debugIdBattleRun;
                        mTeleport.selectBattleIndex = idBattle;

                        if (idBattle > 12)
                        {
                            // Debug battles above 12 also choose a dragon: battles 13 and 14 use
                            // index 2, and higher ones use index 1. The level index is reset to 0
                            // before the battle starts.
                            mTeleport.selectDragonIndex = (mTeleport.selectBattleIndex == 13 || mTeleport.selectBattleIndex == 14) ? 2 : 1;
                        }

                        mTeleport.selectLevelIndex = 0;
                        infoBattle.ToBattle(idBattle);
                    }
                    break;

                case 0:     // Замедлить время
                    // Example: from 1.0, each press takes 0.05 off the time scale, so four presses
                    // give 0.8. Nothing is subtracted once the scale is at or below 0.
                    if (Time.timeScale > 0f) { Time.timeScale -= 0.05f; }
                    break;

                case 1:     // Ускорить время
                    // Adds 0.25 while the scale is under 10, so from 1.0 four presses give 2.0.
                    // The largest value reachable is about 10.
                    if (Time.timeScale < 10f) { Time.timeScale += 0.25f; }
                    break;

                case 2:     // Обычное время
                    Time.timeScale = 1f;
                    break;

                case 3:
                    if (!Battle.Starting) { infoBattle.ToBattle(-1); }
                    break;

                case 4:
                    StaticMethods.ActivateShopMine();
                    break;

                case 5:     // Главное меню
                    Manager.MainMenu = true;
                    break;
            }

            return false;
        }

        // Ввод в окне подсказок "Да", "нет"   
        if (infoTouch.Compare(PrefixTouch.ActiveAction))
        {
            switch (infoTouch.Suffix)
            {
                case 0:
                    mStory.NextMessage();
                    SoundManager.PlayOneShot("GUISounds", "ClickButton");
                    break;

                // Acts only when the dialog panel reports a confirm. It relies on islandObj being
                // set by an earlier layer-25 press, marks the island as connecting and sends the
                // main dragon to its DragonPoint.
                case 2:
                    if (ActionDialogPanel.use.inputActionDialogPanel)
                    {
                        // Нажата кнопка, что есть соединение с островов
                        AirDragon.main.Free = false;
                        islandObj.isConnectionProcess = true;
                        // Вести дракона
                        AirDragon.main.ToPosIsland(islandObj.DragonPoint, islandObj);
                        // Обновить информацию в счинарии для поиска в квестах
                        IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.ResponseForHelpWindow, 0);

                        // Звуковой эффект
                        SoundManager.PlayOneShot("GUISounds", "ClickOkConnectIsland");
                    }
                    else
                    {
                        // Звуковой эффект
                        SoundManager.PlayOneShot("GUISounds", "ClickButton");
                    }
                    break;
            }

            return true;
        }

        // Процесс боевки
        if (Battle.Starting)
        {
            #region Боевые операции        
            if (infoTouch.Compare(PrefixTouch.Battle))
            {
                // While playing, every "Bt" press plays a click first. Skill presses then play a
                // second sound.
                if (Battle.isPlay)
                {
                    int indexActive = infoTouch.Suffix;

                    SoundManager.PlayOneShot("GUISounds", "ClickButton");

                    switch (indexActive)
                    {
                        // Кнопка информации
                        case 30:
                            sWin.enabledDialogPanel(4);
                            break;

                        case 0:     // Башня 1
                        case 1:     // Башня 2
                        case 2:     // Башня 3
                            infoBattle.InputDownSelectTurret(indexActive);
                            break;

                        case 8:     // Ускорение 2х
                            infoBattle.Boost2x();
                            break;

                        case 9:     // Пауза
                            infoBattle.isPause = !infoBattle.isPause;
                            break;

                        case 29:
                            infoBattle.ReturnEnergyPotion();
                            break;

                        default:
                            // && binds tighter than ||, so this covers suffixes 11–12 and 25–28.
                            // Each one blocks further placement for 0.15 s of real time and
                            // selects that skill.
                            if (indexActive >= 11 && indexActive <= 12 || indexActive >= 25 && indexActive <= 28)
                            {
                                Battle.blockedSetTime = Time.realtimeSinceStartup + 0.15f;

                                SoundManager.PlayOneShot("GUISoundsBattle", "SelectMagicSkill");

                                infoBattle.SkillSet(infoTouch.Suffix);
                                return true;
                            }

                            // Механизмы
                            if (indexActive >= 13 && indexActive <= 17)
                            {
                                Battle.blockedSetTime = Time.realtimeSinceStartup + 0.15f;
                                infoBattle.ConsumableSet(infoTouch.Suffix);
                                return true;
                            }

                            break;
                    }

                    return true;
                }
                else
                {
                    // A "Bt" press while a battle is starting but not playing passes the suffix to
                    // the finish screen. The method then reaches the final return false.
                    mFinishBattle.Input = infoTouch.Suffix;
                }
            }
            else if (infoTouch.Compare(PrefixTouch.InputDownPanel))
            {          // GUI панель
                SoundManager.PlayOneShot("GUISounds", "ClickButton");

                switch (infoTouch.Suffix)
                {
                    case 3:     // Опции
                        sWin.enabledMenuOptions = true;
                        return true;

                    case 8:     // Отмена установки
                        if (Battle.draggableSkillTrans != null)
                        {
                            // Cancelling placement destroys the dragged skill object, if there is
                            // one, before resetting the active object.
                            Destroy(Battle.draggableSkillTrans.gameObject);
                            Battle.draggableSkillTrans = null;
                        }

                        infoBattle.resetSetActiveObject = true;
                        break;

                    case 9:     // Альманах
                        sWin.enabledAlmanach = true;
                        break;
                }
            }
            else if (infoTouch.Compare(PrefixTouch.Options))
            {                     // Опции
                SoundManager.PlayOneShot("GUISounds", "ClickButton");

                mOptions.tInput = infoTouch.Suffix; return true;
            }
            else if (infoTouch.Compare(PrefixTouch.Almanach))
            {                    // Альманах
                SoundManager.PlayOneShot("GUISounds", "ClickButton");

                mAlmanach.tInput = infoTouch.Suffix; return true;
            }           
            #endregion
        }
        else
        {
            // World-mode branch. Each matching prefix hands its suffix to its window class by
            // assigning it and returns true. The quest branch plays no click sound.
            if (infoTouch.Compare(PrefixTouch.Quest))
            {                   // Квесты
                mQuest.idInput = infoTouch.Suffix;
                return true;
            }

            if (infoTouch.Compare(PrefixTouch.InputDownPanel))
            {          // Нажатие по кнопкам в нижней панели
                SoundManager.PlayOneShot("GUISounds", "ClickButton");

                switch (infoTouch.Suffix)
                {
                    case 0:     // Магазин
                        sWin.enabledShop = true; break;
                    case 1:     // Оружие
                        sWin.enabledSkills = true;
                        break;
                    case 2:     // Склад
                        sWin.enabledStorage = true;
                        break;
                    case 3:     // Настройки
                        sWin.enabledMenuOptions = true;
                        break;
                    case 4:     // Путешествия
                        sWin.enabledNewLevelInfo();
                        sWin.enabledSkills = true;
                        break;
                    case 5:     // Коллекции компонентов
                        sWin.enabledCollections = true;
                        break;
                    case 6:     // Кузница
                        StaticMethods.ActivateShopMine();
                        break;
                    case 7:     // Гильдия 
                        sWin.enabledAwards = true;
                        break;
                    case 8:     // Дом
                        sWin.enabledPanelBuilding = false;
                        break;
                    case 9:     // Альманах
                        sWin.enabledAlmanach = true;
                        break;
                    case 10:    // Пауза
                        // This branch runs only when Battle.Starting is false.
                        if (!Battle.Starting) { sWin.isPauseWorld = true; }
                        break;
                }

                return true;
            }

            if (infoTouch.Compare(PrefixTouch.InputShop))
            {             // Ввод в магазине  
                mShop.Input = infoTouch.Suffix;
                return true;
            }

            if (infoTouch.Compare(PrefixTouch.BuyStorage))
            {            // Нажатие в окне склада                
                SoundManager.PlayOneShot("GUISounds", "ClickButton");
                mStorage.tInput = infoTouch.Suffix;
                return true;
            }

            if (infoTouch.Compare(PrefixTouch.Teleport))
            {                // Телепорт
                SoundManager.PlayOneShot("GUISounds", "ClickButton");
                mTeleport.tInput = infoTouch.Suffix;
                return true;
            }

            if (infoTouch.Compare(PrefixTouch.Options))
            {                     // Опции
                SoundManager.PlayOneShot("GUISounds", "ClickButton");
                mOptions.tInput = infoTouch.Suffix;
                return true;
            }

            if (infoTouch.Compare(PrefixTouch.Almanach))
            {                    // Альманах
                SoundManager.PlayOneShot("GUISounds", "ClickButton");
                mAlmanach.tInput = infoTouch.Suffix;
                return true;
            }

            if (infoTouch.Compare(PrefixTouch.Skills))
            {                      // Способности
                SoundManager.PlayOneShot("GUISounds", "ClickButton");
                mSkills.tInput = infoTouch.Suffix;
                return true;
            }

            if (infoTouch.Compare(PrefixTouch.Vehicle))
            {                     // Машина
                SoundManager.PlayOneShot("GUISounds", "ClickButton");
                mVehicle.Input = infoTouch.Suffix;
                return true;
            }

            if (infoTouch.Compare(PrefixTouch.InfoBuild))
            {                     // Информация о характеристиках домика
                SoundManager.PlayOneShot("GUISounds", "ClickButton");
                mInfoBuild.Input = infoTouch.Suffix;
                return true;
            }

            if (infoTouch.Compare(PrefixTouch.ActiveGameElements))
            {          // Работа в магазине       
                SoundManager.PlayOneShot("GUISounds", "ClickButton");

                // Compare has already rejected -1, so only suffix 0 starts the sale slider. Any
                // other suffix stops it and is passed to mSale.Input.
                if (infoTouch.Suffix < 1)
                {
                    SliderInfoSale = 0;                    
                }
                else
                {
                    SliderInfoSale = -1;
                    mSale.Input = infoTouch.Suffix;
                }           

                return true;
            }
        }

        return false;
    }

    // Закончилось нажатие

    private void EndedTouch()
    {
        // Only the hit type is reset. TouchObject, the tapped components and the decor statics
        // keep their last values.
        _typeGetInput = typeHit.None;
    }

    // Корректность выбранного элемента декора

    public static bool correctInitDecorElement
    {
        get
        {
            // True only when the decor root, its element and the element's name are all set.
            // ClickInIslandWorld sets them together on a layer-28 hit.
            return (parentDecor != null && !string.IsNullOrEmpty(nameInputDecorElement) && elementDecor != null);
        }
        set
        {
            // Assigning false clears all three decor values. Assigning true does nothing.
            if (!value)
            {
                parentDecor = null;
                nameInputDecorElement = string.Empty;
                elementDecor = null;
            }
        }
    }

    // Меню, которое активируется при нажатии 
    // Наличие нажатие в данный момент

    private void TouchActiveControl(typeHit myEv)
    {
        // Runs only for a tap released inside the time window, using the components stored on
        // press. TapGUIGame, StateObject, MoveObject and None do nothing.
        switch (myEv)
        {
            case typeHit.EnvironmentIslandWorld:
                if (TouchObject != null)
                {
                    // Looks the interface up through its Type, so any component that implements
                    // IEnvironmentIslandWorld works. The Click is skipped when the object has
                    // none.
                    IEnvironmentIslandWorld islandWorldObj = TouchObject.GetComponent(typeof(IEnvironmentIslandWorld)) as IEnvironmentIslandWorld;

                    if (islandWorldObj != null)
                    {
                        islandWorldObj.Click();
                    }
                }
                break;

            case typeHit.GUIIcon:         // Иконки в игре теперь ячейки, по нажатию на которые выполняется действие
                tapIconGame.Click();
                break;

            case typeHit.TapGUIGame:        // Нажатия в игре без кнопок
                break;

            case typeHit.Envir:             // Событие происходящие по окружению

                tapEnvirGame.Click();

                break;

            case typeHit.IslandWorld:      // Работа в рабочем мире
                // islandObj comes from the same press, from the parent of the layer-25 collider.
                IslandWorld.ClickIsland(islandObj);
                break;

            case typeHit.StateObject:       // Взаимодействия с объектом состояния
                break;

            case typeHit.MoveObject:        // Объект готов перемещаться
                break;

            case typeHit.Decor:     // Декорирование

                // Тип элемента
                string nameElement = elementDecor.name;

                if (nameElement.Equals("RepairBridge_0"))
                {
                    SoundManager.PlayOneShot("GUISounds", "ClickCog");
                    sWin.enableRepairObject = true;
                }

                if (nameElement.Equals("RepairSail"))
                {
                    SoundManager.PlayOneShot("GUISounds", "ClickCog");
                    sWin.enableSailObject = true;
                }

                if (nameElement.Equals("ToTravel")) { sWin.enableToTravel = true; }

                // This entry works only once IslandWorld.SavePoint has reached 16.
                if (nameElement.Equals("MiniEnterGame") && IslandWorld.SavePoint >= 16)
                {
                    StaticMethods.ActivateShopMine();
                }

                if (nameElement.Equals("AttentionMushroom"))
                {
                    MushroomIsland.ClickAttention();
                }   

                break;

            case typeHit.Battle:          // Объект боевки

                if (tapBattleObject != null) { tapBattleObject.Click(); }

                break;
        }
    }

    /// <summary>
    /// Called every frame from Update. It updates the sale slider while SliderInfoSale is 0 or
    /// more.
    /// </summary>
    private void DraggableInGameElements()        // Перемещаемые элементы во время игры
    {
        if (SliderInfoSale > -1)
        {
            mSale.UpdateSlider();
        }
    }

    private void GetMouseOtherAction()
    {

    }       // Действия нажатий не связанные с тачем
}
