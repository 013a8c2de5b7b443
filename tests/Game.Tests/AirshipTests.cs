using UnityEngine;
using Xunit;

public class AirshipTests
{
	[Fact]
	public void AirshipFliesOutWaitsAndComesBackOnItsOwn()
	{
		TestWorld.Begin();
		EngineDriver.DeltaTime = 0.05f;
		GameObject ship = new GameObject("AirShip");
		ship.active = false;
		ship.transform.position = new Vector3(0, 5, 0);
		ship.AddComponent<BoxCollider>();
		Vehicle vehicle = ship.AddComponent<Vehicle>();
		Animation anim = WorldUnitTests.Anim(ship, "AirShip idle", "AirShip start move", "AirShip move", "AirShip stop move");
		anim["AirShip move"].wrapMode = anim["AirShip idle"].wrapMode = WrapMode.Loop;
		TestWorld.Set(vehicle, "myAnim", anim);
		GameObject route = new GameObject("Route");
		route.transform.parent = ship.transform;
		Transform[] points = new Transform[8];
		for (int i = 0; i < 8; i++)
		{
			points[i] = new GameObject("P" + i).transform;
			points[i].parent = route.transform;
			points[i].position = i < 4 ? new Vector3(i, 0, 0) : new Vector3(7 - i, 0, 1);
		}
		TestWorld.Set(vehicle, "waypoints", points);
		ship.active = true;
		EngineDriver.Frame();
		Assert.False(route);
		Assert.True(anim.IsPlaying("AirShip idle"));

		Assert.False(ship.collider.enabled);
		Assert.True(EngineDriver.RunUntil(() => ship.transform.position.y < 1, 1100));
		float start = Time.time;
		Assert.InRange(start, 9.9f, 50.1f);
		vehicle.Click();
		Assert.True(EngineDriver.RunUntil(() => ship.transform.position.x > 2.5f, 300));
		Assert.True(anim.IsPlaying("AirShip move"));
		Assert.Equal(ship.transform.position, Vehicle.posBonus);
		Assert.True(EngineDriver.RunUntil(() => ship.transform.position.z > 0.5f, 400));
		Assert.InRange(Time.time - start, 10.5f, 20f);
		Assert.True(EngineDriver.RunUntil(() => anim.IsPlaying("AirShip idle"), 200));
		Assert.True((ship.transform.position - new Vector3(0, 0, 1)).sqrMagnitude < 0.1f);
	}
}
