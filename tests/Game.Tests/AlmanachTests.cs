/*
 * Checks how a monster met for the first time reaches the almanach. Marking it fills the
 * new-entity strip and the save. Clicking its icon empties the strip, turns the icon off and shows
 * the monster's page with its cell selected. The page bookmarks move that page out of view and
 * bring it back selected.
 */
using System;
using UnityEngine;
using Xunit;
using static TestWorld;

public class AlmanachTests
{
	[Fact]
	public void MetMonsterIsMarkedNewAndItsIconOpensItsAlmanachPage()
	{
		Play();
		ClickGui("Ac_0");
		// A battle's first minions.
		mAlmanach.isMonsterDiscovered = Monsters.Minion;
		// The second mark of the same monster adds nothing, so the strip's save still holds one
		// name.
		mAlmanach.isMonsterDiscovered = Monsters.Minion;
		mAlmanach almanach = Window<mAlmanach>(24);
		tSliderNewEntity strip = Get<tSliderNewEntity>(almanach, "listNewEntity");
		Assert.Equal("Minion", strip.Save);
		Assert.Equal("7", mAlmanach.SaveDiscoveredMonsters);
		object icon = Get<Array>(strip, "icons").GetValue(0);
		Assert.Equal("Minion", Get<UISprite>(icon, "icon").spriteName);
		Assert.True(Get<Collider>(icon, "collider").enabled);

		// NGUI's message from the strip's first icon.
		strip.Click(new GameObject("0_NewEntity"));
		Assert.True(sWin.isActivePanel(24));
		Assert.Equal("", strip.Save);
		// The icon's collider goes off with the click, so it cannot be clicked again.
		Assert.False(Get<Collider>(icon, "collider").enabled);
		object page = Get<Array>(almanach, "pages").GetValue(1);
		Transform shown = Get<Transform>(page, "transPage");
		Assert.Equal(Vector3.zero, shown.localPosition);
		object cell = Get<Array>(page, "cells").GetValue(0);
		Assert.Equal("Al_47", Get<Collider>(cell, "collider").name);
		Assert.Equal("Info_win_select", Get<UISprite>(cell, "background").spriteName);
		UILabel[] text = Get<UILabel[]>(page, "textDescription");
		Assert.Equal(new[] { "Monster", "Met in battle", "A foe of the islands" }, new[] { text[0].text, text[1].text, text[2].text });

		// The bookmarks: spells, then the monsters again with the last one met selected.
		ClickGui("Al_100");
		Assert.NotEqual(Vector3.zero, shown.localPosition);
		// The cell's background is cleared here, so the later check proves that Al_101 selects the
		// cell again.
		Get<UISprite>(cell, "background").spriteName = "";
		ClickGui("Al_101");
		Assert.Equal(Vector3.zero, shown.localPosition);
		Assert.Equal("Info_win_select", Get<UISprite>(cell, "background").spriteName);
	}
}
