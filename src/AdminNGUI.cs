/*
 * Switches an NGUI button between a normal state and an inactive state. The GameObject, Transform,
 * layer, background sprite and UIButton are looked up lazily and cached. Init applies a state only
 * when it differs from the current one. The inactive state disables the button, moves the object
 * to layer 2 so raycasts ignore it, and tints the background. The normal state restores the layer
 * and colour that were recorded first.
 */
using UnityEngine;

public class AdminNGUI : MonoBehaviour {

	public enum StatusButtons {Standart, Neactiv}
	
	private GameObject go = null;
	private Transform trans = null;
	private int StandartLayer = -1;
	private int CurLayer = -1;
	
	private UISprite uiBackground = null;
	
	private UIButton uiButton = null;
	
	private Color StandartColor; 
	private Color NeactiveColor = new Color(0.9f, 0.9f, 0.9f);
	
	/// <summary>
	/// Defaults to Standart, the first enum value, so calling Init(Standart) on a fresh component
	/// changes nothing.
	/// </summary>
	private StatusButtons CurStatus;
	
	// получаем рабочий GameObject
	public GameObject Go1 {
		get {if (!go) go = gameObject; return go; }
		set {go = value;}
	}
	
	// получаем рабочий Transform
	public Transform Trans1 {
		get {
			if (trans==null) trans = transform;
			return trans;
		}
		set {trans = value;}
	}
	
	public int StandartLayer1 {
		get {
			// -1 means the layer has not been read yet; the first read stores the object's
			// original layer.
			if (StandartLayer == -1) {
				StandartLayer = Go1.layer;
			}
			return StandartLayer;
		}
	}
	
	public int CurLayer1 {
		get {
			if (CurLayer == -1) {
				CurLayer = StandartLayer1;
			}
			return CurLayer;
		}
		set {
			// Records the original layer before overwriting it, so that the Standart state can
			// restore it later.
			if (StandartLayer == -1) {
				StandartLayer = Go1.layer;
			}
			
			CurLayer = value;
			Go1.layer = CurLayer;
		}
	}
	
	public UISprite UiBackground1 {
		get {
			// Needs a child named "Background" that carries a UISprite.
			if (uiBackground == null) uiBackground = Trans1.FindChild("Background").GetComponent<UISprite>();
			return uiBackground;
		}
	}
		
	public UIButton UiButton1 {
		get {
			if (uiButton == null) uiButton = Go1.GetComponent<UIButton>();
			return uiButton;
		}
		set {uiButton = value;}
	}	
	
	// Use this for initialization
	void Start () {
		// The colour recorded here is the one Init(Standart) puts back.
		StandartColor = UiBackground1.color;
	}
	
	// Actions and color
	public void Init(StatusButtons _newStatus) {
		
		if (CurStatus != _newStatus) { // Нет смысла переинициализировать на тот же статус
		
			CurStatus = _newStatus;
			
			switch (_newStatus) {
			
			case StatusButtons.Standart:
				UiButton1.enabled = true;
				CurLayer1 = StandartLayer1;
				UiBackground1.color = StandartColor;
				break;
				
			case StatusButtons.Neactiv:
				UiButton1.enabled = false;
				CurLayer1 = 2; // Ignore Raycast
				UiBackground1.color = NeactiveColor;
				break;
			}
		}
	}
}
