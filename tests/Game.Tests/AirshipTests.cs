using UnityEngine;
using Xunit;

public class AirshipTests : System.IDisposable
{
	public void Dispose() { WindowWorld.End(); Manager.isMainMenu = true; }

	[Fact]
	public void AirshipTakesOrdersDockedFliesOutWaitsAndComesBackOnItsOwn()
	{
		WindowWorld.Begin();
		WindowWorld.Add<mSale>(WindowWorld.Window(8), 1).StartInit();
		mVehicle window = WindowWorld.Add<mVehicle>(WindowWorld.Window(6), 1);
		window.vehicleCells[0].Cost = 15;
		window.StartInit();
		AwardsShow show = new GameObject("DataControl").AddComponent<AwardsShow>();
		show.numberPrefab = WindowWorld.Add<myBonus>(EngineDriver.NewPrefab("Test/Bonus", "Bonus"), 7, ("myNumInit", 6));
		show.StartInit();
		Player.Money = 100;
		Manager.isMainMenu = false;
		InputControl input = IslandClickTests.WorldInput(19, new Vector3(0, 5, 0));
		input.PrefixTouch = new InputControl.PrefixWindowGame();
		input.maskNGUI = 1 << 10;
		// The cell's order button, where the open window shows it in front of the GUI camera.
		GameObject button = ((Collider)WindowWorld.Get(window.vehicleCells[0], "fColButton")).gameObject;
		button.name = "Ct_0";
		button.layer = 10;
		button.transform.position = new Vector3(0, 100, 10);

		EngineDriver.DeltaTime = 0.05f;
		GameObject ship = new GameObject("AirShip");
		ship.active = false;
		ship.layer = 19;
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

		IslandClickTests.Tap();
		Assert.True(WindowWorld.Window(6).active);
		IslandClickTests.Tap();
		Assert.False(WindowWorld.Window(6).active);
		Assert.True(WindowWorld.Window(8).active);
		mSale.Input = 2;
		mSale.Input = 2;
		mSale.Input = 3;
		Assert.Equal(70, Player.Money);
		Assert.Equal(2, Player.CountResource(GameResources.Ammunition));

		Assert.True(EngineDriver.RunUntil(() => ship.transform.position.y < 1, 1100));
		float start = Time.time;
		Assert.InRange(start, 9.9f, 50.1f);
		Assert.False(ship.collider.enabled);
		vehicle.Click();
		Assert.False(WindowWorld.Window(6).active);
		Assert.True(EngineDriver.RunUntil(() => ship.transform.position.x > 2.5f, 300));
		Assert.True(anim.IsPlaying("AirShip move"));
		Assert.Equal(ship.transform.position, Vehicle.posBonus);
		Assert.True(EngineDriver.RunUntil(() => ship.transform.position.z > 0.5f, 400));
		Assert.InRange(Time.time - start, 10.5f, 20f);
		Assert.True(EngineDriver.RunUntil(() => anim.IsPlaying("AirShip idle"), 200));
		Assert.True((ship.transform.position - new Vector3(0, 0, 1)).sqrMagnitude < 0.1f);
		Assert.True(ship.collider.enabled);
	}
}
