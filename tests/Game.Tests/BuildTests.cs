using System.Reflection;
using UnityEngine;
using Xunit;

public class BuildTests
{
	[Fact]
	public void ConstructionEndsWhenItsProgressIconRunsOut()
	{
		TestWorld.Begin();
		GameObject house = new GameObject("House");
		house.AddComponent<Renderer>().enabled = false;
		house.AddComponent<BoxCollider>().enabled = false;
		Build build = house.AddComponent<Build>();
		build.foundationBuild = new GameObject("Foundation");
		GameObject icon = new GameObject("Icon");
		icon.transform.parent = house.transform;
		build.myOnIcon = icon.AddComponent<ProcessProgress>();
		initInfoBuild info = new initInfoBuild { infoUpgrade = new[] { new initInfoUpgrade { timeprocess = 1f } } };
		typeof(Build).GetField("initPanelInfoBuild", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(build, info);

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
	}
}
