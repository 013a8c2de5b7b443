/*
 * Boots the game and switches between the main menu and the game world. Start checks the window
 * and the screen orientation and installs hooks. LoadingGame then shows optional splash images,
 * running one of five LoadStep stages behind each, and runs the rest behind the main logo. Each
 * stage runs once and in order, since stage 3 needs the menu GUI built in stage 1. After loading,
 * the MainMenu setter drives _MainMenu through fades, music, save loading and camera changes, and
 * static flags carry quality, resolution and pause state to other code.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class Manager : MonoBehaviour {
	public static class STORAGE { public const int SKILLS = 4; }
	// текущий айди билда игры
	[HideInInspector]
	public string IdBuild="SQ002";
	// для корецции
	[SerializeField] private Renderer Logo=null;
	[SerializeField] private Texture DalvetraLogo=null;
	[SerializeField] private ShadowFon Shadow=null;
	// время до следующего лого набылась
	public float timeShowDalvetraLogo=3f;
	// время до следующего лого науамеги и после такгово после загрузо для этого перехода
	public float timeShowBribefenLogo=0.5f;
	public bool _isCheckCorruptedData;
	// переменные которые можно менять из вне старта игры, и они используються если они необходимы
	public static bool isLoadingGame=false;
	public static bool isClosedGame=false;// если true; то приложения закрываеться
	public static bool isSetHooks =false; // если игру закрыть до запуска появаються сообщения
	public static bool LightQulity=false;// если true; то графика лёгкая
	public static bool isLoadSplashScreen=true;// если true; то грузяться логотипы игры
	public static bool isCheckCorruptedData=true;// если ложь то игра не проверяет данные на коррапт
	public static int PixelFillrate=4500; // показатель компа с помощью которого смотриться LightQulity
	//
	private string [] nameLogoImage=new string[]{"logo1.png","logo2.png","logo3.png"}; 
	/// <summary>
	/// Each entry holds an aspect ratio, the light-mode fullscreen width and height, and then the
	/// windowed width and height.
	/// </summary>
	private static aspectMonitor [] lightMinimalResolutions = new aspectMonitor[] {
		new aspectMonitor(4f / 3.0f,1024,768,800,600),
		new aspectMonitor(5.0f / 4.0f,1280,1024,800,600),
		new aspectMonitor(3f / 2f,800,600,720,576),
		new aspectMonitor(1024f / 600f,1024,600,720,576),
		new aspectMonitor(5f / 3f,1280,800,800,600),
		new aspectMonitor(16f / 9f,1280,720,800,600)
	};

	/// <summary>
	/// One flag per LoadStep stage, so a stage already run during the splashes is not run again.
	/// </summary>
	private bool[] stepsLoad=new bool[5];// шаги загрузки

	public static bool isMainMenu=true;// состояние в главном меню или нет
	public static bool isChange=false;
	public static Resolution FullScreenResolution;
	public static Resolution WindowedModeResolution;
	public static bool GameLightQulity=false;
	private static bool isRestore=false;
	public static bool isStartingGame=false;
	
	private bool isChangeSizeResolution=false;
	private static bool isInstantMainGUI=false;
	/// <summary>
	/// Set in load stage 4; the static MainMenu setter starts its coroutine on this instance.
	/// </summary>
	private static Manager use;
	public static Resolution lastApplyResolution;
	private float lastPauseTime;
	
	public static ScrMainMenu_GUI MainMenuGUI=null;
	[SerializeField] private UnityEngine.Object ProgressLoading=null;

	void Start () {if (isPreLoading) StartCoroutine (LoadingGame()); }
	
	/// <summary>
	/// If this is not the first running window, it restores the first one and quits. A screen
	/// taller than it is wide shows a system message and quits. Otherwise the hooks are installed
	/// and flagged for removal on quit.
	/// </summary>
	private bool isPreLoading{
		get{ if(!msWindow.isFirstRunning)
			{ msWindow.RestoreFirstMainWindow(); Application.Quit(); return false; }
			lastApplyResolution=FullScreenResolution=Screen.currentResolution;
			if(FullScreenResolution.height>FullScreenResolution.width)
			{ msHooks.AttentionSystemMessage (); Application.Quit();  return false; }
			msHooks.Set();isSetHooks=true; return true; }
	}
	public static void ApplyFullScreen(bool fullScreen){
		Resolution value=fullScreen?FullScreenResolution:WindowedModeResolution;
		// The resolution is reapplied only when the mode or size differs from what was last
		// applied or stored, so repeated calls with the same value do nothing.
		if(Screen.fullScreen!=fullScreen||mOptions.isFullScreen!=fullScreen||
		   MySaveData.MainDataGame.isFullScreen!=fullScreen||
		   value.width!=lastApplyResolution.width||value.height!=lastApplyResolution.height)
		{	mOptions.isFullScreen=fullScreen;
			MySaveData.MainDataGame.isFullScreen=fullScreen;
			lastApplyResolution=value;
			Screen.SetResolution(value.width,value.height,fullScreen);
		}
	}
	/// <summary>
	/// Returns [fullscreen, windowed], with the refresh rate set to 60 in both.
	/// </summary>
	private static Resolution [] UpdateMainResulitions(Resolution current,bool light)
	{	Resolution[] result = new Resolution[2];
		Resolution windowed=new Resolution();
		windowed.width=640; windowed.height=480; windowed.refreshRate=60;
		current.refreshRate=60;
		// Screens 600 pixels high or less use a height of 600, plus a width of 800 in light mode,
		// with a 640x480 window.
		if (current.height<=600){ current.height=600;if(light)current.width=800;
			result[0]=current; result[1]=windowed; return result; }

		float aspect = 1.0f * current.width / current.height;
		// Light mode takes the first table row whose aspect is within 0.01. For example, 1920x1080
		// (1.778) matches 16:9 and gives 1280x720 fullscreen with an 800x600 window.
		if(light){
			for(int i=0;i<lightMinimalResolutions.Length;i++)
				if (Mathf.Abs(aspect - lightMinimalResolutions[i].aspect) <= 0.01f) {
					current.width = lightMinimalResolutions[i].width;
					current.height = lightMinimalResolutions[i].height;
					windowed.width = lightMinimalResolutions[i].widthWindowed;
					windowed.height = lightMinimalResolutions[i].heightWindowed;
					result[0]=current;result[1]=windowed;return result;
				}
		}
		// 1366x768, 1360x768 and 1360x1024 get an 800x600 window, and 1400x1050 gets a 1024x768
		// one.
		if((current.height==768&&(current.width==1366||current.width==1360))||
		   current.width==1360&&current.height==1024){
			windowed.width=800;windowed.height=600;
		    result[0]=current;result[1]=windowed;return result; }
		if(current.width==1400&&current.height==1050){ 
			windowed.width=1024;windowed.height=768;
			result[0]=current;result[1]=windowed;return result; }
		// Otherwise the window defaults to 800x600. The supported list is scanned from its last
		// entry down to index 1, taking the first size that is smaller than the screen in both
		// axes, at least 800x600 and of the same aspect; for example, on 1920x1080 a listed
		// 1600x900 would be chosen.
		Resolution[] resolutions=Screen.resolutions;
		int count=resolutions==null?0:resolutions.Length;
		windowed.width=800;windowed.height=600;
		for(int i=count-1;i>0;i--){
			int width=resolutions[i].width;
			int height=resolutions[i].height;
			if(width<current.width&&height<current.height){
				if(width >= windowed.width && height >= windowed.height){
					float aspect2=1f*width/height;
					if(Mathf.Abs(aspect - aspect2) <= 0.01f){
						windowed=resolutions[i];  break;
					}
				}
			}
		}
		result[0]=current;result[1]=windowed;return result;
	}

	// загрузка графики 
	private IEnumerator LoadStep (int step) {
		// Each stage runs at most once; a repeated call ends at once.
		if(stepsLoad[step]) yield break;
		stepsLoad[step]=true;
		switch(step){
		case 0:	
				// загружаем инфу с компа
			MySaveData.DataGame.LoadFile data=MySaveData.DataGame.Load("Game",false,true);
			MySaveData.MainDataGame.isCorruptedData=data.isCorrupted;
			bool isCorrect=data.isCorrect;

				// A missing LightQuality1 key, or a stored build ID different from IdBuild, marks
				// a first run. A first run clears the saved data and writes defaults with
				// fullscreen on.
				isCorrect=PlayerPrefs.HasKey("LightQuality1");
				if(isCorrect) isCorrect=MySaveData.DataGame.GetString("ID",true).Equals(IdBuild);
				if(isCorrect){

					MySaveData.MainDataGame.isFullScreen=MySaveData.DataGame.GetString("FullScreen",true).Equals("True");
				}else{ 
					MySaveData.MainDataGame.isFirstRun=true; MySaveData.MainDataGame.isFullScreen=true;
				}
			
				if(MySaveData.MainDataGame.isFirstRun)
				{ MySaveData.DataGame.ClearAll(); MySaveData.MainDataGame.Default(IdBuild); }
				else{ MySaveData.MainDataGame.IDBuild=IdBuild; MySaveData.MainDataGame.Update(); }
				
				// A stored quality choice is used when present. Otherwise light mode is picked
				// when the fill rate is 0 to 1250, or unknown (negative) with under 1500 MB of
				// memory, and that choice is stored.
				int LightQuality1=PlayerPrefs.GetInt("LightQuality1",-1);
				if(LightQuality1>-1){
					LightQulity=LightQuality1 >0? true: false;
					// Splash images load only when the memory size stored at first run exceeds
					// 255; without a stored value, 512 is assumed.
					isLoadSplashScreen=PlayerPrefs.GetInt("DownloadSplash",512)>255;
				}else{
					PixelFillrate=SystemInfo.graphicsPixelFillrate;
					int mSize=SystemInfo.systemMemorySize;
					PlayerPrefs.SetInt("DownloadSplash",mSize);
					LightQulity= (PixelFillrate>-1&&PixelFillrate<=1250)||
						(PixelFillrate<0&&mSize<1500)?true:false;
					PlayerPrefs.SetInt("LightQuality1",LightQulity?1:0);
					isLoadSplashScreen=mSize>255;
				}

            Resolution[] list=UpdateMainResulitions(FullScreenResolution,LightQulity);
			FullScreenResolution=list[0];
			WindowedModeResolution=list[1];
			Debug.Log("Усвтановка резолюшионса "+MySaveData.MainDataGame.isFullScreen+
					  "   "+FullScreenResolution.width+" ddd "+WindowedModeResolution.width);
			ApplyFullScreen(MySaveData.MainDataGame.isFullScreen);
			// One frame passes between applying the resolution and setting quality level 0 (light)
			// or 1.
			yield return null;
			QualitySettings.SetQualityLevel(LightQulity?0:1, true);

			yield break;
		case 1:
			// Localization loads before the menu GUI is created, and stage 3 relies on the
			// MainMenuGUI created here.
			LangXML.LoadLocalizeXML();
			InstantMainMenuGUI();
			yield break;
		case 2:
			InstantDataControl();
			yield break;
		case 3:
			Screen.showCursor=false;
			MainMenuGUI.FirstInitialization();
			// An optional logo file in the data folder replaces the menu logo; a missing or
			// undecodable file leaves the logo unchanged.
			Texture2D loadLogoMain=LoadImage(740,480,Application.dataPath+"/Logo/Logo.png");
			if(loadLogoMain!=null){
				MainMenuGUI.Logo.material.mainTexture=loadLogoMain;
				MainMenuGUI.Logo.enabled=true;
			}
			// In-game light mode is stored separately. It is chosen when the shader level is under
			// 20 or the fill rate is at most 200, and it caps the shader LOD at 300.
			int LightQuality2=PlayerPrefs.GetInt("LightQuality2",-1);
			if(LightQuality2>-1){
				GameLightQulity=LightQuality2==1? true: false;
			}else{
				GameLightQulity= (SystemInfo.graphicsShaderLevel<20||
				SystemInfo.graphicsPixelFillrate<=200)?true:false;
				PlayerPrefs.SetInt("LightQuality2",GameLightQulity?1:0); }
			if(GameLightQulity) Shader.globalMaximumLOD=300;
			MainMenuGUI.enabled=true;
			yield break;
		case 4:
			InstantSoundManager();
			use=this;  
			msWindow.SetTitle=LangXML.Label(110,"Risen Dragons");
			mControl.SetCursor=listCursor.Main;
			yield break;
		default: yield break;
		}
	}
	// грузим игру
	private IEnumerator LoadingGame() {
		Logo.enabled=true;
		int lastLoadStep=0;
		// rate makes t reach 1 in timeShowDalvetraLogo seconds (3 s by default), or at once on a
		// mouse release.
		float rate=1f;
		float t=0;
		// грузим лого
		if(isLoadSplashScreen){
			string pathFolder=Application.dataPath+"/Splash/";
			int count=nameLogoImage.Length;// переменная для цикла
			Texture2D loadbufImage=null; // для загрузки лого
			rate=1f/timeShowDalvetraLogo;// скорость перемещения уменьшения кадра
			// Each splash file that loads runs the next stage while it is shown, and missing files
			// are skipped without using up a stage. With all three files present, stages 0 to 2
			// run here and stages 3 and 4 run afterwards.
			for(int i=0;i<count;i++){
				loadbufImage=LoadImage(1024,768,pathFolder+nameLogoImage[i]);// грузим
				if(loadbufImage!=null){
					Logo.material.mainTexture=loadbufImage; loadbufImage=null;// обнвляем
					yield return StartCoroutine(Shadow.Run(false,true));// перемещаем шторки
					yield return StartCoroutine(LoadStep(lastLoadStep));// грузим этап
					t=0; while (t<1) { t +=Time.deltaTime*rate;
						if(Input.GetMouseButtonUp(0)) t=1f; yield return null; }// ждём выхода
					yield return StartCoroutine(Shadow.Run(true,false));lastLoadStep++;
				}
			}
		}
		// грузим логотип
		Logo.material.mainTexture=DalvetraLogo;
		yield return StartCoroutine(Shadow.Run(false,true));// перемещаем шторки
			// The remaining stages run behind the main logo; with splashes off, all five run here.
			for(int i=lastLoadStep;i<5;i++)yield return StartCoroutine(LoadStep(i));

		yield return StartCoroutine(Shadow.Run(true,false));
		Logo.enabled=false; Destroy(ProgressLoading);
		isLoadingGame=true;
	}
	// загружаем из файла не из ресурсов
	private static Texture2D LoadImage(int width,int height,string pathImage){
		if(File.Exists(pathImage)){
			Stream fileStream=new FileStream(pathImage, FileMode.Open,FileAccess.Read, FileShare.Read);
			Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);


			byte[] readBinary=new byte[fileStream.Length];
			fileStream.Read(readBinary, 0, (int)fileStream.Length);
			bool isCorrect=texture.LoadImage(readBinary);
			fileStream.Close();
			return (isCorrect)?texture:null;
		}
		return null;
	}
	// переклюачем пункты меню
	public static bool MainMenu{ set{ if(isMainMenu!=value && !isChange) {
			isChange=true;use.StartCoroutine(use._MainMenu(value)); } }}
	/// <summary>
	/// value true enters the menu and false enters the game. Audio and screen fade out, the change
	/// happens while hidden, and then they fade back in.
	/// </summary>
	private IEnumerator _MainMenu(bool value){
		// скрываем все анимации перед входом и выходом
		if(!value){ isMainMenu=false; MainMenuGUI.enabled=false; }
		// переключение в и из меню
		MainMenuGUI.Logo.enabled=value;
		SoundManager.FadeOut (true, 1f);
		yield return StartCoroutine(ShadowFon.current.Run(true,false));
		
		SoundManager.Active=false;
		
		if(!value){
			// A save point below 1 plays the opening story with its own music and waits until the
			// menu GUI reports that it has finished.
			bool showStartStory=IslandWorld.SavePoint<1;
			MainMenuGUI.DeActivAll(showStartStory);
			if(showStartStory){
				MainMenuGUI.enabled=true; SoundManager.Active=true;
				SoundManager.Play ("Comics");
				SoundManager.FadeOut (false, 1f);
				yield return StartCoroutine(ShadowFon.current.Run(false,true));
				while(MainMenuGUI.playStartStory) yield return null;
				
				MainMenuGUI.enabled=false; SoundManager.FadeOut (true, 1f);
				yield return StartCoroutine(ShadowFon.current.Run(true,false));
				SoundManager.Active=false;
			}
		}
		if(!value) MainMenuGUI.myCamera.enabled=false; else sWin.Stopped=true;
		// The main GUI is created once, and the switch waits until it reports that it is starting.
		if(!sWin.isStarting ){ InstantMainGUI();
			while(!sWin.isStarting) yield return null;  }
		if(value){ if(Player.isWaitingSave) Player.Save();
			MainMenuGUI.Activate();yield return null;
		}else if(!Player.Name.Equals(Player.PreviousNameEnterGame)){
			Player.PreviousNameEnterGame=Player.Name;
			Player.isApplySave=true;Player.Apply(); IslandWorld.ApplySave=IslandWorld.SavePoint;
			while(Player.isApplySave) yield return null;
		}
		sWin.GUICamera=!value; if(value) MainMenuGUI.myCamera.enabled=true;
		SoundManager.Active=true; yield return null;
		SoundManager.Play (value?"MainMenu":"Game");
		SoundManager.FadeOut (false, 1f);
		yield return StartCoroutine(ShadowFon.current.Run(false,true));
		// isChange is cleared only here at the end, which frees the MainMenu setter for the next
		// switch.
		if(value){ MainMenuGUI.enabled=true; isMainMenu=true; }
		else{ isStartingGame=true;sWin.Stopped=false; }
		isChange=false;
	}
	// If the player has paused the game...
	void OnApplicationPause(bool value)
	{
		if(!isLoadingGame) return;
		// For pause events within 0.15 s of the previous one, an unpause while minimized becomes a
		// restore request: audio is muted and the pause state is left unchanged. Other events
		// still apply.
		if(Time.realtimeSinceStartup>lastPauseTime)
			lastPauseTime=Time.realtimeSinceStartup+0.15f;
		else if (!value && msWindow.isMinimazedGame)  { isRestore=true;
			AudioListener.volume=0; return; }
		isPause=value;
	}
	/// <summary>
	/// Without the main window object, only the time scale changes. With the options window open,
	/// only unpausing acts, by closing panel 15. Otherwise the battle pause or the world pause is
	/// set.
	/// </summary>
	public static bool isPause { set{ if(!(bool)sWin.use) { Time.timeScale = value ? 0f : 1f; return; }
			if(mOptions.isOpenWindow){ if(!value) sWin.DisablePanel(15); return; }
			if(Battle.Starting) infoBattle.isPause= value;
			else sWin.isPauseWorld= value;
		}
	}
	public static void WindowMaximized(){
		if(!isLoadingGame) return;
		// Completes a restore flagged by OnApplicationPause by unpausing and unmuting.
		if(isRestore) { isPause= false; AudioListener.volume=1; }
		isRestore=false;
	}	
	
	// удаляем хуки
	void OnApplicationQuit(){
		isClosedGame=true;
		// Any pending save is written, and installed hooks are removed, before exit.
		if (Player.isWaitingSave) Player.Save();
		if (isSetHooks) msHooks.Unhook ();
	}

	private struct aspectMonitor
	{
		public float aspect;
		public int width;
		public int height;
		public int widthWindowed;
		public int heightWindowed;

		public aspectMonitor(float _aspect, int _width, int _height,int _widthWindowed, int _heightWindowed){
			aspect = _aspect;  width = _width; height = _height;
			widthWindowed = _widthWindowed; heightWindowed = _heightWindowed;
		}
		public bool OverlapAspect(float _aspect, float delta){ return (aspect - delta <= _aspect && _aspect <= aspect + delta); }
	}
	/// <summary>
	/// A static flag ensures the main GUI prefab is created only once.
	/// </summary>
	public static void InstantMainGUI(){ if(!isInstantMainGUI){ isInstantMainGUI=true;
			Instantiate(Resources.Load("Prefabs/GUI/MainGUI"));} }
	private void InstantMainMenuGUI(){MainMenuGUI=
		(Instantiate(Resources.Load("Prefabs/GUI/MainMenu_GUI")) as GameObject).
					GetComponent<ScrMainMenu_GUI>();
	}
	private void InstantDataControl(){Instantiate(Resources.Load("Prefabs/Control/DataControl")); }
	private void InstantSoundManager(){Instantiate(Resources.Load("Prefabs/Control/SoundsManager")); }
}
