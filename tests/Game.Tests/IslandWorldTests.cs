using UnityEngine;
using static TestWorld;
using Xunit;

public class IslandWorldTests
{
	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		return typeof(T) == typeof(Transform) ? (T)(Component)g.transform : g.AddComponent<T>();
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

	// A help waits; the island offered for docking is clicked, its connection confirmed in the dialog:
	// the help is answered and the story line moves on. The profile keeps the step, the island and the fog.
	[Fact]
	public void ClickedIslandAdvancesStoryAndProfileRestoresIt()
	{
		Play();
		ReadStory();
		DragonEgg.Birth();
		Camera world = msCamera.world;
		Island island = World();
		island.transform.parent.position = world.transform.position + world.transform.forward * 20f;
		int point = IslandWorld.SavePoint;
		IslandWorld.isAvailableConnection(true, 1);
		Assert.Equal("4", IslandWorld.Save);
		sWin.enabledHelpId = 13;
		Assert.True(mHelp.isWaitForResponse);

		Click(world.WorldToScreenPoint(island.transform.position));
		Assert.Same(island, IslandWorld.selectedIsland);
		Assert.True(sWin.isActivePanel(2));
		ClickGui("Ac_2");
		Assert.False(sWin.isActivePanel(2));
		Assert.Equal("5", IslandWorld.Save);
		Assert.False(mHelp.isWaitForResponse);
		Assert.Equal(point + 1, IslandWorld.SavePoint);

		FogOfWar.OpenArea("RevealerFog_11");
		Player.Save();
		IslandWorld.SavePoint = 0;
		UnityEngine.Object.Destroy(island.transform.parent.gameObject);
		EngineDriver.Frame();
		World();
		Player.Update();
		IslandWorld.ApplySave = IslandWorld.SavePoint;
		Assert.Equal(point + 1, IslandWorld.SavePoint);
		Assert.Equal("5", IslandWorld.Save);
		Assert.Equal("RevealerFog_11", FogOfWar.Save);
		Assert.Equal(1, IslandWorld.NumberApplyConnected);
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
	// island in and the story line moves on. The profile keeps the island docked (6): the next start puts it in place.
	[Fact]
	public void DockedIslandIsPulledInOnTheRopeAdvancesTheStoryAndLoadsDocked()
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
		Assert.Equal("6", IslandWorld.Save);

		Application.Quit();
		Boot(Application.dataPath);
		island = Isle(2);
		island.endPos = new Vector3(-6, 0, -8);
		PlayFromMenu();
		Assert.Equal("6", IslandWorld.Save);
		Assert.Equal(island.endPos, island.transform.position);
	}
}
