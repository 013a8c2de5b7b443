using UnityEngine;
using Xunit;
using static TestWorld;

public class BuildTests
{
	// In the game with the story read, the island scene's house (missing content: a placeholder filled by the host, its levels
	// of the host's length, the first titled by label 6) in front of the world camera.
	static Build House()
	{
		Play();
		ReadStory();
		Camera world = msCamera.world;
		GameObject house = new GameObject("House") { layer = 19 };
		house.transform.position = world.transform.position + world.transform.forward * 10f;
		house.AddComponent<Renderer>();
		house.AddComponent<BoxCollider>();
		Build build = house.AddComponent<Build>();
		BootScene.Fill(build, house, 1);
		Set(Get<initInfoBuild>(build, "initPanelInfoBuild"), "indexTitle", 6);
		return build;
	}

	// A house under construction (its model and collider off until built, a level of 1 s). Nothing in the game clicks a house
	// whose collider is off: its construction is started by a click of its own.
	[Fact]
	public void ConstructionEndsWhenItsProgressIconRunsOutAndABuiltHouseShowsItsInfo()
	{
		Build build = House();
		GameObject house = build.gameObject;
		house.renderer.enabled = house.collider.enabled = false;
		Get<initInfoBuild>(build, "initPanelInfoBuild").infoUpgrade[0].timeprocess = 1f;
		build.currentState = BuildingState.Build;
		float start = Time.time;

		build.Click();
		EngineDriver.Frames(25);
		build.Click();
		Assert.False(build.StayFixed);
		Assert.True(EngineDriver.RunUntil(() => build.StayFixed, 100));
		Assert.InRange(Time.time - start, 0.99f, 1.1f);
		Assert.True(house.renderer.enabled && house.collider.enabled);
		Assert.False(build.foundationBuild);
		Assert.True(build.myOnIcon.StoppedProcess());
		Click(msCamera.world.WorldToScreenPoint(house.transform.position));
		Assert.True(sWin.isActivePanel(9));
		Assert.Equal("Level", Get<UILabel>(Window<mInfoBuild>(9), "txtTitle").text);
	}

	// A built house's panel: Upgrade is refused without the level's price and with it pays and raises the level; Sell pays the
	// next level's sale price and the house goes. Each closes the panel.
	[Fact]
	public void HousePanelUpgradesForTheLevelsPriceAndSells()
	{
		Build build = House();
		initInfoBuild info = Get<initInfoBuild>(build, "initPanelInfoBuild");
		info.Upgrade = info.Sell = true;
		info.infoUpgrade[0].costupgrade = 500;
		info.infoUpgrade[1].costsell = 300;
		Vector3 at = msCamera.world.WorldToScreenPoint(build.transform.position);
		Player.Money = 400;
		Click(at);
		ClickGui("Ib_0");
		Assert.Equal(0, info.currentLevel);
		Assert.Equal(400, Player.Money);
		Assert.True(sWin.isActivePanel(9));

		Player.Money = 600;
		ClickGui("Ib_0");
		Assert.Equal(1, info.currentLevel);
		Assert.Equal(100, Player.Money);
		Assert.False(sWin.isActivePanel(9));
		Click(at);
		ClickGui("Ib_2");
		Assert.Equal(400, Player.Money);
		Assert.False(sWin.isActivePanel(9));
		EngineDriver.Frame();
		Assert.False(build);
	}
}
