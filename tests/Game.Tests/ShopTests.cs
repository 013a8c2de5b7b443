using System;
using UnityEngine;
using Xunit;
using static TestWorld;

public class ShopTests
{
	// In the game, the story read (Ac_0), with money; the shop opened from the down panel (Dp_0).
	static mShop Shop(int money)
	{
		Play();
		ClickGui("Ac_0");
		Player.Money = money;
		ClickGui("Dp_0");
		return Window<mShop>(0);
	}

	[Fact]
	public void ShopSellsThroughThePickerAndSellsOfferedArtefacts()
	{
		mShop shop = Shop(30000);
		Assert.True(sWin.isActivePanel(0));
		mCollections.typeArtefactId offered = Enum.Parse<mCollections.typeArtefactId>(Get<UISprite>(shop.cells[3], "fIcon").spriteName);
		Assert.Contains(shop.cells[3].description, new[] { "An old amulet", "A small ring", "A worn coin", "A bright shard" });

		ClickGui("Sh_2");
		Assert.False(sWin.isActivePanel(0));
		Assert.True(sWin.isActivePanel(8));
		ClickGui("Sa_2");
		ClickGui("Sa_2");
		ClickGui("Sa_3");
		Assert.Equal(2, Player.CountResource(GameResources.Ammunition));
		Assert.Equal(29998, Player.Money);
		Assert.True(sWin.isActivePanel(0) && !sWin.isActivePanel(8));

		int cost = shop.cells[3].Cost;
		ClickGui("Sh_3");
		Assert.True(mCollections.isGetArtefact(offered));
		Assert.Equal(29998 - cost, Player.Money);
		Assert.True(sWin.isActivePanel(19));
		Assert.False(shop.cells[5].Show);
		Assert.NotEqual(offered.ToString(), Get<UISprite>(shop.cells[3], "fIcon").spriteName);
	}

	[Fact]
	public void ShopRefusesWhatThePlayerCannotAfford()
	{
		Shop(0);
		ClickGui("Sh_2");
		Assert.True(sWin.isActivePanel(0));
		Assert.False(sWin.isActivePanel(8));
		Assert.Equal(0, Player.Exp);
	}

	// The picker's count follows its buttons (Sa_1 less, Sa_2 more) and its slider (dragged from Sa_0) within what is available.
	[Fact]
	public void PickerCountFollowsSliderAndButtonsWithinWhatIsAvailable()
	{
		Shop(25);
		ClickGui("Sh_2");
		mSale sale = Window<mSale>(8);
		UISlider slider = Get<UISlider>(sale, "slider");
		UILabel count = Get<UILabel>(sale, "txtCount");
		ClickGui("Sa_1");
		Assert.Equal("0", count.text);
		ClickGui("Sa_0");
		slider.sliderValue = 0.5f;
		EngineDriver.Frame();
		Assert.Equal("12", count.text);
		ClickGui("Sa_2");
		Assert.Equal("13", count.text);
		Assert.Equal(0.52f, slider.sliderValue, 4);
		ClickGui("Sa_0");
		slider.sliderValue = 1;
		EngineDriver.Frame();
		ClickGui("Sa_2");
		Assert.Equal("25", count.text);
	}
}
