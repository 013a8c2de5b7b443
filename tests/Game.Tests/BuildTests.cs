using UnityEngine;
using Xunit;
using static TestWorld;

public class BuildTests
{
	// In the game with the story read, the island scene's house under construction (missing content: a placeholder filled by
	// the host, its model and collider off until built, one level of 1 s titled by label 6) in front of the world camera.
	// Nothing in the game clicks a house whose collider is off: its construction is started by a click of its own.
	[Fact]
	public void ConstructionEndsWhenItsProgressIconRunsOutAndABuiltHouseShowsItsInfo()
	{
		Play();
		ReadStory();
		Camera world = msCamera.world;
		GameObject house = new GameObject("House") { layer = 19 };
		house.transform.position = world.transform.position + world.transform.forward * 10f;
		house.AddComponent<Renderer>().enabled = false;
		house.AddComponent<BoxCollider>().enabled = false;
		Build build = house.AddComponent<Build>();
		BootScene.Fill(build, house, 1);
		initInfoBuild info = Get<initInfoBuild>(build, "initPanelInfoBuild");
		info.infoUpgrade[0].timeprocess = 1f;
		Set(info, "indexTitle", 6);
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
		Click(world.WorldToScreenPoint(house.transform.position));
		Assert.True(sWin.isActivePanel(9));
		Assert.Equal("Level", Get<UILabel>(Window<mInfoBuild>(9), "txtTitle").text);
	}
}
