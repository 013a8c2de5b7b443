using System;
using UnityEngine;
using Xunit;

public class AlmanachTests : IDisposable
{
	public void Dispose() { WindowWorld.End(); }

	[Fact]
	public void MetMonsterIsMarkedNewAndItsIconOpensItsAlmanachPage()
	{
		WindowWorld.Begin("", "Minion#first met", "Stats#Lore#Tip");
		mSkills.isDiscoveredLightning = mSkills.isDiscoveredBoulder = false;
		GameObject window = WindowWorld.Window(24);
		mAlmanach almanach = WindowWorld.Add<mAlmanach>(window, 22, ("textDescription", 8), ("iconDescription", 8), ("infoDescription", 68), ("pages", 3));
		Array info = (Array)WindowWorld.Get(almanach, "infoDescription");
		for (int i = 0; i < 68; i++)
		{
			object cell = info.GetValue(i);
			TestWorld.Set(cell, "id", i > 19 && i < 34 ? ((Monsters)(i - 20)).ToString() : "E" + i);
			TestWorld.Set(cell, "spriteName", "Icon" + i);
			TestWorld.Set(cell, "indexXML", i > 19 ? new[] { 1, 2 } : new[] { 0, 0 });
		}
		tSliderNewEntity strip = (tSliderNewEntity)WindowWorld.Get(almanach, "listNewEntity");
		strip.gameObject.active = true;
		TestWorld.Set(sWin.use, "almanach", almanach);
		mAlmanach.Localize(almanach);
		mAlmanach.Reset();

		mAlmanach.isMonsterDiscovered = Monsters.Minion;
		mAlmanach.isMonsterDiscovered = Monsters.Minion;
		Assert.Equal("Minion", strip.Save);
		Assert.Equal("7", mAlmanach.SaveDiscoveredMonsters);
		Array icons = (Array)WindowWorld.Get(strip, "icons");
		Assert.Equal("Icon27", ((UISprite)WindowWorld.Get(icons.GetValue(0), "icon")).spriteName);
		Assert.True(((Collider)WindowWorld.Get(icons.GetValue(0), "collider")).enabled);

		strip.Click(new GameObject("0_NewEntity"));
		Assert.True(window.active);
		Assert.Equal("", strip.Save);
		Assert.False(((Collider)WindowWorld.Get(icons.GetValue(0), "collider")).enabled);
		object page = ((Array)WindowWorld.Get(almanach, "pages")).GetValue(1);
		Assert.Equal(Vector3.zero, ((Transform)WindowWorld.Get(page, "transPage")).localPosition);
		object cell0 = ((Array)WindowWorld.Get(page, "cells")).GetValue(0);
		Assert.Equal("Al_47", ((Collider)WindowWorld.Get(cell0, "collider")).name);
		Assert.Equal("Info_win_select", ((UISprite)WindowWorld.Get(cell0, "background")).spriteName);
		UILabel[] text = (UILabel[])WindowWorld.Get(page, "textDescription");
		Assert.Equal(new[] { "Minion", "first met", "Lore" }, new[] { text[0].text, text[1].text, text[2].text });
		mAlmanach.Reset();
	}
}
