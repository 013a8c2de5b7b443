using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static TestWorld;
using Xunit;
using MySaveData;

public class IslandWorldTests
{
	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		return g.AddComponent<T>();
	}

	static Array Records(Type t, int n)
	{
		Array a = Array.CreateInstance(t, n);
		for (int i = 0; i < n; i++) a.SetValue(Activator.CreateInstance(t, true), i);
		return a;
	}

	// The main GUI with its 28 window slots, the help window (20) and the action dialog (2).
	static void MainGUI()
	{
		GameObject gui = new GameObject("MainGUI");
		gui.active = false;
		sWin.use = gui.AddComponent<sWin>();
		Array windows = Records(typeof(sWin).GetNestedType("StructSystems", BindingFlags.NonPublic), 28);
		for (int i = 0; i < 28; i++) Set(windows.GetValue(i), "myParent", new GameObject("Window" + i) { active = false });
		Set(sWin.use, "myWindowGameProcessing", windows);
		Set(sWin.use, "panelListIconQuests", gui.transform);
		Set(sWin.use, "panelListNewEntity", gui.transform);
		Set(sWin.use, "effects", new[] { 0, 1, 2, 3, 4, 5 }.Select(i => Add<ParticleSystem>("Effect", gui.transform)).ToArray());
		Set(sWin.use, "delayedIndexWindowOpen", new System.Collections.Generic.Queue<int>());
		BrameroSpeak speak = Add<BrameroSpeak>("Speak", gui.transform);
		Set(speak, "trans", speak.transform);
		Set(typeof(BrameroSpeak), "use", speak);
		sWin.ShowWindow = false;

		mHelp help = Add<mHelp>("Help", gui.transform);
		Array helps = Records(typeof(mHelp).GetNestedType("InfoHelp", BindingFlags.NonPublic), 14);
		Set(help, "helps", helps);
		Set(help, "label", Add<UILabel>("Label", gui.transform));
		Set(help, "closeCollider", Add<BoxCollider>("Close", gui.transform));
		Set(help, "closeIcon", Add<UISprite>("Icon", gui.transform));
		Set(typeof(mHelp), "use", help);

		ActionDialogPanel dialog = Add<ActionDialogPanel>("Dialog", gui.transform);
		dialog.myInitLine = new[] { new ActionDialogPanel.IndexLine(), new ActionDialogPanel.IndexLine() };
		Set(dialog, "labels", new[] { Add<UILabel>("L0"), Add<UILabel>("L1"), Add<UILabel>("L2") });
		Array costs = Records(typeof(AwardsInit), 1);
		Set(costs.GetValue(0), "icon", Add<UISprite>("CostIcon"));
		Set(costs.GetValue(0), "count", Add<UILabel>("Cost"));
		Set(costs.GetValue(0), "Parent", new GameObject("CostCell"));
		Set(dialog, "costs", costs);
		Set(dialog, "posShowRequest1", new Vector3[1]);
		dialog.StartInit();
	}

	// The island map as its scene holds it: one island (its click collider on layer 25), one stone, one fog revealer.
	static Island World()
	{
		GameObject map = new GameObject("IslandMap");
		map.active = false;
		IslandsData data = map.AddComponent<IslandsData>();
		Island island = Add<Island>("1_Island", map.transform);
		island.NumberQueue = 1;
		Set(island, "cachedTransform", island.transform);
		Set(island, "MainTeleport", new IslandsData.Teleport());
		BoxCollider click = Add<BoxCollider>("Click", island.transform);
		click.gameObject.layer = 25;
		click.enabled = false;
		Set(island, "_collider", click);
		Transform connector = Add<Transform>("Connector", Add<Transform>("Dock", island.transform));
		Renderer[] ropes = { Add<Renderer>("Rope", connector), Add<Renderer>("Ring", connector) };
		foreach (Renderer r in ropes) r.enabled = false;
		Set(island, "rendConnector", ropes);
		Add<Transform>("DragonPoint", island.transform);
		Set(data, "islands", new[] { island });
		Set(data, "units", new UnitMan[0]);
		Set(data, "stones", new Collider[] { Add<BoxCollider>("Stone", Add<Transform>("Rock", map.transform)) });
		Set(data, "revealers", new[] { Add<FogOfWarRevealer>("RevealerFog_11", map.transform) });
		Set(data, "_use", data);
		map.active = true;
		return island;
	}

	static void Click(Vector3 screen)
	{
		EngineDriver.SetMousePosition(screen);
		EngineDriver.PressMouse(0);
		EngineDriver.Frame();
		EngineDriver.ReleaseMouse(0);
		EngineDriver.Frame();
	}

	// A help waits; the island offered for docking is clicked, its connection confirmed in the dialog:
	// the help is answered and the story line moves on. The profile keeps the step, the island and the fog.
	[Fact]
	public void ClickedIslandAdvancesStoryAndProfileRestoresIt()
	{
		TestWorld.Begin();
		EngineDriver.IsEditor = true;
		Set(typeof(DataGame), "_PathDirectory", "");
		Manager.isMainMenu = Manager.isChange = false;
		Manager.isStartingGame = true;
		MainDataGame.Current = "Isle";
		IslandWorld.SavePoint = 0;
		new GameObject("DataControl").AddComponent<listQuests>().StartInit();
		MainGUI();
		GameObject effects = new GameObject("Effects");
		effects.active = false;
		cEffects fx = effects.AddComponent<cEffects>();
		Set(fx, "prefabsEffect", new GameObject[] { null, null, null, null, Add<ArrowHelp>("Arrow").gameObject });
		fx.StartInit();
		AirDragon.main = Add<AirDragon>("Dragon");
		AirDragon.main.gameObject.active = false;

		Camera world = Add<Camera>("WorldCamera");
		world.orthographic = true;
		world.transform.position = new Vector3(0, 20, 0);
		world.transform.rotation = Quaternion.Euler(90, 0, 0);
		msCamera.world = world;
		Camera gui = Add<Camera>("GUICamera");
		gui.orthographic = true;
		gui.transform.position = new Vector3(500, 0, 0);
		msCamera.SetGameGUI(gui, null);
		InputControl input = Add<InputControl>("Input");
		input.PrefixTouch = new InputControl.PrefixWindowGame();
		input.maskNGUI = 30;
		input.maskInput = 1 << 25;

		Island island = World();
		IslandWorld.isAvailableConnection(true, 1);
		Assert.Equal("4", IslandWorld.Save);
		sWin.enabledHelpId = 13;
		Assert.True(mHelp.isWaitForResponse);

		Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Click(centre);
		Assert.Same(island, IslandWorld.selectedIsland);
		Assert.True(sWin.isActivePanel(2));
		Add<BoxCollider>("Ac_2").transform.position = new Vector3(500, 0, 10);
		Click(centre);
		Assert.False(sWin.isActivePanel(2));
		Assert.Equal("5", IslandWorld.Save);
		Assert.False(mHelp.isWaitForResponse);
		Assert.Equal(1, IslandWorld.SavePoint);

		FogOfWar.OpenArea("RevealerFog_11");
		Set(typeof(mAwards), "countCells", 0);
		Player.Save();
		Set(typeof(mAwards), "countCells", 32);
		Manager.isStartingGame = false;
		IslandWorld.SavePoint = 0;
		UnityEngine.Object.Destroy(island.transform.parent.gameObject);
		EngineDriver.Frame();
		World();
		Player.Update();
		IslandWorld.ApplySave = IslandWorld.SavePoint;
		Assert.Equal(1, IslandWorld.SavePoint);
		Assert.Equal("5", IslandWorld.Save);
		Assert.Equal("RevealerFog_11", FogOfWar.Save);
		Assert.Equal(1, IslandWorld.NumberApplyConnected);
		Manager.isMainMenu = true;
	}
	// An island of the missing island scene, as it waits for its dragon: click collider, connector shown, bobbing, no teleport.
	internal static Island Isle(int number)
	{
		Island isle = Add<Island>(number + "_Island");
		isle.NumberQueue = number;
		Set(isle, "cachedTransform", isle.transform);
		Set(isle, "MainTeleport", new IslandsData.Teleport());
		Set(isle, "_collider", Add<BoxCollider>("Click", isle.transform));
		Transform connector = Add<Transform>("Connector", Add<Transform>("Dock", isle.transform));
		Set(isle, "rendConnector", new[] { Add<Renderer>("Rope", connector), Add<Renderer>("Ring", connector) });
		Add<Transform>("DragonPoint", isle.transform);
		isle.AnimIdle = Add<UpDown>("Idle", isle.transform);
		IslandWorld.AddIsland = isle;
		return isle;
	}

	// The hatched dragon sent to an island, as the dialog's confirmation sends it: it lands, throws the host's rope, pulls the
	// island in and the story line moves on.
	[Fact]
	public void DockedIslandIsPulledInOnTheRopeAndAdvancesTheStory()
	{
		TestWorld.Play();
		EngineDriver.DeltaTime = 0.05f;
		DragonEgg.Birth();
		Island island = Isle(2);
		island.transform.position = new Vector3(-8, 0, -8);
		island.endPos = new Vector3(-6, 0, -8);
		int point = IslandWorld.SavePoint;
		EngineDriver.Frame();

		AirDragon.main.ToPosIsland(island.DragonPoint, island);
		Assert.True(EngineDriver.RunUntil(() => island.transform.Find("Rope(Clone)"), 1000));
		Assert.True(EngineDriver.RunUntil(() => IslandWorld.SavePoint > point, 300));
		Assert.Equal(point + 1, IslandWorld.SavePoint);
		Assert.True((island.transform.position - island.endPos).sqrMagnitude < 0.01f);
		EngineDriver.Frame();
		Assert.Null(island.transform.Find("Rope(Clone)"));
	}
}
