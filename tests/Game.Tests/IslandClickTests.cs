using System.Reflection;
using UnityEngine;
using static TestWorld;
using Xunit;

public class IslandClickTests
{
	internal static void Tap()
	{
		EngineDriver.PressMouse(0);
		EngineDriver.Frame();
		EngineDriver.ReleaseMouse(0);
		EngineDriver.Frame();
	}

	// The world camera looks at a along +z, the mouse sits mid-screen, world clicks hit the layer.
	internal static InputControl WorldInput(int layer, Vector3 at)
	{
		GameObject gui = new GameObject("GuiCamera");
		gui.transform.position = new Vector3(0, 100, 0);
		msCamera.SetGameGUI(gui.AddComponent<Camera>(), null);
		GameObject cam = new GameObject("WorldCamera");
		cam.transform.position = at - new Vector3(0, 0, 10);
		msCamera.world = cam.AddComponent<Camera>();
		InputControl input = new GameObject("Input").AddComponent<InputControl>();
		input.maskInput = 1 << layer;
		EngineDriver.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
		return input;
	}

	[Fact]
	public void LeechTakesItsClicksThroughTheWorldInputAndDies()
	{
		TestWorld.Begin();
		Manager.isMainMenu = false;
		IslandWorld.SavePoint = 0;
		WorldInput(19, Vector3.zero);
		GameObject g = new GameObject("Leech");
		g.layer = 19;
		g.AddComponent<BoxCollider>();
		LeechIsland leech = g.AddComponent<LeechIsland>();
		leech.value = 2;
		Set(leech, "effect", new GameObject("Splash"));
		Set(leech, "effectDie", new GameObject("Death"));
		try
		{
			Tap();
			Assert.Equal(1, leech.value);
			Assert.NotNull(GameObject.Find("Splash(Clone)"));
			Assert.Null(GameObject.Find("Death(Clone)"));
			Tap();
			EngineDriver.Frame();
			Assert.False(g);
			Assert.NotNull(GameObject.Find("Death(Clone)"));
			Assert.True(EngineDriver.RunUntil(() => GameObject.Find("Death(Clone)") == null, 120));
		}
		finally { Manager.isMainMenu = true; }
	}

	[Fact]
	public void FlyingStoneComesAndIsPickedUpForItsApples()
	{
		TestWorld.Begin();
		Manager.isMainMenu = false;
		GameObject stone = EngineDriver.NewPrefab("Test/Stone", "Stone");
		stone.layer = 22;
		stone.AddComponent<BoxCollider>();
		Set(stone.AddComponent<Envir>(), "resources", new[] { new mInfoResource(GameResources.Apples, 5) });
		RandomFlyStones sky = new GameObject("Sky").AddComponent<RandomFlyStones>();
		Set(sky, "InstFly", stone.AddComponent<FlyEnvir>());
		Set(sky, "MaxTime", 1f);
		Set(sky, "CountMax", 2);
		Player.Clear();
		try
		{
			EngineDriver.Frames(45);
			Assert.Null(GameObject.Find("Stone(Clone)"));
			Assert.True(EngineDriver.RunUntil(() => GameObject.Find("Stone(Clone)") != null, 10));
			GameObject flying = GameObject.Find("Stone(Clone)");
			Assert.Equal(40f, (flying.transform.position - new Vector3(-9.6f, 11f, -7.97f)).magnitude, 1);
			EngineDriver.Frames(10);
			Assert.NotEqual(40f, (flying.transform.position - new Vector3(-9.6f, 11f, -7.97f)).magnitude, 2);
			WorldInput(22, flying.transform.position);
			Tap();
			EngineDriver.Frame();
			Assert.False(flying);
			Assert.Equal(5, Player.CountResource(GameResources.Apples));
		}
		finally { Manager.isMainMenu = true; }
	}

	[Fact]
	public void MushroomsOpenTheArtefactQuestOnlyInTheirOrder()
	{
		TestWorld.Begin();
		new GameObject("DataControl").AddComponent<listQuests>().StartInit();
		GameObject data = new GameObject("IslandsData");
		data.active = false;
		IslandWorld.data = data.AddComponent<IslandsData>();
		IslandWorld.data.AttentionMushroom = new GameObject("AttentionMushroom");
		GameObject ring = new GameObject("Mushrooms");
		MushroomIsland[] m = new MushroomIsland[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject g = new GameObject("Mushroom" + i);
			g.transform.parent = ring.transform;
			m[i] = g.AddComponent<MushroomIsland>();
			m[i].value = i;
			for (int k = 0; k < 2; k++)
			{
				GameObject p = new GameObject("Effect" + k);
				p.transform.parent = g.transform;
				m[i].effects[k] = p.AddComponent<ParticleSystem>();
			}
			Set(m[i], "effect", new GameObject("Spores"));
		}
		MushroomIsland.idCurrent = 0;
		listQuests.InfoQuest combination = listQuests.Get(listQuests.listIdQuest.CombinationMushrooms);
		listQuests.InfoQuest artefact = listQuests.Get(listQuests.listIdQuest.PickUpArtefact);

		m[0].Click();
		Assert.True(m[0].effects[0].isPlaying);
		m[2].Click();
		Assert.Equal(0, MushroomIsland.idCurrent);
		Assert.False(m[0].effects[0].isPlaying);
		m[0].Click();
		m[1].Click();
		Assert.False(combination.isFinish);
		m[2].Click();
		Assert.True(combination.isFinish && artefact.isStart);
		Assert.DoesNotContain(m, x => x.effects[0].isPlaying);
		Assert.Equal(1.4f, IslandWorld.data.AttentionMushroom.transform.localScale.x, 3);
		m[0].Click();
		Assert.False(m[0].effects[0].isPlaying);
	}

	[Fact]
	public void EndOfTheEggQuestHatchesTheDragon()
	{
		TestWorld.Play();
		GameObject egg = new GameObject("Egg");
		egg.AddComponent<BoxCollider>();
		egg.AddComponent<DragonEgg>().prefabEffect = new GameObject("Shell");
		int point = IslandWorld.SavePoint;
		float start = Time.time;

		IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.QuestEnded, listQuests.IndexQuest(listQuests.listIdQuest.EggDragon));
		Assert.True(listQuests.Get(listQuests.listIdQuest.EggDragon).isFinish);
		Assert.Equal(point + 1, IslandWorld.SavePoint);
		Assert.False(egg.collider.enabled);
		Assert.Null(GameObject.Find("Dragon(Clone)"));
		Assert.True(EngineDriver.RunUntil(() => GameObject.Find("Dragon(Clone)") != null, 60));
		Assert.InRange(Time.time - start, 0.99f, 1.05f);
		Assert.Same(GameObject.Find("Dragon(Clone)").GetComponent<AirDragon>(), AirDragon.main);
		Assert.True(EngineDriver.RunUntil(() => !egg, 10));
		Assert.NotNull(GameObject.Find("Shell(Clone)"));
	}
}
