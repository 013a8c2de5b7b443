/*
 * Drives the minigame's GUI as a small state machine. Update dispatches on Status to one click
 * handler per window (game, shop, finish window, quit question); each casts a ray from CamGui
 * against layer 15 and acts on the collider's name. Activated is the single place that switches
 * Status and shows or hides the matching objects and cameras. Ending a level goes Question to
 * FinishWindow, where SetRezInFinishWindow credits Player and FinalRunMoney then animates the
 * totals in steps; the Finish button leads to the Shop, whose Enter button starts the next level.
 * Buttons are disabled by moving them to layer 2, outside the ray mask.
 */
using UnityEngine;

public class BrameroGui : MonoBehaviour {
	public Object uoBonusScore;
	public Camera CamGui;
	public UISlider slTime;
	public UILabel uiPoint;
	public UILabel uiLevel;
	public UIButton scrButton_hint;
	public UIButton scrButton_Tur;
	public GameObject goLevelWindow;
	public GameObject goGuiGame;
	public GameObject goShop;
	public GameObject goCamera;
	public GameObject Icos_on_top;
	public GameObject Anchor1;
	public GameObject Anchor2;
	public GameObject Anchor3;
	public GameObject goDeepDive;
	public GameObject goFinishWindow;
	public GameObject goQuestion;
	public GameObject goHelpMG;
	public UILabel[] arFinishWindow;
	public UILabel lblCountReactive;
	public UILabel lblCountReactiveInShop;
	public UILabel lblCountFlameScroll;
	public UILabel[] arCostShop;
	public UIButton[] arBtParentsShop;
	public UISlicedSprite[] arBtnShop;
	public GameObject goReagents;
	public GameObject goScores;
	public UILabel lblTextKombo;
	public BrameroScores scrNumbers;
	public BrameroScores scrWaterNumbers;
	public GameObject goKombo;
	public ScrGold scrGold;
	public AdmNumber scrSkilsNumbers1;
	public AdmNumber scrSkilsNumbers2;

	/// <summary>
	/// False between BtnOff and BtnOn; while false, the hint and Tur fade cycles do not advance.
	/// </summary>
	bool SeeBtn = true;
	Ray r;
	RaycastHit hit;
	/// <summary>
	/// Black is a sentinel meaning the shop button colour has not been captured yet; SetColors
	/// replaces it on its first call.
	/// </summary>
	Color StartColor = Color.black;
	/// <summary>
	/// Next time FinalRunMoney may take a step; Steep is the amount moved per step and
	/// InterValAddMoney the delay between steps.
	/// </summary>
	float TimeChangeValues;
	int Steep;
	float InterValAddMoney;
	Vector3 oldScale;
	ChangeScale ch;

	//Кнопки быстрые 
	bool HintSpiritOn;
	float TimeSeeHint;
	bool TurSpiritOn;
	float TimeSeeTur;
	/// <summary>
	/// Set once the hint fade-out reaches its alpha floor of 0.13; the fade-in then waits for
	/// TimeSeeHint.
	/// </summary>
	bool bZaglForSpiritHint;
	Color _colHint;
	TweenColor tcHint;

	[SerializeField]
	UISprite IconFlameScroll;
	/// <summary>
	/// Same role as bZaglForSpiritHint, for the Tur button.
	/// </summary>
	bool bZaglForSpiritTur;
	Color _colTur;
	TweenColor tcTur;
    /// <summary>
    /// Static and never reset here, so the help window opens automatically only once, whatever
    /// instance is active.
    /// </summary>
    public static bool isFirstShowHelp = false;

    float lastTimeBlink = 0;
    UISprite _foregroundSliderWater;
    /// <summary>
    /// Looks up the UISprite of the water slider's foreground on first access and reuses it
    /// afterwards.
    /// </summary>
    UISprite foregroundSliderWater
    {
        get
        {
            if (!_foregroundSliderWater)
            {
                _foregroundSliderWater = slTime.foreground.GetComponent<UISprite>();
            }

            return _foregroundSliderWater;
        }
    }

    /// <summary>
    /// Parity drives the low-water blink: odd means the bar is currently white, even means red.
    /// </summary>
    int countChangeColor = 0;

    public eStatusWindow Status = eStatusWindow.Game;
	public Camera SrmainCamera; // при вводе магазина делаем неактивной
	Color InvisColor; //Цвет для неактивного объекта
	static public BrameroGui use = null;

	/// <summary>
	/// GuiCurmoney and guiCurReactive hold what is still to be counted on the finish window;
	/// GuiAllmoney and guiAllReactive are the displayed totals that grow as the current values
	/// drain.
	/// </summary>
	int GuiAllmoney;
	int GuiCurmoney;
	int guiAllReactive;
	int guiCurReactive;
	public bool bRunValues; //автомат подсчета очков включить после окончания всех анимаций окончания уровня

	/// <summary>
	/// Publishes this instance through use so other scripts can reach it without a reference.
	/// </summary>
	void Awake(){
		use = this;
	}

	/// <summary>
	/// FinalRunMoney runs every frame whatever the window, but acts only while bRunValues is set.
	/// </summary>
	void Update(){
		switch (Status) {
			case eStatusWindow.Game:
				CastInGame(); break;
			case eStatusWindow.Shop: 
				CastInShop(); break;
			case eStatusWindow.FinishWindow: 
				CastInFinishWindow(); break;
			case eStatusWindow.Question: 
				CastInQuestion(); break;
		}
		FinalRunMoney();
	}
	
	int NumLine; //Указатель на линию подсчета очков
	void FinalRunMoney(){
		if (bRunValues && TimeChangeValues < Time.time){
			TimeChangeValues = Time.time + InterValAddMoney;
			switch (NumLine) {
				case 1: 
					// Clamps the final step so the current value never goes negative.
					if (GuiCurmoney - Steep < 0)
						Steep = GuiCurmoney; 
					GuiCurmoney -= Steep;
					GuiAllmoney += Steep;
					if (GuiCurmoney == 0){
						NumLine ++;
						SetStep(guiCurReactive);
						// Reagents count in slower steps (50 ms) than points (30 ms, set in
						// SetRezInFinishWindow).
						InterValAddMoney = 0.050f;
						// The skill share of reagents is truncated here, while
						// SetRezInFinishWindow rounds it when crediting the player.
						int num = (int)(BrameroSkils.ProcAddReactive * ClsBox.CountReactive1);
						scrSkilsNumbers2.Run(num, false);
						bRunValues = false;
					}
					break;
				case 2: 
					if (guiCurReactive - Steep < 0)
						Steep = guiCurReactive; 
					guiCurReactive -= Steep;
					guiAllReactive += Steep;
					if (guiCurReactive == 0) NumLine ++;
					break;
				case 3:
					bRunValues = false;
					break;
			}
			// Only the two total labels change here; the current-value labels are written
			// elsewhere.
			SetGuiValues (GuiAllmoney, GuiCurmoney, guiAllReactive, guiCurReactive);
		}
	}
	#region Бокс окно точно да точно нет
	/// <summary>
	/// Handles the quit confirmation opened by btn_Exit while time is stopped. Yes resumes time and
	/// opens the finish window; No resumes and sets Status straight back to Game without Activated,
	/// so the running level continues instead of being restarted.
	/// </summary>
	void CastInQuestion(){
		//Так как движение мыши не известно даю вызов в update
		if (Input.GetMouseButtonUp (0)){
			r = CamGui.ScreenPointToRay (new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			// Only colliders on layer 15 within 100 units count, so objects moved to layer 2
			// ignore clicks.
			if (Physics.Raycast(r, out hit, 100, 1 << 15)){
				if (hit.collider.name == "Yes"){
					SetStopGame(false);
					StaticMethods.use.Volume(eVolume.PressAnyButton); 
					Activated(eStatusWindow.FinishWindow);
					goQuestion.SetActiveRecursively(false);
				} else if (hit.collider.name == "No"){
					SetStopGame(false);
					StaticMethods.use.Volume(eVolume.PressAnyButton); 
					Status = eStatusWindow.Game;
					goQuestion.SetActiveRecursively(false);
				}
			}
		}
	}
	
	/// <summary>
	/// The step is 3% of the value, truncated, with a floor of 1: 250 gives 7, while 20 gives 0.6,
	/// truncated to 0 and raised to 1.
	/// </summary>
	void SetStep(float _f){
		Steep = (int)(_f * 0.03f);
		if (Steep < 1) Steep = 1;
	}
	#endregion
	#region Окно с надписью выхода в Шоп
	/// <summary>
	/// Finish_Button clears the board, hides both skill bonus counters and the deep-dive object,
	/// then opens the shop.
	/// </summary>
	void CastInFinishWindow(){
		//Так как движение мыши не известно даю вызов в update
		if (Input.GetMouseButtonUp (0)){
			r = CamGui.ScreenPointToRay (new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			if (Physics.Raycast(r, out hit, 100, 1 << 15)){
				if (hit.collider.name == "Finish_Button"){
					StaticMethods.use.Volume(eVolume.PressAnyButton);
					ScrMainBox.use.DeleteAll();
					scrSkilsNumbers1.gameObject.SetActiveRecursively(false);
					scrSkilsNumbers2.gameObject.SetActiveRecursively(false);
					goDeepDive.SetActiveRecursively(false);
					Activated(eStatusWindow.Shop);
				}
			}
		}
	}
	#endregion
	#region В магазине
	/// <summary>
	/// Enter starts the next level through Activated(Game); Exit closes the combo banner and calls
	/// DeactivateMine; It1 to It5 map to Buy with a 1-based item number that indexes arCostShop.
	/// </summary>
	void CastInShop(){
		if (Input.GetMouseButtonUp (0)){
			r = CamGui.ScreenPointToRay (new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			if (Physics.Raycast(r, out hit, 100, 1 << 15)){
				switch (hit.collider.name) {
					case "Exit": 
						SoundManager.PlayOneShot("GUISounds", "ClickButton");
						SetKomboWindow (false, 0);
						StaticMethods.use.DeactivateMine();
						break;
					case "Enter": 
						SoundManager.PlayOneShot("GUISounds", "ClickButton");
						Activated (eStatusWindow.Game);
						break;
					case "It1": 
						Buy (1);
						break;
					case "It2": 
						Buy (2);
						break;
					case "It3": 
						Buy (3);
						break;
					case "It4": 
						Buy (4);
						break;
					case "It5": 
						Buy (5);
						break;
					default:
						break;
				}
			}
		}
	}
	#endregion
	#region Окно банусов комбо
	/// <summary>
	/// Combo banner shows only above 30 points; size and colour rise at 50 and 100. Closing throws
	/// the combo's points, as Score weighted them, out as gold when the combo exceeded 30.
	/// </summary>
	public void SetKomboWindow(bool _setOpen, int _countpoint){
		// On closing, whether gold is thrown depends on the stored ClsBox.CurPoint, while the
		// amount thrown is the _countpoint argument.
		if (!_setOpen) {
			if (ClsBox.CurPoint > 30) {
				//Заключительный показ нужно показать окно и выбросить на него очки
				StaticMethods.use.Volume (eVolume.KomboEnd);
				ScrGold scrgold = (ScrGold)Instantiate (scrGold, scrGold.transform.position, Quaternion.identity);
				scrgold.Init (_countpoint, goKombo.transform.parent, true);
				goKombo.SetActiveRecursively (false);
			}
		} else {
			if (_countpoint > 30) {
				StaticMethods.use.Volume (eVolume.KomboStart);
				
				if (!goKombo.active) {
					// Placed only when the banner becomes visible, so later updates leave its
					// position alone.
					goKombo.transform.position = new Vector3 (71.3f, 0, 0); //Начальная позиция надписи комбо
					goKombo.SetActiveRecursively (true);
				}
				
				// The tier refresh is skipped while the scale equals the last tier scale;
				// otherwise the tier comes from ClsBox.CurPoint, so CurPoint 75 gives scale 2.25
				// and yellow.
				if (goKombo.transform.localScale != oldScale) {
					if (ClsBox.CurPoint > 100) {
						oldScale = new Vector3 (2.5f, 2.5f, 1);
						goKombo.transform.localScale = oldScale;
						scrNumbers.SetColor (Color.cyan);
						lblTextKombo.color = Color.cyan;
					} else if (ClsBox.CurPoint > 50) {
						oldScale = new Vector3 (2.25f, 2.25f, 1);
						goKombo.transform.localScale = oldScale;
						scrNumbers.SetColor (Color.yellow);
						lblTextKombo.color = Color.yellow;
					} else if (ClsBox.CurPoint > 30) {
						oldScale = new Vector3 (2f, 2f, 1);
						goKombo.transform.localScale = oldScale;
						scrNumbers.SetColor (Color.green);
						lblTextKombo.color = Color.green;
					}
					//Начинаем изменять по разному масштаб
					if (ch != null)
						Destroy (ch);
					// The previous ChangeScale is destroyed first so only one animation drives the
					// banner; the new one uses the tier scale as its base.
					ch = goKombo.AddComponent<ChangeScale> ();
					ch.StandartScale = oldScale;
					ch.Init (eScOrder.CurPoint);
				}
				
				// The number updates on every open call above 30, even when the tier did not
				// change.
				scrNumbers.SetNumbers (_countpoint, false, eGroup.Kombo);
			}
		}
	}
	#endregion
	#region Бай в наборе реактивов
	/// <summary>
	/// The price is parsed from the item's cost label, so that text must be an integer. An
	/// unaffordable click only plays sounds. Items 1 to 4 are paid up front; item 5 is paid only
	/// when a random artefact is available, otherwise nothing is granted or charged, though the
	/// message and refresh below still run.
	/// </summary>
	void Buy(int _numBuyTarg){
		StaticMethods.use.Volume(eVolume.PressAnyButton);
		int pr = System.Convert.ToInt32 (arCostShop [_numBuyTarg - 1].text);
		SoundManager.PlayOneShot("GUISounds", "ClickButton");

		if (pr <= Player.Reagent){
			//Реактивы вычитываются в дальнейшем
			if (_numBuyTarg < 5) Player.Reagent -= pr;
			switch (_numBuyTarg){ //Что именно доставить в реактивничек
				case 1: //Цветную звезду 
					Player.AddResource(GameResources.Ammunition, 10);
					IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.QuestProcessing, 6, 10f);
					mAwards.UpdateCounter("ЛАБОРАНТ", "АЛХИМИК"); //после покупки реактива
					break;
				case 2: //Огненный свиток 
					Player.AddResource(GameResources.FireballScroll, 1);
					mAwards.UpdateCounter("ЛАБОРАНТ", "АЛХИМИК"); //после покупки реактива
					break;
				case 3: //Яблоко 
					Player.AddResource(GameResources.Apples, 1);
					mAwards.UpdateCounter("ЛАБОРАНТ", "АЛХИМИК"); //после покупки реактива
					break;
				case 4: //Целебная мазь 
					Player.AddResource(GameResources.HealingSalve, 1);
					mAwards.UpdateCounter("ЛАБОРАНТ", "АЛХИМИК"); //после покупки реактива
					break;
				case 5: //Артефакт
					// GetRandomArtefact is read once, so the same artefact is granted and shown.
					mCollections.typeArtefactId TypeArtefact = mCollections.GetRandomArtefact;
				    if (TypeArtefact != mCollections.typeArtefactId.none)
				    {						
					    mCollections.GetArtefact(TypeArtefact);
					    Player.Reagent -= pr;
                        StaticMethods.use.DeactivateMine();
                        sWin.enabledGetArtefact(TypeArtefact.ToString(), mCollections.titleArtefact(TypeArtefact));
				    }  
					break;
				default: 
					BrameroLab.AddChangeScale(_numBuyTarg);
					Debug.Log("Тут добавил в Павла систему купленный элемент " + _numBuyTarg);
					break;
			}
			// After an affordable click the message, shop reagent label and button states refresh,
			// so items now out of reach are disabled at once.
			BrameroSpeak.ShowMessage(LangXML.Label(416));
			lblCountReactiveInShop.text = "" + Player.Reagent;
			SetColors();
		}
	}
	#endregion
	#region Функции окна в игре
	/// <summary>
	/// While ClsBox.ChangeLevel is set, only btn_Exit reacts and the quick-button fades are frozen.
	/// </summary>
	void CastInGame(){
		if (Input.GetMouseButtonUp (0)){
			r = CamGui.ScreenPointToRay (new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			if (Physics.Raycast(r, out hit, 100, 1 << 15)){
				if (!ClsBox.ChangeLevel || hit.collider.name == "btn_Exit"){
					CastInGame(hit.collider.name);
				}
			}
		}
		if (SeeBtn && !ClsBox.ChangeLevel){
			HintIsGray();
			TurIsGray();
		}
	}
	#endregion
	/// <summary>
	/// Starts the hint button's cooldown: it leaves the raycast layer at once, HintIsGray fades it
	/// out, and it becomes clickable again no earlier than _Time seconds from now.
	/// </summary>
	public void HintIsGrayPU(float _Time){
		bZaglForSpiritHint = false;
		scrButton_hint.gameObject.layer = 2;
		TimeSeeHint = Time.time + _Time;
		HintSpiritOn = true;
	}
	public void TurIsGrayPU(float _Time){
		bZaglForSpiritTur = false;
		scrButton_Tur.gameObject.layer = 2;
		TimeSeeTur = Time.time + _Time;
		TurSpiritOn = true;
	}
	
	/// <summary>
	/// Alpha falls by 3 per second until it is at most 0.13, then, once TimeSeeHint has passed,
	/// rises by 3 per second; at 1 the default colour and layer 15 are restored. Each fade takes
	/// about 0.3 s (0.87 / 3).
	/// </summary>
	void HintIsGray(){
		if (HintSpiritOn){
			if (!bZaglForSpiritHint){
				// The TweenColor is looked up on first use and cached.
				if (tcHint == null) tcHint = scrButton_hint.tweenTarget.GetComponent<TweenColor>();
				if (tcHint.color.a > 0.13f){ 
					_colHint = tcHint.color;
					_colHint.a -= 3 * Time.deltaTime;
					tcHint.color = _colHint;
				} else bZaglForSpiritHint = true;
			} else if (TimeSeeHint < Time.time){
				if (tcHint.color.a < 1){ //Проявление HintSpirit
					_colHint = tcHint.color;
					_colHint.a += 3 * Time.deltaTime;
					tcHint.color = _colHint;
				} else { //Последнее появление
					tcHint.color = scrButton_hint.defaultColor;
					scrButton_hint.gameObject.layer = 15;
					HintSpiritOn = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Same cycle as HintIsGray for the Tur button; finishing it also restores the flame scroll
	/// icon dimmed when a scroll is spent.
	/// </summary>
	void TurIsGray(){
		if (TurSpiritOn){
			if (!bZaglForSpiritTur){
				if (tcTur == null) tcTur = scrButton_Tur.tweenTarget.GetComponent<TweenColor>();
				if (tcTur.color.a > 0.13f){ 
					_colTur = tcTur.color;
					_colTur.a -= 3 * Time.deltaTime;
					tcTur.color = _colTur;
				} else bZaglForSpiritTur = true;
			} else if (TimeSeeTur < Time.time){
				if (tcTur.color.a < 1){ //Проявление TurSpirit
					_colTur = tcTur.color;
					_colTur.a += 3 * Time.deltaTime;
					tcTur.color = _colTur;
				} else { //Последнее появление
					tcTur.color = scrButton_Tur.defaultColor;
					scrButton_Tur.gameObject.layer = 15;
					IconFlameScroll.alpha = 1;
					TurSpiritOn = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Routes a clicked collider name to its action; unknown names are ignored.
	/// </summary>
	void CastInGame(string _nameCast){
		switch (_nameCast) {
			case "btn_hint": 
				StaticMethods.use.Volume(eVolume.PressAnyButton);  //получение окошка
				ClsBox.Hint(true);
				break;
			case "btn_Help": 
				StaticMethods.use.Volume(eVolume.PressAnyButton);  //получение окошка
				SeeHelp();
				break;
			case "btn_Tur": 
            {
				// A scroll is spent only when CreateGuiLighting reports success; otherwise the
				// count, label and icon stay as they were.
				int Tur = Player.Fireball;
				if (Tur > 0){ //Если ТУР больше нуля
					if (ScrMainBox.CreateGuiLighting()){ //Если есть требуемые прямоугольники
						StaticMethods.use.Volume(eVolume.PressAnyButton);
						Tur --;
						lblCountFlameScroll.text = "" + Tur;
						Player.Fireball = Tur;
						// Stays dimmed until TurIsGray finishes or the next Activated(Game) resets
						// alpha to 1.
						IconFlameScroll.alpha = 0.3f;
					}
				}
			}break;
			case "btn_Exit": 
				StaticMethods.use.Volume(eVolume.PressAnyButton);
				Activated(eStatusWindow.Question);
				break;
			case "HelpMGClose":
				goHelpMG.SetActiveRecursively(false);
				SoundManager.PlayOneShot("GUISounds", "ClickButton");
				break;
			default:
				break;
		}
	}
	
	void SaveRezult(){
		Debug.Log ("Сохранил результаты");
	}
	
	void SeeHelp(){
		goHelpMG.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Sets the slider to remaining water over starting water. Below 0.31 the foreground blinks:
	/// white for 0.1 s, then red for 2 * ratio / 0.3 s with a 0.1 s floor, so red shortens as water
	/// runs out; at ratio 0.15 red lasts 1 s, at 0.01 it is held to 0.1 s. Above the threshold a
	/// bar left white is set back to red.
	/// </summary>
	public void SetWaterSlider(float currentTime){
        float newValue = ClsBox.WaterCount / ClsBox.StartWaterCount;
        slTime.sliderValue = newValue;
        if (newValue < 0.31f)
        {
            if (currentTime > lastTimeBlink)
            {
                countChangeColor++;
                bool bWhite = !(countChangeColor % 2 == 0);

                float changeTime = 2 * newValue / 0.3f;
                if (changeTime < 0.1f) changeTime = 0.1f;
                float delta = bWhite ? 0.1f : changeTime;
                lastTimeBlink = currentTime + delta;
                foregroundSliderWater.color = bWhite ? Color.white : Color.red;
            }
        }
        else
        {
            if (countChangeColor % 2 != 0)
            {
                countChangeColor++;
                foregroundSliderWater.color = Color.red;
            }
        }
    }
	
	/// <summary>
	/// The level window closes itself 2.4 s after opening.
	/// </summary>
	public void LevelWindowOn(){
		goLevelWindow.SetActiveRecursively (true);
		Invoke("LevelWindowOff", 2.4f);
	}
	public void LevelWindowOff(){
		goLevelWindow.SetActiveRecursively (false);
	}
	
	/// <summary>
	/// Hides both quick buttons for 3 s: alpha 0, layer 2, and SeeBtn off so the fade cycles pause;
	/// BtnOn then restores default colours and layer 15. When no TweenColor is cached yet, the
	/// button's own object becomes its tween target first so BtnOn has one to reset.
	/// </summary>
	public void BtnOff(){
		SeeBtn = false;
		if (tcTur == null){
			scrButton_Tur.tweenTarget = scrButton_Tur.gameObject;
			scrButton_Tur.UpdateColor(false, true);
			tcTur = scrButton_Tur.tweenTarget.GetComponent<TweenColor>();
		}
		
		Color _i = tcTur.color;
		_i.a = 0;
		tcTur.color = _i;
		scrButton_Tur.tweenTarget.layer = 2;
		
		if (tcHint == null){
			scrButton_hint.tweenTarget = scrButton_hint.gameObject;
			scrButton_hint.UpdateColor(false, true);
			tcHint = scrButton_hint.tweenTarget.GetComponent<TweenColor>();
		}
		_i = tcHint.color;
		_i.a = 0;
		tcHint.color = _i;
		scrButton_hint.tweenTarget.layer = 2;
		
		Invoke("BtnOn", 3);
	}
	public void BtnOn(){
		tcTur.color = scrButton_Tur.defaultColor;
		tcHint.color = scrButton_hint.defaultColor;
		scrButton_Tur.tweenTarget.layer = 15;
		scrButton_hint.tweenTarget.layer = 15;
		SeeBtn = true;
	}
	
	/// <summary>
	/// Sets Status first, since the click handlers pick their input by it, then does the entry work
	/// for the new window.
	/// </summary>
	public void Activated(eStatusWindow _curStatus){
		Status = _curStatus;
		switch (_curStatus) {
			case eStatusWindow.Shop:
				StaticMethods.use.Volume(eVolume.PressAnyButton);
				// Falls back to msCamera.world when no shop camera was assigned; Game mode
				// disables SrmainCamera, so it must be set before Activated(Game) runs.
				if (SrmainCamera == null) SrmainCamera = msCamera.world;
				ScrMainBox.use.myCamera.enabled = false; //Деактивируем главную камеру
				SrmainCamera.enabled = true; //Показываем новую камеру для отображения магазина
				goFinishWindow.SetActiveRecursively(false);
				goCamera.active = true;
				Icos_on_top.active = true;
				Anchor1.active = true;
				Anchor2.active = true;
				Anchor3.active = true;
				
				goShop.SetActiveRecursively(true); //Так как этот объект содержит скрипт отвечающий за действия в магазине
				//Явдется первым делом окна магазина так как он содержит важную инфу "голдАкционное количество реактива в магазине"
				lblCountReactiveInShop.text = "" + Player.Reagent;
				SetColors();
				break;
			case eStatusWindow.Game:
				StaticMethods.use.Volume(eVolume.PressAnyButton);
				SrmainCamera.enabled = false;
				goShop.SetActiveRecursively(false);

				lblCountFlameScroll.text = "" + Player.CountResource(GameResources.FireballScroll);
                IconFlameScroll.alpha = 1;

				goGuiGame.SetActiveRecursively(true);
				goDeepDive.SetActiveRecursively(true);
			    
                // Automatic help appears only before save point 17.
                if (!isFirstShowHelp && IslandWorld.SavePoint < 17)
			    {
			        isFirstShowHelp = true;
                    goHelpMG.SetActiveRecursively(true); //Сначала показываем окно хэлл
                }

                // продвигаем квестовую линию по уровням
                IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.ChangeStateWindow, 1000, true);

				StaticMethods.clearTiles = false;
                // Resets blink parity so the new level's water bar starts red.
                countChangeColor = 0;
                foregroundSliderWater.color = Color.red;
				ScrMainBox.use.StartLevel();
				break;
			// Hides game GUI, help and combo, then fills the results before FinalRunMoney is
			// started.
			case eStatusWindow.FinishWindow:
				ScrMainBox.use.myCamera.enabled = false;
				StaticMethods.use.Volume(eVolume.PressAnyButton);
				goGuiGame.SetActiveRecursively(false);
				if (goHelpMG.active) goHelpMG.SetActiveRecursively(false);
				goFinishWindow.SetActiveRecursively(true);
				goKombo.SetActiveRecursively(false);
				SetRezInFinishWindow();
				break;
			case eStatusWindow.Question:
				StaticMethods.use.Volume(eVolume.PressAnyButton);
		        SetStopGame(true);
				goQuestion.SetActiveRecursively(true);
				break;
		}
	}
	
	/// <summary>
	/// Captures the button colour on the first call and derives a half-transparent copy. Each item
	/// whose price exceeds Player.Reagent moves to layer 2 and is tinted; affordable ones get their
	/// colours and layer 15 back. At the fifth item the loop stops early when no artefact is left,
	/// hiding the artefact button instead of pricing it.
	/// </summary>
	void SetColors(){ //Делает не активными/НЕ Активными кнопки в магазине
		if (StartColor == Color.black){ //Положить новый цвет и инвизивный Цвет
			StartColor = arBtnShop[0].color;
			InvisColor = StartColor;
			InvisColor.a = 0.5f;
		}
		for (int n = 0; n < arCostShop.Length; n++){
			//ниже получить артефакт на продажу если нет то свернуть кнопку и выводить ее при добавлении!
			if (n == 4) {
				if (mCollections.GetRandomArtefact == mCollections.typeArtefactId.none) {
					BrameroLab.ShowButtonBuyArtefact = false;
					return;
				} 
				BrameroLab.ShowButtonBuyArtefact = true;
			}

			if (System.Convert.ToInt32(arCostShop[n].text) > Player.Reagent){	//Делаем неактивной
				arBtnShop[n].transform.parent.gameObject.layer = 2; //Делаем НЕ ДОСТУПНЫМ объект
				arCostShop[n].color = cColors.incorrect;
				arBtnShop[n].color = InvisColor;
			} else if(arCostShop[n].color != StartColor){ //Делаем опять активной
				arCostShop[n].color = cColors.correct;
				arBtnShop[n].color = StartColor;
				arBtnShop[n].transform.parent.gameObject.layer = 15; //Делаем Доступным объект
			}
		}
	}
	
	/// <summary>
	/// Stops scaled time with a time scale of 0 and resumes it with 1; Time.deltaTime-based fades
	/// stop while stopped.
	/// </summary>
	public void SetStopGame(bool _Stop){
	    if (_Stop)
	    {
            Time.timeScale = 0;
        }
	    else
	    {
            Time.timeScale = 1;

	    }
	}

	/// <summary>
	/// The parameters shadow the fields of the same names; only the two total labels are written.
	/// </summary>
	void SetGuiValues(int GuiAllmoney, int GuiCurmoney, int guiAllReactive, int guiCurReactive){
		arFinishWindow[1].text = GuiAllmoney + "";
		arFinishWindow[4].text = guiAllReactive + "";
	}
	
	int BonusPoint;
	/// <summary>
	/// Example: AllPoint1 457 with ProcAddScore 0.2 gives BonusPoint 91, countpoint 548 rounded
	/// down to 540, and 378 experience.
	/// </summary>
	void SetRezInFinishWindow(){
		GuiCurmoney = ClsBox.AllPoint1;
		BonusPoint = (int)(BrameroSkils.ProcAddScore * GuiCurmoney);
		int countpoint = GuiCurmoney + BonusPoint; //Количество очков после добавления ск
		int reactive = Mathf.RoundToInt(BrameroSkils.ProcAddReactive * ClsBox.CountReactive1) + ClsBox.CountReactive1;
		// Rounds down to a multiple of ten; 10 or less credits nothing.
		if (countpoint > 10) countpoint = (countpoint / 10) * 10;
		else countpoint = 0;
		
		// Display totals start from the balances before this level's gains, while Player is
		// credited at once further down.
		GuiAllmoney = Player.Money;
		guiCurReactive = ClsBox.CountReactive1;
		guiAllReactive = Player.Reagent;	
		
	
		arFinishWindow[0].text = Player.txtMoney(GuiCurmoney);
		arFinishWindow[1].text = Player.txtMoney(GuiAllmoney);
		arFinishWindow[3].text = guiCurReactive + "";
		arFinishWindow[4].text = guiAllReactive + "";
		
		SetStep(GuiCurmoney);
		arFinishWindow[2].text = ClsBox.Level1 + "";
		// Selects points as the first line FinalRunMoney counts.
		NumLine = 1;
		//Запустить цифры бонуса за скилз
		Invoke("StartNumbersSkils", 0.5f);
		
		//Вывод очков с окна уровня.
		InterValAddMoney = 0.03f;
		
		//приоб очки
        Player.Money += countpoint;
		//приоб реактивы
        Player.Reagent += reactive;
		//инкубатор
		sWin.PlayEffect(2, reactive);
		//приоб опыт
	    Player.Exp += Mathf.RoundToInt(countpoint * 0.7f);
        //достижения
        if (countpoint >= 2000) mAwards.UpdateCounter("ЭКСПЕРИМЕНТАТОР"); //после завершения одного уровня с итоговым количеством заработанных очков от 2000
        // Thresholds are nested: 4000 or more runs all three award calls.
        if (countpoint >= 3000) mAwards.UpdateCounter("СВЕРХСКОРОСТЬ", "ЭКСПЕРИМЕНТАТОР");//после завершения одного уровня с итоговым количеством заработанных очков от 3000
        if (countpoint >= 4000) mAwards.UpdateCounter("СКОРОСТЬ_СВЕТА", "СВЕРХСКОРОСТЬ", "ЭКСПЕРИМЕНТАТОР");//после завершения одного уровня с итоговым количеством заработанных очков от 4000
	}
	
	/// <summary>
	/// Runs the point bonus counter only if the finish window is still open 0.5 s later.
	/// </summary>
	void StartNumbersSkils(){
		if (Status == eStatusWindow.FinishWindow)
			scrSkilsNumbers1.Run(BonusPoint, true);
	}
	
	/// <summary>
	/// Adds to the points or reagents still to be counted and updates that line's label.
	/// </summary>
	public void AddSkilsBonus(int _Numbers, bool _isPoint){
		if (_isPoint) {
			GuiCurmoney += _Numbers;
			arFinishWindow[0].text = GuiCurmoney + "";
		} else {
			guiCurReactive += _Numbers;
			arFinishWindow[3].text = guiCurReactive + "";
		}
	}
	
	public void SetReactive(int _CountReactive){
		lblCountReactive.text = _CountReactive + "";
	}
	/// <summary>
	/// Each call adds another ChangeScale to the reagent icon.
	/// </summary>
	public void ChGoReagent(){
		goReagents.AddComponent<ChangeScale>().Init(eScOrder.Reagent);
	}
	
	/// <summary>
	/// Shows the water number in cyan for about a second and pulses it around its current scale.
	/// </summary>
	public void SeeWaterScore(int CountWater){
		scrWaterNumbers.gameObject.active = true;
		scrWaterNumbers.SetColor(Color.cyan);
		scrWaterNumbers.SetNumbers(CountWater, true, eGroup.WaterCount);
		scrWaterNumbers.SeeTime = Time.time + 1;
		ChangeScale ch = scrWaterNumbers.gameObject.AddComponent<ChangeScale>();
		ch.StandartScale = scrWaterNumbers.transform.localScale;
		ch.Init(eScOrder.CurPoint);
	}
	
	/// <summary>
	/// Starts FinalRunMoney after 0.5 s, only if the finish window is still open; needed once per
	/// counting line.
	/// </summary>
	public void RunValuesOn(){
		Invoke("RunOn", 0.5f);
	}
	void RunOn(){
		if (Status == eStatusWindow.FinishWindow){
			bRunValues = true;
			StaticMethods.use.Volume(eVolume.RunPoint);
		}
	}
}
