/*
 * Keeps static references to the game-control, in-game GUI and main-menu cameras so that other
 * code can toggle them and convert points. The matching Set method must run before any state
 * property or conversion that uses those references. Each state setter switches a camera and its
 * NGUI input camera together.
 */
using UnityEngine;

public static class msCamera {
	
	private static Camera GameControl;
	private static GameObject GameControlObject;
	
	public static Camera SetGameControl {
		set {
			GameControl = value;
			// The GameObject is cached so that StateGameControl can deactivate it along with the
			// camera.
			GameControlObject = value.gameObject;
		}
	}
	
	public static bool StateGameControl {
		set {
			GameControl.enabled = value;
			GameControlObject.active = value;
		}
	}
	
	// ****** GUI *******
	
	private static Camera GUIGame;
	private static UICamera InputGUIGame;
	
	public static Camera world = null; // Мировая камера

	public static Transform transfromWorld;

	public static void SetGameGUI(Camera mCam, UICamera uiCam) {
		InputGUIGame = uiCam;
		GUIGame = mCam;
	}
	
	/// <summary>
	/// Conversions use the GUI camera, not the world camera.
	/// </summary>
	public static Vector3 WorldPoint(Vector3 position) {
		return GUIGame.ScreenToWorldPoint(position);
	}
	
	public static Vector3 ScreenPoint(Vector3 position) {
		return GUIGame.WorldToScreenPoint(position);
	}
	
	public static Ray GetRay(Vector3 position) {
		return GUIGame.ScreenPointToRay(position);
	}
	
	public static bool StateGameGUI {
		get {
			return GUIGame.enabled;
		}
		set {
			GUIGame.enabled = value;
			InputGUIGame.enabled = value;
		}
	}
	
	// ++++++       MAIN MENU       ++++++++
	
	private static Camera GUIMainMenu;
	private static Camera GUIBackgroundMainMenu;
	private static UICamera InputGUIMainMenu;
	
	public static void SetMainMenuGUI(Camera mCam, Camera mCamBack, UICamera uiCam) {
		InputGUIMainMenu = uiCam;
		GUIMainMenu = mCam;
		GUIBackgroundMainMenu = mCamBack;
	}
	
	/// <summary>
	/// Write-only: it turns input and both menu cameras on or off together.
	/// </summary>
	public static bool StateMainMenuGUI {
		set {
			
			InputGUIMainMenu.enabled = value;
			
			GUIMainMenu.enabled = value;
			GUIBackgroundMainMenu.enabled = value;
		}
	}
}
