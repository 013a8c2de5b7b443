/*
 * Keeps a static instance, use, set in Awake, through which other code opens and closes the mine
 * mini-game and plays its sounds. Opening runs only when the mini-game camera is off and
 * BrameroGameOn is false: it sets skill parameters, computes the starting water, enables the
 * mini-game GUI and camera, shows the shop window and disables sWin control; DeactivateMine
 * reverses this. Volume maps each eVolume value to a sound group and clip. Start fills the
 * localized labels through SetXMLData.
 */
using UnityEngine;

public class StaticMethods : MonoBehaviour {
	public GameObject Minigame_GUI;

	public BrameroGui scrMainGui;

	[SerializeField]
    private SetXMLData xmlText;
	
	/// <summary>
	/// Keeps the mini-game from being opened or closed twice in a row.
	/// </summary>
	public static bool BrameroGameOn = false;
	public static bool clearTiles = false;
	public GameObject goShop;
	
	public static bool ShopOn = false;
	private bool XMLSet = false;
	public static bool initFirstShopCell = false;
	
	public static StaticMethods use = null;
	void Awake(){ 
		use = this;
	}
	
	void Start () {
		xmlText.Localize();
	}
	
	public static void ActivateShopMine(){
		// With no instance yet, the Mine prefab from Resources is instantiated first.
		if(!use){ 
			Instantiate(Resources.Load("Prefabs/InGame/Mine"));			
		}
		use._ActivateShopMine();
	}
	
	public void _ActivateShopMine(){ 
		if(!BrameroGui.use.CamGui.enabled && !BrameroGameOn){ 
			BrameroGameOn = true;
			BrameroSkils.SetParameters(0.2f,
			5, 0.3f, 2, 
			0.1f, 0.2f, true ); 
			
			// Starting water is the base plus ProcWaterBase as a fraction of it; with a base of
			// 100 and ProcWaterBase 0.2 it would be 120.
			ClsBox.StartWaterCount = ClsBox.BaseWaterCount1 + ClsBox.BaseWaterCount1*BrameroSkils.ProcWaterBase;
			
			Minigame_GUI.active = true;
			scrMainGui.enabled = true;
			BrameroGui.use.CamGui.enabled = true; 
			BrameroGui.use.Activated(eStatusWindow.Shop);
			sWin.ActiveControl = false;
			use.Volume(eVolume.StartGame);
		}
	}
	
	public void DeactivateMine(){ 
		if(BrameroGameOn){ 
			BrameroGui.use.CamGui.enabled = false;
			scrMainGui.enabled = false;
			Minigame_GUI.SetActiveRecursively(false);
			BrameroGameOn = false;
			sWin.ActiveControl = true;
			use.Volume(eVolume.ExitGame);
		}
	}
	public void Volume(eVolume _Volume){ 
		// Several events share a clip: KomboStart and KomboEnd; BonusRocketDynamite, BonusBird and
		// RocketBabah; SkilBonus and RunPoint. Values without a case are only logged.
		switch (_Volume) {
		case eVolume.StartGame:
			SoundManager.PlayOneShot("GUISounds", "ClickLabaratory");
			break;
		case eVolume.ExitGame:
			SoundManager.PlayOneShot("GUISounds", "CloseWindow");
			break;
		case eVolume.PressAnyButton:
			SoundManager.PlayOneShot("GUISounds", "ClickButton");
			break;
		case eVolume.Match3:
			SoundManager.PlayOneShot("GUISoundsMine", "Match3");
			break;
		case eVolume.Match4AndMore:
			SoundManager.PlayOneShot("GUISoundsMine", "Match3More");
			break;
		case eVolume.ChangeLevel:
			SoundManager.PlayOneShot("GUISoundsMine", "ChangeLayer");
			break;
		case eVolume.BonusWater:
			SoundManager.PlayOneShot("GUISoundsMine", "GetWatch");
			break;
		case eVolume.KomboStart:
		case eVolume.KomboEnd:	
			SoundManager.PlayOneShot("GUISoundsMine", "AddValueKombo");
			break;
		case eVolume.BonusMultiColor:
			SoundManager.PlayOneShot("GUISoundsMine", "ActivateMultiColor");
			break;
		case eVolume.BonusIceBore:
			SoundManager.PlayOneShot("GUISoundsMine", "RollSnow");
			break;
		case eVolume.BonusDynamite:
			SoundManager.PlayOneShot("GUISoundsMine", "ExploseBomb");
			break;
		case eVolume.BonusRocketDynamite:
		case eVolume.BonusBird:
		case eVolume.RocketBabah: 
			SoundManager.PlayOneShot("GUISoundsMine", "HitFireball");
			break;
		case eVolume.BonusWortex:
			SoundManager.PlayOneShot("GUISoundsMine", "ShotVortex");
			break;
		case eVolume.ReagentInFly:
			SoundManager.PlayOneShot("GUISoundsMine", "ReagentGet");
			break;
		case eVolume.HitLightning:
			SoundManager.PlayOneShot("GUISoundsMine", "HitLightning");
			break;
		case eVolume.EndTime:
			SoundManager.PlayOneShot("GUISoundsMine", "TimeOutLevel");
			break;
		case eVolume.SkilBonus:
		case eVolume.RunPoint:
			SoundManager.PlayOneShot("GUISoundsMine", "CounterMoney");
			break;
		case eVolume.ClickTile:
			SoundManager.PlayOneShot("GUISoundsMine", "ClickTile");
			break;
			default:
				Debug.Log("Включить звук "+ _Volume.ToString());
				break;
		}
	}
	
	void ShopXml(){ 
		// Runs once per instance because of XMLSet: resource names take labels 100 onward by
		// index, progress strings 112–114, column headers 119–122 and the exit label 123.
		if(!XMLSet){ 
			XMLSet = true;
			for(int i = 0; i < AdminResources.myThis.arLNamesResources.Length; i++){ 
				AdminResources.myThis.arLNamesResources[i].text = LangXML.Label(100 + i);
			}		
			AdminResources.myThis.arStrProgress[0] = LangXML.Label(112);
			AdminResources.myThis.arStrProgress[1] = LangXML.Label(113);	
			AdminResources.myThis.arStrProgress[2] = LangXML.Label(114);
			
			AdminResources.myThis.LRes.text = LangXML.Label(119);
			AdminResources.myThis.LCost.text = LangXML.Label(120);
			AdminResources.myThis.LOperation.text = LangXML.Label(121);
			AdminResources.myThis.LOnStorage.text = LangXML.Label(122);

			AdminResources.myThis.LExit.text = LangXML.Label(123);
		}
	}
	
	public static GameResources GameResource(ShopResources f){ 
		return GameResources.None;
	}
	
	private static void SetShopParameters(){ 
	}
	
	public static void SetMessage(string _message){ 
		BrameroSpeak.ShowMessage(_message);
	}
	
}//class
