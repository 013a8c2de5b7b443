/*
 * Exercises island-scene objects under the test world: each test boots a game with Play and
 * ReadStory, or a bare world with Begin. It then builds by hand the objects a scene would hold and
 * fills private fields with Set. Finally it clicks or steps frames through EngineDriver and checks
 * spawned clones, counters, quest flags and the story line's save point. The leech and stone tests
 * click through ClickAt, which projects a world point to the screen. The mushroom test calls Click
 * directly, so order logic is checked without input routing.
 */
using UnityEngine;
using static TestWorld;
using Xunit;

public class IslandClickTests
{
	// A world click, through the game's world camera, at what the island scene holds at a world point.
	static void ClickAt(Vector3 world) { Click(msCamera.world.WorldToScreenPoint(world)); }

	[Fact]
	public void LeechTakesItsClicksThroughTheWorldInputAndDies()
	{
		Play();
		ReadStory();
		GameObject g = new GameObject("Leech");
		g.layer = 19;
		// Ten units along the camera's forward axis keeps the leech in front of the camera, so the
		// projected screen point hits its collider.
		g.transform.position = msCamera.world.transform.position + msCamera.world.transform.forward * 10f;
		g.AddComponent<BoxCollider>();
		LeechIsland leech = g.AddComponent<LeechIsland>();
		leech.value = 2;
		// Plain objects serve as effect prefabs; instantiating them yields names ending in
		// "(Clone)", which the asserts look up with Find.
		Set(leech, "effect", new GameObject("Splash"));
		Set(leech, "effectDie", new GameObject("Death"));
		ClickAt(g.transform.position);
		// Starting at value 2, one click takes it to 1, which spawns the splash but not yet the
		// death effect.
		Assert.Equal(1, leech.value);
		Assert.NotNull(GameObject.Find("Splash(Clone)"));
		Assert.Null(GameObject.Find("Death(Clone)"));
		ClickAt(g.transform.position);
		// Destroy takes effect at the end of a frame, so a frame must pass before Unity's bool
		// operator reports g as gone.
		EngineDriver.Frame();
		Assert.False(g);
		Assert.NotNull(GameObject.Find("Death(Clone)"));
		Assert.True(EngineDriver.RunUntil(() => GameObject.Find("Death(Clone)") == null, 120));
	}

	[Fact]
	public void FlyingStoneComesAndIsPickedUpForItsApples()
	{
		Play();
		ReadStory();
		GameObject stone = EngineDriver.NewPrefab("Test/Stone", "Stone");
		stone.layer = 22;
		stone.AddComponent<BoxCollider>();
		Set(stone.AddComponent<Envir>(), "resources", new[] { new mInfoResource(GameResources.Apples, 5) });
		RandomFlyStones sky = new GameObject("Sky").AddComponent<RandomFlyStones>();
		// Spawned flyers are copies of the stone's FlyEnvir, which is why they are found as
		// "Stone(Clone)".
		Set(sky, "InstFly", stone.AddComponent<FlyEnvir>());
		Set(sky, "MaxTime", 1f);
		Set(sky, "CountMax", 2);
		int apples = Player.CountResource(GameResources.Apples);
		// No stone may exist after 45 frames, but one must appear within the following 10.
		EngineDriver.Frames(45);
		Assert.Null(GameObject.Find("Stone(Clone)"));
		Assert.True(EngineDriver.RunUntil(() => GameObject.Find("Stone(Clone)") != null, 10));
		GameObject flying = GameObject.Find("Stone(Clone)");
		// The fresh copy starts 40 units (to one decimal) from this fixed point; ten frames later
		// the distance has changed, so it is moving.
		Assert.Equal(40f, (flying.transform.position - new Vector3(-9.6f, 11f, -7.97f)).magnitude, 1);
		EngineDriver.Frames(10);
		Assert.NotEqual(40f, (flying.transform.position - new Vector3(-9.6f, 11f, -7.97f)).magnitude, 2);
		ClickAt(flying.transform.position);
		EngineDriver.Frame();
		Assert.False(flying);
		// Picking it up credits exactly the 5 apples set in its Envir resources.
		Assert.Equal(apples + 5, Player.CountResource(GameResources.Apples));
	}

	[Fact]
	public void MushroomsOpenTheArtefactQuestOnlyInTheirOrder()
	{
		TestWorld.Begin();
		new GameObject("DataControl").AddComponent<listQuests>().StartInit();
		GameObject data = new GameObject("IslandsData");
		// Components added to an inactive object do not run Awake or OnEnable, so the data holder
		// stays inert while the test fills it.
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
		// idCurrent is static and survives between tests, so the sequence is reset before the
		// clicks.
		MushroomIsland.idCurrent = 0;
		listQuests.InfoQuest combination = listQuests.Get(listQuests.listIdQuest.CombinationMushrooms);
		listQuests.InfoQuest artefact = listQuests.Get(listQuests.listIdQuest.PickUpArtefact);

		m[0].Click();
		Assert.True(m[0].effects[0].isPlaying);
		// Clicking mushroom 2 out of order resets the sequence to 0 and stops mushroom 0's effect.
		m[2].Click();
		Assert.Equal(0, MushroomIsland.idCurrent);
		Assert.False(m[0].effects[0].isPlaying);
		m[0].Click();
		m[1].Click();
		Assert.False(combination.isFinish);
		// Only the full order 0, 1, 2 finishes the combination quest and starts the artefact
		// quest.
		m[2].Click();
		Assert.True(combination.isFinish && artefact.isStart);
		Assert.DoesNotContain(m, x => x.effects[0].isPlaying);
		Assert.Equal(1.4f, IslandWorld.data.AttentionMushroom.transform.localScale.x, 3);
		// Once the quest is done, a click no longer starts a mushroom's effect.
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

		// Ending the egg quest through the story line marks it finished and advances SavePoint by
		// one.
		IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.QuestEnded, listQuests.IndexQuest(listQuests.listIdQuest.EggDragon));
		Assert.True(listQuests.Get(listQuests.listIdQuest.EggDragon).isFinish);
		Assert.Equal(point + 1, IslandWorld.SavePoint);
		Assert.False(egg.collider.enabled);
		Assert.Null(GameObject.Find("Dragon(Clone)"));
		Assert.True(EngineDriver.RunUntil(() => GameObject.Find("Dragon(Clone)") != null, 60));
		// The dragon appears about one second of game time after the quest ends and registers
		// itself as AirDragon.main.
		Assert.InRange(Time.time - start, 0.99f, 1.05f);
		Assert.Same(GameObject.Find("Dragon(Clone)").GetComponent<AirDragon>(), AirDragon.main);
		Assert.True(EngineDriver.RunUntil(() => !egg, 10));
		Assert.NotNull(GameObject.Find("Shell(Clone)"));
	}
}
