/*
 * Drives the main menu: each frame, once Manager.isLoadingGame is set, a mouse release is raycast
 * and the hit collider's name is routed to the handler for curWindow, unless the intro story is
 * playing, which takes over input. ActivNeedMenu and DeActivMenu show or hide the objects in
 * arWindows and set curWindow, and most handlers move between windows only through them. Profiles
 * live in arProfiles, with hitCurPlayer as the highlighted row and CurPlayer as the committed
 * choice; SaveData writes changes back into MySaveData.MainDataGame. FirstInitialization must run
 * before input is handled, since it fills arProfiles and CurPlayer.
 */
using System;
using UnityEngine;

public class ScrMainMenu_GUI : MonoBehaviour {
	/// <summary>
	/// Capacity of the profile list, and also the number of colour rows SetStartColor repaints.
	/// </summary>
	private const int MaxCountProfieles = 6;
	public Renderer Logo;
	public bool skipStartStory;
	[SerializeField]
	private GameObject dragon;
	public enum eWindow {
		Main,
		ChoisePlayer,
		Enter_name,
		Attention,
		Question,
		Options,		
	}
	/// <summary>
	/// Static so clsMessage.Speak can copy it into oldWindow, which DeActivMenu(Attention) restores
	/// when the notice closes.
	/// </summary>
	public  static eWindow curWindow = eWindow.Main;
	public UILabel[] arUILabelProfiles = new UILabel[6];
	public UISlicedSprite[] arUIColorLabelProfiles = new UISlicedSprite[6];
	public GameObject[] arWindows = new GameObject[5];
	/// <summary>
	/// Profile names in list order; may be null before LoadData, which CountProfiles treats as zero
	/// profiles.
	/// </summary>
	private string[] arProfiles;
	
	private string CurPlayer;
	
	public Camera myCamera;
	public UILabel lblCurPlayer;
	public UIInput myInputName;
	public UILabel uiEnterName;
	public UILabel uiAttention;
	public UILabel uiQuestion;
	
	[SerializeField]
	private UITexture storyTexture;
	[SerializeField]
	private Material[] storyKadr;
	[SerializeField]
	private Collider buttonColNextStory;
	[SerializeField]
	private UILabel buttonTextNextStory;
	[SerializeField]
	private UISprite buttonIconNextStory;
	
	
	
	/// <summary>
	/// Row painted with HitColorLine; SetStartColor resets every row, so each selection repaints
	/// all rows and then highlights one.
	/// </summary>
	private UISlicedSprite curLine = null;
	/// <summary>
	/// Profile highlighted in the choose-player window; it becomes CurPlayer only on BtnChoice, and
	/// it is the one removed when deletion is confirmed.
	/// </summary>
	private string hitCurPlayer = string.Empty;
	private Color HitColorLine = new Color(0, 255f, 0, 255f);
	private Color StartColorLine = new Color(255f, 255f, 255f, 150f);
	public UILabel[] arLabLocaliz;
	public GameObject goBackGround;
	private bool isLocalise = false; 
	
	/// <summary>
	/// Set on first run so adding the first profile commits it at once and name entry closes to the
	/// main menu instead of the profile list.
	/// </summary>
	private bool FirstStart;

	
	// #005 Громкость =========
	[SerializeField]
	private UISlider sliderSound;
	[SerializeField]
	private UISlider sliderMusik;	
	
	Ray r;
	RaycastHit hit;
	string _name;
	private bool playShowingKadrStory = false;
	private bool playHidingKadrStory = false;
	private float timeShowingKadrStory = 0;
	private bool flagM;
	public bool playStartStory = false;
	private int indexStoryKadr = 0;
	public UISprite[] togglesOptions;
	
	/// <summary>
	/// Real-time moment before which slider callbacks are ignored; set by InfoUpdateOptions.
	/// </summary>
	private float blockedTime;
	public static eWindow oldWindow = eWindow.Main;
	
	
	void Update(){
		
		// Menu input waits until Manager.isLoadingGame is set.
		if(!Manager.isLoadingGame) 
			return;
		
		// While the intro story plays, its own click handling replaces the window dispatch below.
		if(playStartStory){
			PlayFirstStory();
			return;
		}

		if (Input.GetMouseButtonUp(0)) {
			// Mask 16384 is 1 << 14, so only colliders on layer 14 within 1000 units can be hit;
			// the collider's name identifies the button.
			if(Physics.Raycast(myCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)), out hit, 1000f, 16384)){
				_name = hit.collider.name;
				
				if(curWindow == eWindow.Main){ 
					CastToMain(_name);
				} else 
					if(curWindow == eWindow.ChoisePlayer){ 
						CastToChoisePlayer(_name);
					} else 
						if(curWindow == eWindow.Enter_name){ 
							CastToEnter_name(_name);
						} else 
							if(curWindow == eWindow.Attention){ 
								CastToAttention(_name);
							} else 
								if(curWindow == eWindow.Question){ 
									CastToQuestion(_name);
								} else 
									if(curWindow == eWindow.Options){ 
										CastToOptions(_name);
									}
			}			
		}	
	}
	
	 //обработчик изменения ползунка музыки
	void OnSliderMusicChange(float value)	{
		// Ignored shortly after the options window opens, so filling the sliders from saved values
		// does not feed back into the volume.
		if(Time.realtimeSinceStartup < blockedTime) 
			return;
		
		SoundManager.Volume(value, false);
		
	}	

	//обработчик изменения ползунка звука
	void OnSliderSoundChange(float value)	{
		
		if(Time.realtimeSinceStartup < blockedTime) 
			return;

		SoundManager.Volume(value, true);
	}

    /// <summary>
    /// Collider, label and icon are switched together; the icon's enabled state stands for all
    /// three, so setting the same value every frame does nothing once it is in place.
    /// </summary>
    private bool showNextButtonStory{
		set{
			if(buttonIconNextStory.enabled != value){   
				buttonColNextStory.enabled = value; 
				buttonTextNextStory.enabled = value;
				buttonIconNextStory.enabled = value;
			}
		}
	}
	
	/// <summary>
	/// Localize runs only once because of isLocalise; LoadData rereads the save on every call.
	/// </summary>
	public void FirstInitialization(){ 
		Localize();
		LoadData();
	}
	
	private int CountProfiles{ 
		get{ 
			return arProfiles != null? arProfiles.Length : 0;
		}
	}	
	
	public void LoadData(){  	
		arProfiles = MySaveData.MainDataGame.Profiles; 
		CurPlayer = MySaveData.MainDataGame.Current; 

		if(string.IsNullOrEmpty(CurPlayer)){
			// With no stored current name a localized default is used and written back, so the
			// Current.Equals check in SaveData has a value to compare.
			CurPlayer = LangXML.Label(782,"Player");
			MySaveData.MainDataGame.Current = CurPlayer;
		}
		// On first run the name-entry window opens directly through the BtnNP branch, prefilled
		// with CurPlayer, instead of the main menu.
		if(MySaveData.MainDataGame.isFirstRun){
			FirstStart = true;
			CastToChoisePlayer("BtnNP");
		} else {
			lblCurPlayer.text = CurPlayer;
			ActivNeedMenu(eWindow.Main);
			mOptions.isFullScreen = MySaveData.MainDataGame.isFullScreen;
			Player.Update();		
		}
		
		// Both corruption flags are cleared after reading so the notice (message 7) appears once;
		// it opens on top of whichever window was just chosen.
		if(MySaveData.MainDataGame.isCorruptedData || Player.isCorruptedData){ 
			MySaveData.MainDataGame.isCorruptedData = false;
			Player.isCorruptedData = false;			
			clsMessage.Speak(7);
			ActivNeedMenu(eWindow.Attention);
		}	
		
	}
	

	private void Localize(){
		if(!isLocalise){
			isLocalise = true;

			// Labels 0 to 16 take entries 60 to 76; index 17 is left for the story caption set by
			// PlayFirstStory and DeActivAll.
			for (int i = 0; i < 17; i++) {
				arLabLocaliz[i].text = LangXML.Label(i+60);
			}

			buttonTextNextStory.text = LangXML.Label(125);
			arLabLocaliz[18].text = LangXML.Label(775);
			arLabLocaliz[19].text = LangXML.Label(776);
			arLabLocaliz[20].text = LangXML.Label(710);
			arLabLocaliz[21].text = LangXML.Label(65);
			arLabLocaliz[22].text = LangXML.Label(64);
		}
		
	}
	
	private void RemoveProfile(string nameRemoveProfile){ 
		int _CountProfiles = CountProfiles;
		
		// Deleting needs at least two profiles and a highlighted one; otherwise message 4 is
		// shown.
		if(_CountProfiles > 1 && hitCurPlayer != string.Empty){ 
			
			for (int i = 0; i < _CountProfiles; i++) {
				if(arProfiles[i].Equals(nameRemoveProfile)){ 
					arProfiles[i] = string.Empty;
					break;	
				}
			}
		
			// Shifts later names down over the blanked slot. Example: A,B,C removing B gives
			// A,'',C; at i=2 slot 1 is empty so C moves up, leaving A,C,'' and the resize drops
			// the last slot.
			for (int i = 1; i < _CountProfiles; i++) {
				if(string.IsNullOrEmpty(arProfiles[i-1])){ 
					arProfiles[i-1] = arProfiles[i];
					arProfiles[i] = string.Empty;
				}
			}
			
			Array.Resize(ref arProfiles, _CountProfiles - 1);
			
			RefreshDataInProfileWindow();
			
			// Selection falls back to the first profile after a deletion.
			hitCurPlayer = arProfiles[0];
			SetStartColor();
			
			curLine = arUIColorLabelProfiles[0];
			curLine.color = HitColorLine;
			
			// Player data for the removed name is discarded before the shortened list is saved.
			Player.Remove(nameRemoveProfile);
			SaveData(false);
		} else { 
			clsMessage.Speak(4);
			ActivNeedMenu(eWindow.Attention);
		}
	}
	
	private void AddNewProfile(string nameNewProfile){ 
		
		// Empty input and the single character "|" count as no name and show message 2.
		if(nameNewProfile != string.Empty && nameNewProfile != "|"){ 
			
			bool isErrorName = false;
			for(int i = 0; i < CountProfiles; i++){ 
				
				// An exact, case-sensitive match counts as a duplicate and shows message 3.
				if(!string.IsNullOrEmpty(arProfiles[i]) && arProfiles[i] == nameNewProfile){ 
					isErrorName = true;
					clsMessage.Speak(3);
					ActivNeedMenu(eWindow.Attention);
					break;
				}
			}
			
			if(!isErrorName){ 
				bool result = false;
				int _CountProfiles = CountProfiles;
				
				// With all six slots used, result stays false and message 1 is shown.
				if(_CountProfiles < MaxCountProfieles){
					_CountProfiles++;
					Array.Resize(ref arProfiles, _CountProfiles);
					arProfiles[_CountProfiles - 1] = nameNewProfile;
					
					hitCurPlayer = nameNewProfile; 
					SetStartColor();
					// The new name is appended, so its row index is the new count minus one.
					curLine = arUIColorLabelProfiles[_CountProfiles - 1];
					curLine.color = HitColorLine;
					result = true;                              
				}
				
				if(result){ 
					RefreshDataInProfileWindow();
					DeActivMenu(eWindow.Enter_name);
											
					// On first run the new profile is committed at once through the BtnChoice
					// branch, which also closes the profile window, returns to Main and saves.
					if(FirstStart){ 
						FirstStart = false;
						CastToChoisePlayer("BtnChoice");
					}
					
					SaveData(false);
					
				} else { 
					clsMessage.Speak(1);
					ActivNeedMenu(eWindow.Attention);
				}
				
				
				
			}			
		} else 
		{
			clsMessage.Speak(2);
			ActivNeedMenu(eWindow.Attention);		
		}
	}
	
	private void RefreshDataInProfileWindow(){ 
		// All labels are blanked first so a shorter list leaves no stale names.
		for(int i = 0; i < arUILabelProfiles.Length; i++){ 
			arUILabelProfiles[i].text = string.Empty;
		}
		
		for(int i = 0; i < arProfiles.Length; i++){
			
			// Filling stops at the first empty name, so names after a gap are not shown.
			if(string.IsNullOrEmpty(arProfiles[i])) 
				break;
			arUILabelProfiles[i].text = arProfiles[i]; 
		}
		
	}
    
	
	/// <summary>
	/// Runs one step of a four-frame intro per Update: fade in, hold, wait for Next_0, fade out,
	/// advance. Fade-in adds 2.5 alpha per second (about 0.4 s from zero) and then starts a 3 s
	/// real-time hold; fade-out removes 4 per second until picture and caption both drop below
	/// 0.01.
	/// </summary>
	private void PlayFirstStory(){ 
		if(playShowingKadrStory){
			if(storyTexture.alpha < 1){ 
				storyTexture.alpha += Time.smoothDeltaTime * 2.5f;
			}
			
			if(arLabLocaliz[17].alpha < 1){ 
				arLabLocaliz[17].alpha += Time.smoothDeltaTime * 2.5f;
			}
			
			if(storyTexture.alpha >= 1 && arLabLocaliz[17].alpha >= 1){ 
				playShowingKadrStory = false;
				timeShowingKadrStory = Time.realtimeSinceStartup + 3;
			}
	
		} else{ 
			if(playHidingKadrStory){ 
				if(storyTexture.alpha > 0.01f){ 
					storyTexture.alpha -= Time.smoothDeltaTime * 4f;
				}
				
				if(arLabLocaliz[17].alpha > 0.01f){ 
					arLabLocaliz[17].alpha -= Time.smoothDeltaTime * 4f;
				}
				
				
				if(storyTexture.alpha < 0.01f && arLabLocaliz[17].alpha < 0.01f){ 
					playHidingKadrStory = false;
					indexStoryKadr++;

					// After the second frame the main game GUI is created, once, guarded by flagM.
					if(!flagM && indexStoryKadr == 2){ 
						flagM = true;
						Manager.InstantMainGUI();
					}

					// After frame index 3 the story window closes and normal menu input resumes;
					// otherwise the next material and caption label 126 plus the index are loaded
					// at zero alpha.
					if(indexStoryKadr == 4){ 
						showNextButtonStory = false;	
						arWindows[6].SetActiveRecursively(false);
						arLabLocaliz[17].text = string.Empty;
						playStartStory = false;
					} else {					
						playShowingKadrStory = true;

						storyTexture.alpha = 0f;
						storyTexture.material = storyKadr[indexStoryKadr];
						
						arLabLocaliz[17].alpha = 0f;
						arLabLocaliz[17].text = LangXML.Label(126 + indexStoryKadr);
					} 
				}
			} else {
				
				// The Next button stays hidden during the hold.
				if(Time.realtimeSinceStartup < timeShowingKadrStory)
					return;
				
				showNextButtonStory = true;

				if (Input.GetMouseButtonUp(0)) { 
					// Same layer-14 raycast as Update; only the Next_0 collider advances the
					// story.
					if(Physics.Raycast(myCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)), out hit, 1000f, 16384)){
						_name = hit.collider.name;
						
						if(_name.Equals("Next_0")){ 
							showNextButtonStory = false;
							playHidingKadrStory = true;
							SoundManager.PlayOneShot("GUISounds","ClickButton");                                               
						}
					}			
				}
			}			
		}
		
		


	}
	
	/// <summary>
	/// Reopens the background and main window and turns the menu camera back on.
	/// </summary>
	public void Activate(){ 
		goBackGround.SetActiveRecursively(true);
		ActivNeedMenu(eWindow.Main);
		myCamera.enabled = true;
	}

	
	/// <summary>
	/// Hides the menu; with showStartStory it resets the intro to frame 0 with caption label 126
	/// and starts its fade-in, after which Update routes everything to PlayFirstStory.
	/// </summary>
	public void DeActivAll(bool showStartStory){ 
		DeActivMenu(eWindow.Question);
		DeActivMenu(eWindow.Main);
		
		goBackGround.SetActiveRecursively(false);
		
		if(showStartStory){ 
			
			storyTexture.alpha = 0f;
			indexStoryKadr = 0;
			storyTexture.material = storyKadr[indexStoryKadr];
			
			arLabLocaliz[17].alpha = 0f;
			arLabLocaliz[17].text = LangXML.Label(126 + indexStoryKadr);
			arWindows[6].SetActiveRecursively(true);
			
			showNextButtonStory = false;	
			playShowingKadrStory = true;
			playStartStory = true;
		}
		
	}
	
	/// <summary>
	/// Fills the options window from mOptions after SaveTempValues; blockedTime is set before the
	/// slider values are assigned so their change callbacks are skipped.
	/// </summary>
	void InfoUpdateOptions(){ 
		
		mOptions.SaveTempValues();
		
		togglesOptions[0].enabled = mOptions.isFullScreen;
		togglesOptions[1].enabled = mOptions.isGameCursor;
		
		blockedTime = Time.realtimeSinceStartup + 0.35f;
		
		sliderMusik.sliderValue = mOptions.volumeMusic;
		sliderSound.sliderValue = mOptions.volumeSound;

		mOptions.isOpenWindow = true;
	}
	
	
	/// <summary>
	/// OkO closes options, which saves through DeActivMenu; Ch and ChCur set mOptions.tInput to 2
	/// or 3 and then mirror the matching mOptions flag in the toggle sprite.
	/// </summary>
	private void CastToOptions(string _name){ 
		if(_name.Equals("OkO")){ 
			SoundManager.PlayOneShot("GUISounds","ClickButton");
			DeActivMenu(eWindow.Options);
		} else 
			if(_name.Equals("Ch")){             // На полный экран Вкл/Выкл
				mOptions.tInput = 2;
				SoundManager.PlayOneShot("GUISounds","ClickButton");
				togglesOptions[0].enabled = mOptions.isFullScreen;
			} else 
				if(_name.Equals("ChCur")){   // игровой курсор Вкл/Выкл
					mOptions.tInput = 3;
					SoundManager.PlayOneShot("GUISounds","ClickButton");
					togglesOptions[1].enabled = mOptions.isGameCursor;
				} 
	}
	
	
	
	/// <summary>
	/// The question window serves both exit and profile deletion, told apart by comparing
	/// CurMessage with m6. OK on exit quits and disables this script; OK otherwise removes
	/// hitCurPlayer.
	/// </summary>
	private void CastToQuestion(string _name){ 		
		if(_name.Equals("OkQ")){ 
			SoundManager.PlayOneShot("GUISounds","ClickButton");
			if(clsMessage.CurMessage == clsMessage.m6){ 
				Application.Quit();
				enabled = false;
			} else { 
				RemoveProfile(hitCurPlayer);
				DeActivMenu(eWindow.Question);
			}
		} else 
			if(_name.Equals("NoQ")){ 
				DeActivMenu(eWindow.Question);
				SoundManager.PlayOneShot("GUISounds","ClickButton");
				// DeActivMenu(Question) has set curWindow to ChoisePlayer; for the exit question
				// it is reset to Main and the dragon is shown again.
				if(clsMessage.CurMessage == clsMessage.m6){ 
					curWindow = eWindow.Main;
					showDragon = true;
				}
			}
	} 
	
	/// <summary>
	/// Closing returns to the window recorded in oldWindow by clsMessage.Speak.
	/// </summary>
	private void CastToAttention(string _name){ 
		if(_name.Equals("OkAt")){ 
			SoundManager.PlayOneShot("GUISounds","ClickButton");
			DeActivMenu(eWindow.Attention);
		}
	}
	
	private void CastToEnter_name(string _name){ 
		if(_name.Equals("OkEn")){ 
			SoundManager.PlayOneShot("GUISounds","ClickButton");
			AddNewProfile(uiEnterName.text);
		} else 
			if(_name.Equals("NoEn")){ 
				SoundManager.PlayOneShot("GUISounds","ClickButton");
				// Cancel is refused while no profile exists, so name entry cannot be left without
				// one (message 5).
				if(CountProfiles > 0){ 
					DeActivMenu(eWindow.Enter_name);
				} else {
					clsMessage.Speak(5);
					ActivNeedMenu(eWindow.Attention);
				}
			} else
				if(_name.Equals("btn_EntName")){ 
					SoundManager.PlayOneShot("GUISounds","ClickButton");
					EnterCarat();
				}
	}
	
	/// <summary>
	/// BtnChoice commits the highlighted profile, BtnDel asks for confirmation and BtnNP opens name
	/// entry; any other collider is read as a profile row.
	/// </summary>
	private void CastToChoisePlayer(string _name){ 
		if(_name.Equals("BtnChoice")){ 
			CurPlayer = hitCurPlayer; 
			lblCurPlayer.text = CurPlayer; 
			SoundManager.PlayOneShot("GUISounds","ClickButton");
			DeActivMenu(eWindow.ChoisePlayer);
		} else 
			if(_name.Equals("BtnDel")){ 
				SoundManager.PlayOneShot("GUISounds","ClickButton");
				if(CountProfiles > 1){ 
					// The prompt is label 59 followed by the highlighted name; since it differs
					// from m6, CastToQuestion treats OK as deletion.
					clsMessage.CurMessage = LangXML.Label(59)+" "+hitCurPlayer+" ? ";
					ActivNeedMenu(eWindow.Question);
					showDragon = false;
				} else { 
					clsMessage.Speak(4);
					ActivNeedMenu(eWindow.Attention); 
				}
			} else 
				if(_name.Equals("BtnNP")){ 
					ActivNeedMenu(eWindow.Enter_name);
					// Name entry is prefilled with the current player's name.
					myInputName.text = CurPlayer;
					EnterCarat();
					SoundManager.PlayOneShot("GUISounds","ClickButton");
				} else {  
					int num = -1;
					try{
						// Row index is the last character of the collider name, so a name ending
						// in 3 selects arProfiles[3]. A non-digit throws, the exception is
						// swallowed and num stays -1, so the click is ignored.
						num = Convert.ToInt32(_name[_name.Length - 1]+string.Empty);
					} catch{}
					
					if(num > -1 && num < CountProfiles){ 
						if(!string.IsNullOrEmpty(arProfiles[num])){ 
						
							SetStartColor();
							curLine = arUIColorLabelProfiles[num];
							
							hitCurPlayer = arProfiles[num]; 
							arUIColorLabelProfiles[num].color = HitColorLine;
							
							SoundManager.PlayOneShot("GUISounds","ClickButton");
						}			
					}
				}
	}
	
	/// <summary>
	/// Rows holding a profile get StartColorLine; rows from CountProfiles up to six are greyed with
	/// (190,180,190)/255.
	/// </summary>
	private void SetStartColor(){ 
		for(int i = 0; i < CountProfiles; i++){ 
			arUIColorLabelProfiles[i].color = StartColorLine;
		}
		Color _unActiveColor = new Color(190f/255f,180f/255f,190f/255f);		          
		
		for(int i = CountProfiles; i < MaxCountProfieles; i++){ 
			arUIColorLabelProfiles[i].color = _unActiveColor;
		}
	}
	
	private void CastToMain(string _name){ 
		// Exit asks for confirmation with message 6 (m6), which CastToQuestion recognizes.
		if(_name.Equals("BtnExit")){ 
			clsMessage.Speak(6);
			ActivNeedMenu(eWindow.Question);
			SoundManager.PlayOneShot("GUISounds","ClickButton");
		} else 
			if(_name.Equals("BtnOptions")){ 
				ActivNeedMenu(eWindow.Options);
				SoundManager.PlayOneShot("GUISounds","ClickButton");
			} else
				if(_name.Equals("BtnPlay")){ 
					SoundManager.PlayOneShot("GUISounds","ClickButton");
					// Only clears Manager.MainMenu; the menu windows themselves are not changed
					// here.
					Manager.MainMenu = false;
					
				} else 
					if(_name.Equals("BtnCurPlayer")){ 
						SoundManager.PlayOneShot("GUISounds","ClickButton");
						ActivNeedMenu(eWindow.ChoisePlayer);
					} else 
					if(_name.Equals("BtnCredits")){ 
						SoundManager.PlayOneShot("GUISounds","ClickButton");
						// Credits open and close over the main window without changing curWindow,
						// so both buttons are handled under Main.
						arWindows[7].SetActiveRecursively(true);
					} else 
					if(_name.Equals("CloseCredits")){ 
						SoundManager.PlayOneShot("GUISounds","ClickButton");
						arWindows[7].SetActiveRecursively(false);
					} 
	}
	
	/// <summary>
	/// With WindowOptions true, saveData stays false and only Player.isCheckChangedOptions(false)
	/// runs.
	/// </summary>
	private void SaveData(bool WindowOptions){ 
		bool saveData = false;
		
		if(!WindowOptions){
			if(MySaveData.MainDataGame.Profiles != null && arProfiles != null){ 
				int _CountProfiles = CountProfiles;
				// A length change or any differing name marks the list changed; then the stored
				// list is replaced with arProfiles.
				if(MySaveData.MainDataGame.Profiles.Length != _CountProfiles){ 
					saveData = true;
				} else {
					for(int i = 0; i < _CountProfiles; i++){
						if(!arProfiles[i].Equals(MySaveData.MainDataGame.Profiles[i])){
							saveData = true;
						}
					}	
					
				}
				
				if(saveData){ 
					MySaveData.MainDataGame.Profiles = null;
					MySaveData.MainDataGame.Profiles = arProfiles;
				}	
			}
			
			// Switching player clears and reloads Player state and resets PreviousNameEnterGame.
			if(!MySaveData.MainDataGame.Current.Equals(CurPlayer)){ 
				MySaveData.MainDataGame.Current = CurPlayer;
				saveData = true;
				
				Player.Clear();
				Player.PreviousNameEnterGame = string.Empty;
				Player.Update();
			}
			
		}
		
		// Called on every path with whether profile or player data changed.
		Player.isCheckChangedOptions(saveData);
		
	}
	
	private void EnterCarat(){ 
        myInputName.selected = true;
	}
		
	private bool showDragon{
		set{
			dragon.SetActiveRecursively(value);
		}
	}
	
	/// <summary>
	/// Sets curWindow and shows the matching object: arWindows 0 Attention, 1 Enter_name, 2
	/// Options, 3 ChoisePlayer, 4 Question, 5 Main. Any other value only logs an error.
	/// </summary>
	private void ActivNeedMenu(eWindow _window){ 
		curWindow = _window;	
		if(_window == eWindow.Attention){ 
			uiAttention.text = clsMessage.CurMessage;
			if(!arWindows[0].active){ 
				arWindows[0].SetActiveRecursively(true);
			}

		} else 
			if(_window == eWindow.ChoisePlayer){ 		
				
				// The profile list replaces the main window and hides the dragon.
				if(arWindows[5].active){ 
					arWindows[5].SetActiveRecursively(false);
				}
				showDragon = false;
				
				if(!arWindows[3].active){ 
					arWindows[3].SetActiveRecursively(true);
				}
				
				RefreshDataInProfileWindow();
				SetStartColor();
				
				// Re-highlights the committed player's row when found; otherwise hitCurPlayer
				// keeps its previous value.
				if(CurPlayer != string.Empty){ 
					for(int i = 0; i < arProfiles.Length; i++){ 
						if(CurPlayer == arProfiles[i]){ 
							hitCurPlayer = CurPlayer; 
							curLine = arUIColorLabelProfiles[i];
							curLine.color = HitColorLine;
							break;
						}
					}
				}
				
				
			} else 
				if(_window == eWindow.Enter_name){ 
					arWindows[1].SetActiveRecursively(true);
				} else 
					if(_window == eWindow.Question){ 
						uiQuestion.text = clsMessage.CurMessage;
						arWindows[4].SetActiveRecursively(true);
						showDragon = false;
					}else 
						
						if(_window == eWindow.Options){ 
							InfoUpdateOptions();
							arWindows[5].SetActiveRecursively(false);
							showDragon = false;
							arWindows[2].SetActiveRecursively(true);
						} else 
							if(_window == eWindow.Main){ 
								arWindows[5].SetActiveRecursively(true);
								showDragon = true;
							} else 
								Debug.LogError("Не обработан запрос ActivNeedMenu !"+_window+"!");
		
	}
	
	/// <summary>
	/// Hides a window and picks the next curWindow: name entry returns to the profile list (or to
	/// Main on first start), the profile list and options return to Main and save, the question
	/// returns to the profile list, and a notice restores oldWindow.
	/// </summary>
	private void DeActivMenu(eWindow _window){ 
		if(_window == eWindow.Enter_name){ 
			arWindows[1].SetActiveRecursively(false);
			if(!FirstStart){ 
				curWindow = eWindow.ChoisePlayer;
			} else {
				curWindow = eWindow.Main;
			}		
		} else 
			if(_window == eWindow.ChoisePlayer){ 
				arWindows[3].SetActiveRecursively(false);
				ActivNeedMenu(eWindow.Main);
				SaveData(false);    
			} else 
				if(_window == eWindow.Attention){ 
					arWindows[0].SetActiveRecursively(false);
					curWindow = oldWindow;
					// Refocuses the name field when a notice raised during name entry closes.
					if(curWindow == eWindow.Enter_name){ 
						EnterCarat();
					}
				} else 
					if(_window == eWindow.Question){ 
						arWindows[4].SetActiveRecursively(false);
						curWindow = eWindow.ChoisePlayer;
					} else 
						if(_window == eWindow.Options){ 
							arWindows[2].SetActiveRecursively(false);
							mOptions.isOpenWindow = false;
							ActivNeedMenu(eWindow.Main);
							SaveData(true);
						} else 
							if(_window == eWindow.Main){ 
								arWindows[5].SetActiveRecursively(false);
								showDragon = false;
								curWindow = eWindow.Main;
								arWindows[2].SetActiveRecursively(false);
							} else
								Debug.LogError("BrameRoMes Не обработан запрос DeActivNeedMenu !"+_window+"!");
	}
	
}
