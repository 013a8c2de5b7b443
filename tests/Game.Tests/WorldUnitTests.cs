/*
 * Drives game components through a test world frame by frame to check a worker walking to a
 * building, a dragon flying to an island, a building upgrade and route search on the map. Each
 * test starts with TestWorld.Begin, builds objects (often while inactive), fills their fields
 * through Set and then steps the engine with EngineDriver until a condition holds or a frame limit
 * runs out. Routes builds the chain of map points that the worker and path tests move over through
 * MapRoutes.
 */
using System.Collections.Generic;
using UnityEngine;
using static TestWorld;
using Xunit;

public class WorldUnitTests
{
	/// <summary>
	/// Adds one half-second clip for each given name, so components that look clips up by name find
	/// every one they ask for.
	/// </summary>
	internal static Animation Anim(GameObject g, params string[] clips)
	{
		Animation a = g.AddComponent<Animation>();
		foreach (string c in clips) a.AddClip(new AnimationClip { length = 0.5f }, c);
		return a;
	}

	// Points on a line along x, each linked to its neighbours; open is the list the editor fills with walkable ends.
	static MotionMap Routes(int n, params int[] open)
	{
		GameObject g = new GameObject("MapRoutes");
		// The object stays inactive until the points, the open list and the MapRoutes list are all
		// in place, and is switched on only at the end.
		g.active = false;
		MotionMap map = g.AddComponent<MotionMap>();
		map.listPoint = new InfoPointMap[n];
		for (int i = 0; i < n; i++)
		{
			List<neighborsInfo> nb = new List<neighborsInfo>();
			// End points get one neighbour and inner points two, all at distance 1; with n = 4,
			// point 0 links only to 1 and point 3 only to 2.
			if (i > 0) nb.Add(new neighborsInfo { index = i - 1, distance = 1 });
			if (i < n - 1) nb.Add(new neighborsInfo { index = i + 1, distance = 1 });
			// count is kept equal to the neighbour array length, as the ring set-up in the path
			// test does again by hand.
			map.listPoint[i] = new InfoPointMap { pos = new Vector3(i, 0, 0), nameIsland = "I", neighbors = nb.ToArray(), count = nb.Count };
		}
		Set(map, "unlockIndex", new List<int>(open));
		Set(g.AddComponent<MapRoutes>(), "list", new[] { map });
		g.active = true;
		return map;
	}

	[Fact]
	public void WorkerWalksToTheBuildingWorksAndWalksOn()
	{
		TestWorld.Begin();
		// Four points at x = 0..3, with only point 1 in the open list.
		Routes(4, 1);
		GameObject man = new GameObject("Worker");
		man.active = false;
		UnitMan unit = man.AddComponent<UnitMan>();
		unit.startIndexPoint = 0;
		Set(unit, "currentAnim", Anim(man, "Worker Walk", "Worker Idle 1", "Worker Idle 2", "Worker Blink"));
		Set(unit, "modelAnimUnit", new GameObject("Model").transform);
		man.active = true;
		Assert.True(EngineDriver.RunUntil(() => !unit.stopped, 20));

		GameObject house = new GameObject("House");
		Build build = house.AddComponent<Build>();
		build.currentState = BuildingState.Building;
		GameObject icon = new GameObject("Icon");
		icon.transform.parent = house.transform;
		build.myOnIcon = icon.AddComponent<ProcessProgress>();
		// Point 3 is the far end of the chain at x = 3, which is where the worker is checked to
		// stand once it starts working.
		build.myOnIcon.indexPoint = 3;
		// One upgrade level with a process time of 2 seconds, which the 1.9–2.2 second range below
		// brackets.
		Set(build, "initPanelInfoBuild", new initInfoBuild { infoUpgrade = new[] { new initInfoUpgrade { timeprocess = 2f } } });
		build.StartInit(0, unit);

		Assert.True(EngineDriver.RunUntil(() => Get<bool>(unit, "process"), 400));
		Assert.True((man.transform.position - new Vector3(3, 0, 0)).sqrMagnitude < 0.1f);
		float start = Time.time;
		Assert.True(EngineDriver.RunUntil(() => build.myOnIcon.StoppedProcess(), 200));
		Assert.InRange(Time.time - start, 1.9f, 2.2f);
		float x = man.transform.position.x;
		EngineDriver.Frames(20);
		// After the work ends the worker must move on, shown by x falling more than 0.05 within 20
		// frames.
		Assert.True(man.transform.position.x < x - 0.05f);
	}

	[Fact]
	public void DragonFliesToTheIslandLandsAndDocks()
	{
		TestWorld.Begin();
		// A fixed 0.05 s step makes flight time depend only on frame count; the 1000-frame limit
		// covers the 20 units between the start at (-10, 1, 0) and the DragonPoint child at world
		// (10, 1, 0).
		EngineDriver.DeltaTime = 0.05f;
		GameObject isle = new GameObject("Island");
		isle.transform.position = new Vector3(10, 0, 0);
		GameObject point = new GameObject("DragonPoint");
		point.transform.parent = isle.transform;
		point.transform.localPosition = new Vector3(0, 1, 0);
		Island island = isle.AddComponent<Island>();
		Set(island, "_collider", isle.AddComponent<BoxCollider>());
		Renderer[] connector = { new GameObject("C0").AddComponent<Renderer>(), new GameObject("C1").AddComponent<Renderer>() };
		// Both connector renderers start hidden.
		connector[0].enabled = connector[1].enabled = false;
		Set(island, "rendConnector", connector);
		Set(island, "cachedTransform", isle.transform);

		GameObject d = new GameObject("Dragon");
		d.active = false;
		d.transform.position = new Vector3(-10, 1, 0);
		d.transform.rotation = Quaternion.Euler(0, 180, 0);
		AirDragon dragon = d.AddComponent<AirDragon>();
		dragon.MainDragon = true;
		dragon.speedLinear = 2;
		Set(dragon, "myAnim", Anim(d, "fly", "land", "up", "sit0", "sit1", "work"));
		Set(dragon, "infoAnim", new[] { new infoTypeAnim { nameTypePlayAnim = "Fly", anim = "fly" } });
		Set(dragon, "flyAnim", new[] { "land", "up" });
		Set(dragon, "sittingAnim", new[] { "sit0", "sit1", "work" });
		// One blend name for each of the three sitting clips.
		Set(dragon, "blendAnim", new[] { "", "", "" });
		Set(dragon, "Dummy", new GameObject("Dummy").transform);
		Set(dragon, "Shadow", new GameObject("Shadow").transform);
		d.active = true;
		// One frame is stepped before AirDragon.main is checked to be this dragon.
		EngineDriver.Frame();
		Assert.Same(dragon, AirDragon.main);

		AirDragon.main.ToPosIsland(island.DragonPoint, island);
		Assert.True(EngineDriver.RunUntil(() => dragon.StoppedMoved, 1000));
		Assert.True((d.transform.position - island.DragonPoint).sqrMagnitude < 0.01f);
		// Docking is seen as the dragon being parented under the island.
		Assert.Same(isle.transform, d.transform.parent);
		Assert.True(dragon.startoutAnim);
	}

	[Fact]
	public void UpgradeRaisesTheLevelLightsItsStarAndSellsForTheNewLevel()
	{
		TestWorld.Begin();
		Set(typeof(BrameroSpeak), "use", new GameObject("Speak").AddComponent<BrameroSpeak>());
		Build build = new GameObject("House").AddComponent<Build>();
		pSprite[] stars = new pSprite[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject g = new GameObject("Star" + i);
			g.AddComponent<Renderer>();
			stars[i] = g.AddComponent<pSprite>();
			stars[i].enabled = false;
		}
		Set(build, "starsUpgrade", stars);
		// Level 0 sells for 50; after one upgrade the level is 1 and the sell price becomes 80.
		initInfoBuild info = new initInfoBuild { infoUpgrade = new[] { new initInfoUpgrade { costsell = 50 }, new initInfoUpgrade { costsell = 80 } } };
		Set(build, "initPanelInfoBuild", info);
		Assert.Equal(50, build.costSell);
		build.ToState(BuildingState.Upgrade);
		Assert.Equal(1, info.currentLevel);
		Assert.True(build.StayFixed && build.freePointDragon);
		Assert.True(stars[0].enabled && stars[0].renderer.enabled);
		// Only the star for the reached level lights; the second stays off.
		Assert.False(stars[1].renderer.enabled);
		Assert.Equal(80, build.costSell);
	}

	[Fact]
	public void PathSearchTakesTheShortWayAroundLockedPoints()
	{
		TestWorld.Begin();
		// Five points with only 1 and 2 open for random walks.
		MotionMap map = Routes(5, 1, 2);
		// a ring 0-1-2-3-4-0: the short way from 1 to 4 is through 0
		map.listPoint[0].neighbors = new[] { new neighborsInfo { index = 1, distance = 1 }, new neighborsInfo { index = 4, distance = 1 } };
		map.listPoint[0].count = 2;
		map.listPoint[4].neighbors = new[] { new neighborsInfo { index = 3, distance = 1 }, new neighborsInfo { index = 0, distance = 1 } };
		map.listPoint[4].count = 2;
		// Through 0 the way from 1 to 4 takes two steps of 1; around the other side it would take
		// three.
		Assert.Equal(new[] { 1, 0, 4 }, MapRoutes.Path(1, 4, MapRoutes.Location.IslandWorld));
		MapRoutes.StatePoint(0, true, MapRoutes.Location.IslandWorld);
		Assert.True(MapRoutes.LockStatePoint(0, MapRoutes.Location.IslandWorld));
		// With 0 locked the only way left is 1-2-3-4, whose length is three unit steps.
		Assert.Equal(new[] { 1, 2, 3, 4 }, MapRoutes.Path(1, 4, MapRoutes.Location.IslandWorld));
		Assert.Equal(3f, MapRoutes.Length(new[] { 1, 2, 3, 4 }, 0, MapRoutes.Location.IslandWorld));
		MapRoutes.StatePoint(3, true, MapRoutes.Location.IslandWorld);
		// Locking 3 as well cuts both sides of the ring, so no path is found.
		Assert.Null(MapRoutes.Path(1, 4, MapRoutes.Location.IslandWorld));
		// random walks only join the open ends
		Assert.Equal(new[] { 1, 2 }, MapRoutes.RandPath(MapRoutes.Location.IslandWorld));
	}
}
