using UnityEngine;
using Xunit;

public class BuildTests : System.IDisposable
{
	public void Dispose() { WindowWorld.End(); Manager.isMainMenu = true; }

	[Fact]
	public void ConstructionEndsWhenItsProgressIconRunsOutAndABuiltHouseShowsItsInfo()
	{
		WindowWorld.Begin("", "Tower");
		WindowWorld.Add<mInfoBuild>(WindowWorld.Window(9), 1).StartInit();
		Manager.isMainMenu = false;
		IslandClickTests.WorldInput(19, Vector3.zero);
		GameObject house = new GameObject("House");
		house.layer = 19;
		house.AddComponent<Renderer>().enabled = false;
		house.AddComponent<BoxCollider>().enabled = false;
		Build build = house.AddComponent<Build>();
		build.foundationBuild = new GameObject("Foundation");
		GameObject icon = new GameObject("Icon");
		icon.transform.parent = house.transform;
		build.myOnIcon = icon.AddComponent<ProcessProgress>();
		initInfoBuild info = new initInfoBuild { infoUpgrade = new[] { new initInfoUpgrade { timeprocess = 1f } } };
		TestWorld.Set(info, "indexTitle", 1);
		TestWorld.Set(build, "initPanelInfoBuild", info);

		build.ToState(BuildingState.Build);
		build.Click();
		EngineDriver.Frames(25);
		build.Click();
		Assert.False(build.StayFixed);
		Assert.True(EngineDriver.RunUntil(() => build.StayFixed, 100));
		Assert.InRange(Time.time, 0.99f, 1.1f);
		Assert.True(house.renderer.enabled && house.collider.enabled);
		Assert.False(build.foundationBuild);
		Assert.True(build.myOnIcon.StoppedProcess());
		IslandClickTests.Tap();
		Assert.True(WindowWorld.Window(9).active);
		Assert.Equal("Tower", ((UILabel)WindowWorld.Get(WindowWorld.Window(9).GetComponent<mInfoBuild>(), "txtTitle")).text);
	}
}
