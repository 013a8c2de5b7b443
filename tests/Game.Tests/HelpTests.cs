using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HelpTests
{
	// Help entries 0..5 each with an arrow; entry 5 has no label and must not show.
	static mHelp HelpWindow()
	{
		Hud.Open();
		mHelp help = Hud.Blank(WindowWorld.Window(20).AddComponent<mHelp>(), 23);
		Type infoType = typeof(mHelp).GetNestedType("InfoHelp", BindingFlags.NonPublic);
		Array helps = Array.CreateInstance(infoType, 6);
		for (int i = 0; i < 6; i++)
		{
			object info = Activator.CreateInstance(infoType);
			GameObject arrow = new GameObject("Arrow" + i);
			arrow.active = false;
			TestWorld.Set(info, "arrow", arrow);
			TestWorld.Set(info, "text", "Help " + i);
			TestWorld.Set(info, "indexXMLLabel", i < 5 ? 100000 : -1);
			helps.SetValue(info, i);
		}
		TestWorld.Set(help, "helps", helps);
		help.StartInit();
		return help;
	}

	static GameObject Arrow(mHelp help, int i)
	{
		return (GameObject)WindowWorld.Get(((Array)WindowWorld.Get(help, "helps")).GetValue(i), "arrow");
	}

	[Fact]
	public void HelpOpensAnEntryWithItsArrowAndClosingHidesIt()
	{
		mHelp help = HelpWindow();
		sWin.enabledHelpId = 1;
		Assert.True(sWin.isActivePanel(20) && mHelp.isShow && Arrow(help, 1).active);
		Assert.False(sWin.ShowWindow);
		Assert.Equal("Help 1", ((UILabel)WindowWorld.Get(help, "label")).text);
		Assert.True(((Collider)WindowWorld.Get(help, "closeCollider")).enabled);
		sWin.enabledHelpId = -1;
		Assert.False(sWin.isActivePanel(20) || mHelp.isShow || Arrow(help, 1).active);
	}

	[Fact]
	public void HelpSkipsUnlabelledEntriesAndChainsTheFirstPagesInBattle()
	{
		mHelp help = HelpWindow();
		sWin.enabledHelpId = 5;
		Assert.False(sWin.isActivePanel(20));
		Battle.isPlay = true;
		sWin.enabledHelpId = 1;
		sWin.DisablePanel(20);
		Assert.True(sWin.isActivePanel(20) && Arrow(help, 2).active && !Arrow(help, 1).active);
		Assert.Equal(2, mHelp.idLastOpen);
		sWin.DisablePanel(20);
		sWin.DisablePanel(20);
		Assert.False(sWin.isActivePanel(20));
	}

	[Fact]
	public void TooltipShowsAfterTheDelayUnderTheMouseAndHidesOnExit()
	{
		TestWorld.Begin();
		EngineDriver.SetScreen(1000, 1000);
		Camera cam = new GameObject("Camera").AddComponent<Camera>();
		cam.orthographic = true;
		msCamera.world = cam;
		msCamera.SetGameGUI(cam, null);

		mHelpPromt promt = new GameObject("Promt").AddComponent<mHelpPromt>();
		Type winType = typeof(mHelpPromt).GetNestedType("structHelpWin", BindingFlags.NonPublic);
		object win = Activator.CreateInstance(winType);
		GameObject parent = new GameObject("Tooltip");
		parent.transform.parent = promt.transform;
		foreach (string f in new[] { "title", "description", "param1Txt", "param2Txt", "param3Txt", "param1Val", "param2Val", "param3Val" })
			TestWorld.Set(win, f, new GameObject(f).AddComponent<UILabel>());
		TestWorld.Set(win, "parent", parent);
		Array wins = Array.CreateInstance(winType, 1);
		wins.SetValue(win, 0);
		TestWorld.Set(promt, "PromtHelp", wins);
		TestWorld.Set(promt, "currentPromtHelp", win);
		TestWorld.Set(promt, "_use", promt);
		promt.StartInit();

		GameObject target = new GameObject("Cell");
		target.transform.position = new Vector3(0, 0, 10);
		target.AddComponent<BoxCollider>();
		mTooltip tip = target.AddComponent<mTooltip>();
		tip.useXML = false;
		tip.title = "Tower";
		tip.param1Txt = "Damage";
		tip.valTxt1 = "12";
		tip.param2Txt = tip.param3Txt = string.Empty;
		EngineDriver.SetMousePosition(new Vector3(500, 500, 0));
		EngineDriver.Frames(10);
		Assert.False(parent.active && ((UILabel)WindowWorld.Get(win, "title")).text == "Tower");
		EngineDriver.Frames(10);
		Assert.True(parent.active);
		Assert.Equal("Tower", ((UILabel)WindowWorld.Get(win, "title")).text);
		Assert.Equal("12", ((UILabel)WindowWorld.Get(win, "param1Val")).text);
		Assert.False(((UILabel)WindowWorld.Get(win, "param2Txt")).enabled);
		EngineDriver.SetMousePosition(new Vector3(10, 10, 0));
		EngineDriver.Frame();
		Assert.False(parent.active);
		Assert.Equal(2000f, parent.transform.localPosition.x);
	}
}
