/*
 * Registers the in-game prefabs under their load paths, with blank content. RegisterInGame, which
 * Open calls before it builds the boot scene, makes each prefab through EngineDriver.NewPrefab or
 * Prefab and adds the components their scripts read. Dragon and Mine set fields by hand first,
 * then let Fill give placeholders to the rest. Mine's separate assets come from Asset and its
 * buttons from Button, which share one running position through a ref counter.
 */
using System;
using UnityEngine;

/// <summary>
/// The prefabs that the scripts load by path in the game: the mine, the docking rope, the hatched dragon, the voyages'
/// plane and last teleport, a cloud's heap piece and the editor's grid cells. Their art is missing: blank placeholders.
/// </summary>
public static partial class BootScene
{
	static void RegisterInGame()
	{
		Mine();
		// The rope is only a Dummy01 child with a Top_Point child under it.
		Child(Child(EngineDriver.NewPrefab("Prefabs/InGame/Rope", "Rope"), "Dummy01"), "Top_Point");
		Dragon();
		Add(EngineDriver.NewPrefab("Prefabs/InGame/PlaneFinishTravel", "PlaneFinishTravel"), typeof(Renderer));
		GameObject teleport = EngineDriver.NewPrefab("Prefabs/InGame/teleportLastWorldMap", "teleportLastWorldMap");
		teleport.layer = IgnoreRaycast;
		((Collider)Add(teleport, typeof(BoxCollider))).enabled = false;
		GameObject heap = EngineDriver.NewPrefab("Active/AddCloud", "AddCloud");
		Add(heap, typeof(MeshFilter));
		Add(heap, typeof(Renderer));
		// These cells go through Prefab, so their scripts are added and filled like the boot
		// prefabs.
		Prefab("CellsGUI/cloneCell", typeof(mCellStorage));
		Prefab("CellsGUI/cellShop", typeof(mCellShop));
	}

	// The player's dragon: it flies and sits by its clips, and docks islands with its hand.
	static void Dragon()
	{
		// Prefab has already run Fill on the dragon, so the Set calls below replace whatever it
		// built for these fields.
		AirDragon dragon = Prefab("Prefabs/InGame/Dragon", typeof(AirDragon)).GetComponent<AirDragon>();
		dragon.MainDragon = true;
		dragon.myIsland = null;
		Set(dragon, "infoAnim", new[] { new infoTypeAnim { nameTypePlayAnim = "Fly", anim = "fly" } });
		Set(dragon, "flyAnim", new[] { "land", "up" });
		Set(dragon, "sittingAnim", new[] { "sit0", "sit1", "work" });
		Set(dragon, "blendAnim", new[] { "", "", "" });
		// This expects a child named myAnim, since Make names a placeholder child after its field;
		// D3_pull is added beside the clips the arrays name.
		Animation anim = dragon.transform.Find("myAnim").animation;
		foreach (string clip in new[] { "fly", "land", "up", "sit0", "sit1", "work", "D3_pull" }) anim.AddClip(new AnimationClip(), clip);
	}

	/// <summary>
	/// Each asset is a prefab of its own under Placeholders/Mine, not a child of the mine; its
	/// scripts are added but not filled.
	/// </summary>
	static GameObject Asset(string name, params Type[] scripts)
	{
		GameObject asset = EngineDriver.NewPrefab("Placeholders/Mine/" + name, name);
		foreach (Type script in scripts) Add(asset, script);
		return asset;
	}

	/// <summary>
	/// x is shared across all calls through ref, so each button gets its own spot, 2 apart from
	/// 500: the third button made lands at 504. Layer 15 is the one the GUI camera looks at.
	/// </summary>
	static GameObject Button(GameObject parent, string name, ref int x)
	{
		GameObject button = Child(parent, name);
		button.transform.position = new Vector3(500 + x++ * 2, 0, 0);
		button.layer = 15;
		Add(button, typeof(BoxCollider));
		return button;
	}

	// The mine: its board camera looks down on the tiles (layer 23), its GUI camera at the buttons (layer 15) that
	// BrameroGui tells apart by name; tiles, planes, bonuses, the aura, the bird and the score pop-ups are its assets.
	static void Mine()
	{
		GameObject mine = EngineDriver.NewPrefab("Prefabs/InGame/Mine", "Mine");
		Add(mine, typeof(DDBalanceParameters));
		ScrMainBox main = (ScrMainBox)Add(mine, typeof(ScrMainBox));
		BrameroGui gui = (BrameroGui)Add(mine, typeof(BrameroGui));
		StaticMethods methods = (StaticMethods)Add(mine, typeof(StaticMethods));
		gui.enabled = false;

		GameObject box = Asset("Box", typeof(BoxCollider), typeof(Animation));
		box.layer = 23;
		box.transform.localScale = Vector3.one * 7.5f;
		ScrBox tile = (ScrBox)Add(box, typeof(ScrBox));
		tile.myTrans = box.transform;
		tile.childRen = (Renderer)Add(Child(box, "Cube"), typeof(Renderer));
		tile.myAnim = box.GetComponent<Animation>();
		tile.myAnim.AddClip(new AnimationClip(), "On_mouse_over");
		tile.myAnim.AddClip(new AnimationClip(), "action1");
		main.uoBox = box;
		ScrPlane plane = Asset("Plane", typeof(Renderer), typeof(ScrPlane)).GetComponent<ScrPlane>();
		plane.myTrans = plane.transform;
		plane.renChild = plane.renderer;
		main.scrPlane = plane;
		main.scBonus = Asset("Bonus", typeof(ScrBonus)).GetComponent<ScrBonus>();
		main.scBonus.myTrans = main.scBonus.transform;
		main.scBonus.tag = "Bonus";
		ScrAuraCursor aura = Asset("Aura", typeof(Renderer), typeof(ScrAuraCursor)).GetComponent<ScrAuraCursor>();
		aura.myTrans = aura.transform;
		aura.myRend = aura.renderer;
		main.uoAuraCurs = aura.gameObject;
		main.uoBonus7 = Asset("Bird", typeof(Bonus7));
		main.arUoBonuses = new Transform[11];
		// Eleven effect assets, indexed 0 to 10.
		for (int i = 0; i < 11; i++) main.arUoBonuses[i] = Asset("Effect" + i).transform;
		main.myCamera = (Camera)Add(Child(mine, "BoardCamera"), typeof(Camera));
		main.myCamera.transform.position = new Vector3(-996.25f, 200, 0.75f);
		// The board camera looks straight down on the tiles from height 200.
		main.myCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
		main.myCamera.orthographic = true;
		main.myCamera.orthographicSize = 40;
		main.arMaterials = new Material[6];

		gui.CamGui = (Camera)Add(Child(mine, "GuiCamera"), typeof(Camera));
		gui.CamGui.transform.position = new Vector3(500, 0, -50);
		gui.CamGui.orthographic = true;
		gui.CamGui.orthographicSize = 20;
		gui.CamGui.enabled = false;
		GameObject score = Asset("Score", typeof(BrameroScores));
		Fill(score.GetComponent<BrameroScores>(), score, 1);
		gui.uoBonusScore = score;
		gui.scrGold = Asset("Gold", typeof(UISlicedSprite), typeof(ScrGold)).GetComponent<ScrGold>();
		methods.goShop = gui.goShop = Child(mine, "Shop");
		// One counter runs through every panel: Enter, Exit, It1-It5, four game buttons,
		// Finish_Button, Yes, No and HelpMGClose make 15 buttons, from x 500 to 528.
		int x = 0;
		foreach (string name in new[] { "Enter", "Exit" }) Button(gui.goShop, name, ref x);
		gui.arCostShop = new UILabel[5];
		gui.arBtnShop = new UISlicedSprite[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject item = Button(gui.goShop, "It" + (i + 1), ref x);
			gui.arBtnShop[i] = (UISlicedSprite)Add(Child(item, "Button"), typeof(UISlicedSprite));
			gui.arCostShop[i] = (UILabel)Add(item, typeof(UILabel));
			// Shop costs are 10, 20, 30, 40 and 50.
			gui.arCostShop[i].text = "" + (i + 1) * 10;
		}
		Fill(Add(gui.goShop, typeof(BrameroLab)), gui.goShop, 1);
		gui.goGuiGame = Child(mine, "Game");
		foreach (string name in new[] { "btn_hint", "btn_Tur", "btn_Exit", "btn_Help" }) Button(gui.goGuiGame, name, ref x);
		gui.scrButton_hint = (UIButton)Add(gui.goGuiGame.transform.Find("btn_hint").gameObject, typeof(UIButton));
		gui.scrButton_Tur = (UIButton)Add(gui.goGuiGame.transform.Find("btn_Tur").gameObject, typeof(UIButton));
		gui.goFinishWindow = Child(mine, "Finish");
		Button(gui.goFinishWindow, "Finish_Button", ref x);
		gui.goQuestion = Child(mine, "Question");
		foreach (string name in new[] { "Yes", "No" }) Button(gui.goQuestion, name, ref x);
		gui.goHelpMG = Child(mine, "Help");
		Button(gui.goHelpMG, "HelpMGClose", ref x);
		foreach (GameObject panel in new[] { gui.goGuiGame, gui.goFinishWindow, gui.goQuestion, gui.goHelpMG }) panel.SetActiveRecursively(false);
		// Fill comes after the assignments above; it leaves an object field that already holds an
		// object, so only the unset fields get placeholders.
		Fill(gui, mine, 1);
		// slTime, lblTextKombo, goKombo and scrNumbers exist only once Fill has made them, so
		// these lines must follow it.
		gui.slTime.foreground = Add(Child(gui.slTime.gameObject, "Water"), typeof(UISprite)).transform;
		gui.SrmainCamera = null;
		gui.scrNumbers.transform.parent = gui.lblTextKombo.transform.parent = gui.goKombo.transform;
		// Added to the shared lengths table just before methods is filled, so any
		// SetXMLData.arLabels array Fill meets is sized to 39. The entry stays for later Fills.
		lengths["SetXMLData.arLabels"] = 39;
		Fill(methods, mine, 1);
		methods.Minigame_GUI.active = false;
	}
}
