using System;
using UnityEngine;
using Xunit;
using static TestWorld;

public class HelpTests
{
	// In the game, the opening story leads to help entry `id` (the stories' data is prefab content); entry 5 has no label.
	static mHelp HelpAfterStory(int id)
	{
		Play();
		foreach (object story in Get<Array>(Window<mStory>(23), "listStories")) Set(story, "idHelpShow", id);
		mHelp help = Window<mHelp>(20);
		Set(Get<Array>(help, "helps").GetValue(5), "indexXMLLabel", -1);
		ClickGui("Ac_0");
		return help;
	}

	static GameObject Arrow(mHelp help, int i) { return Get<GameObject>(Get<Array>(help, "helps").GetValue(i), "arrow"); }

	[Fact]
	public void HelpOpensAnEntryWithItsArrowAndClosingHidesIt()
	{
		mHelp help = HelpAfterStory(1);
		Assert.True(sWin.isActivePanel(20) && mHelp.isShow && Arrow(help, 1).active);
		Assert.False(sWin.ShowWindow);
		Assert.Equal("Ok", Get<UILabel>(help, "label").text);
		Assert.True(Get<Collider>(help, "closeCollider").enabled);
		ClickGui("Cl_20");
		Assert.False(sWin.isActivePanel(20) || mHelp.isShow || Arrow(help, 1).active);
	}

	// In a battle, closing one of the first pages opens the next instead.
	[Fact]
	public void HelpSkipsUnlabelledEntriesAndChainsTheFirstPagesInBattle()
	{
		mHelp help = HelpAfterStory(5);
		Assert.False(sWin.isActivePanel(20));
		Battle.isPlay = true;
		sWin.enabledHelpId = 1;
		ClickGui("Cl_20");
		Assert.True(sWin.isActivePanel(20) && Arrow(help, 2).active && !Arrow(help, 1).active);
		Assert.Equal(2, mHelp.idLastOpen);
		ClickGui("Cl_20");
		ClickGui("Cl_20");
		Assert.False(sWin.isActivePanel(20));
	}

	// The game's tooltip window, closed at first, shows a world object's tooltip after the delay under the mouse and hides on exit.
	[Fact]
	public void TooltipShowsAfterTheDelayUnderTheMouseAndHidesOnExit()
	{
		Play();
		ClickGui("Ac_0");
		object win = Get<Array>(Get<mHelpPromt>(sWin.use, "toolTip"), "PromtHelp").GetValue(0);
		GameObject parent = Get<GameObject>(win, "parent");
		Camera world = msCamera.world;
		GameObject target = new GameObject("Cell");
		target.transform.position = world.transform.position + world.transform.forward * 10f;
		target.AddComponent<BoxCollider>();
		mTooltip tip = target.AddComponent<mTooltip>();
		tip.useXML = false;
		tip.title = "Tower";
		tip.param1Txt = "Damage";
		tip.valTxt1 = "12";
		tip.param2Txt = tip.param3Txt = string.Empty;
		EngineDriver.SetMousePosition(world.WorldToScreenPoint(target.transform.position));
		EngineDriver.Frames(10);
		Assert.False(parent.active);
		EngineDriver.Frames(10);
		Assert.True(parent.active);
		Assert.Equal("Tower", Get<UILabel>(win, "title").text);
		Assert.Equal("12", Get<UILabel>(win, "param1Val").text);
		Assert.False(Get<UILabel>(win, "param2Txt").enabled);
		EngineDriver.SetMousePosition(new Vector3(10, 10, 0));
		EngineDriver.Frame();
		Assert.False(parent.active);
		Assert.Equal(2000f, parent.transform.localPosition.x);
	}
}
