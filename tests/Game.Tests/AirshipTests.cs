/*
 * Drives one airship order. The test builds the ship with a box collider and an eight-point route
 * and fills it through the boot scene. It gives the ship four half-second clips, opens its panels
 * with clicks and buys from them. It then runs frames until the ship takes off, flies the route
 * and docks again. Take-off is seen when the collider turns off, and docking when the idle clip
 * plays with the collider back on.
 */
using UnityEngine;
using Xunit;
using static TestWorld;

public class AirshipTests
{
	// In the game with the story read, the island scene's airship (missing content: a placeholder filled by the host, its
	// collider, clips and a route of eight points out and back) in front of the world camera, clicked through it.
	[Fact]
	public void AirshipTakesOrdersDockedFliesOutWaitsAndComesBackOnItsOwn()
	{
		Play();
		ReadStory();
		Camera world = msCamera.world;
		Vector3 at = world.transform.position + world.transform.forward * 10f;
		GameObject ship = new GameObject("AirShip") { layer = 19 };
		ship.active = false;
		ship.transform.position = at;
		ship.AddComponent<BoxCollider>();
		Vehicle vehicle = ship.AddComponent<Vehicle>();
		Transform route = new GameObject("Route").transform;
		route.parent = ship.transform;
		Transform[] points = new Transform[8];
		for (int i = 0; i < 8; i++)
		{
			(points[i] = new GameObject("P" + i).transform).parent = route;
			// Points 0 to 3 go out along x at 0, 1, 2 and 3. Points 4 to 7 come back at x = 7 - i,
			// giving 3, 2, 1 and 0, one unit further along z, so the route ends at at + (0, 0, 1).
			points[i].position = at + (i < 4 ? new Vector3(i, 0, 0) : new Vector3(7 - i, 0, 1));
		}
		Set(vehicle, "waypoints", points);
		BootScene.Fill(vehicle, ship, 1);
		Animation anim = Get<Animation>(vehicle, "myAnim");
		foreach (string clip in new[] { "AirShip idle", "AirShip start move", "AirShip move", "AirShip stop move" }) anim.AddClip(new AnimationClip { length = 0.5f }, clip);
		anim["AirShip move"].wrapMode = anim["AirShip idle"].wrapMode = WrapMode.Loop;
		Player.Money = 100;
		EngineDriver.DeltaTime = 0.05f;
		ship.active = true;
		EngineDriver.Frame();
		float start = Time.time;
		// The route object already tests false after the first frame, so the vehicle has destroyed
		// it by then.
		Assert.False(route);
		Assert.True(anim.IsPlaying("AirShip idle"));

		Click(world.WorldToScreenPoint(at));
		Assert.True(sWin.isActivePanel(6));
		ClickGui("Ct_0");
		Assert.False(sWin.isActivePanel(6));
		Assert.True(sWin.isActivePanel(8));
		ClickGui("Sa_2");
		ClickGui("Sa_2");
		ClickGui("Sa_3");
		// Two Sa_2 clicks and one Sa_3 click together take 30 of the 100 money and leave two
		// ammunition.
		Assert.Equal(70, Player.Money);
		Assert.Equal(2, Player.CountResource(GameResources.Ammunition));

		// At 0.05 s a frame, 1100 frames allow 55 s. The collider going off marks the take-off,
		// which must come within about 10 to 50 s of the first frame.
		Assert.True(EngineDriver.RunUntil(() => !ship.collider.enabled, 1100));
		Assert.InRange(Time.time - start, 9.9f, 50.1f);
		start = Time.time;
		// Passing x = at.x + 2.5 puts the ship between points 2 and 3 on the outward leg.
		Assert.True(EngineDriver.RunUntil(() => ship.transform.position.x > at.x + 2.5f, 300));
		Click(world.WorldToScreenPoint(ship.transform.position));
		Assert.False(sWin.isActivePanel(6));
		Assert.True(anim.IsPlaying("AirShip move"));
		// Any z above 0.5 means the ship has turned onto the return leg at z = 1.
		Assert.True(EngineDriver.RunUntil(() => ship.transform.position.z > at.z + 0.5f, 400));
		Assert.InRange(Time.time - start, 10.5f, 20f);
		Assert.True(EngineDriver.RunUntil(() => anim.IsPlaying("AirShip idle"), 200));
		// The ship comes to rest at point 7, the route's last, within about 0.3 units.
		Assert.True((ship.transform.position - at - new Vector3(0, 0, 1)).sqrMagnitude < 0.1f);
		Assert.True(ship.collider.enabled);
	}
}
