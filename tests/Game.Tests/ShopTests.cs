using System;
using UnityEngine;
using Xunit;

public class ShopTests : System.IDisposable
{
	public void Dispose() { WindowWorld.End(); }

	// The shop (slot 0), first opened this game, and the picker (slot 8); energy (cell 2) costs 50.
	static mShop Shop()
	{
		WindowWorld.Add<mSale>(WindowWorld.Window(8), 1).StartInit();
		mShop shop = WindowWorld.Window(0).AddComponent<mShop>();
		shop.cells = new mCellShop[6];
		for (int i = 0; i < 6; i++)
			shop.cells[i] = WindowWorld.Add<mCellShop>(new GameObject("Cell" + i), 1);
		TestWorld.Set(shop.cells[2], "reqInfo", new[] { new mXMLInfoSettings.CostsCellShop(GameResources.Money, 50) });
		shop.StartInit();
		TestWorld.Set(typeof(mShop), "firstUpdateCellArtefacts", false);
		return shop;
	}

	[Fact]
	public void ShopSellsThroughThePickerAndSellsOfferedArtefacts()
	{
		WindowWorld.Begin("", "Leaf#A leaf");
		mCollections.ApplySave = new int[56];
		WindowWorld.Collections();
		mShop shop = Shop();
		Player.Money = 30000;

		sWin.enabledShop = true;
		Assert.True(WindowWorld.Window(0).active);
		mCollections.typeArtefactId offered = Enum.Parse<mCollections.typeArtefactId>(((UISprite)WindowWorld.Get(shop.cells[3], "fIcon")).spriteName);
		Assert.Equal("A leaf", shop.cells[3].description);

		mShop.Input = 2;
		Assert.False(WindowWorld.Window(0).active);
		Assert.True(WindowWorld.Window(8).active);
		mSale.Input = 2;
		mSale.Input = 2;
		mSale.Input = 3;
		Assert.Equal(2, Player.CountResource(GameResources.Ammunition));
		Assert.Equal(29900, Player.Money);
		Assert.False(WindowWorld.Window(8).active);
		Assert.True(WindowWorld.Window(0).active);

		int cost = shop.cells[3].Cost;
		mShop.Input = 3;
		Assert.True(mCollections.isGetArtefact(offered));
		Assert.Equal(29900 - cost, Player.Money);
		Assert.True(WindowWorld.Window(19).active);
		Assert.False(shop.cells[5].Show);
		Assert.NotEqual(offered.ToString(), ((UISprite)WindowWorld.Get(shop.cells[3], "fIcon")).spriteName);
	}

	[Fact]
	public void ShopRefusesWhatThePlayerCannotAfford()
	{
		WindowWorld.Begin("", "Leaf#A leaf");
		mCollections.ApplySave = new int[56];
		WindowWorld.Collections();
		Shop();
		Player.Money = 40;
		sWin.enabledShop = true;
		mShop.Input = 2;
		Assert.True(WindowWorld.Window(0).active);
		Assert.False(WindowWorld.Window(8).active);
		Assert.Equal(0, Player.Exp);
	}

	[Fact]
	public void PickerCountFollowsSliderAndButtonsWithinWhatIsAvailable()
	{
		WindowWorld.Begin();
		mSale sale = WindowWorld.Add<mSale>(WindowWorld.Window(8), 1);
		sale.StartInit();
		UISlider slider = (UISlider)WindowWorld.Get(sale, "slider");
		UILabel count = (UILabel)WindowWorld.Get(sale, "txtCount");
		mSale.PanelInit(10, 25, "Ammo", "Buy");
		Assert.True(WindowWorld.Window(8).active);
		mSale.Input = 1;
		Assert.Equal("0", count.text);
		slider.sliderValue = 0.5f;
		mSale.UpdateSlider();
		Assert.Equal("12", count.text);
		mSale.Input = 2;
		Assert.Equal("13", count.text);
		Assert.Equal(0.52f, slider.sliderValue, 4);
		slider.sliderValue = 1;
		mSale.UpdateSlider();
		mSale.Input = 2;
		Assert.Equal("25", count.text);

		mSale.PanelInit(10, 0, "", "");
		slider.sliderValue = 0.5f;
		mSale.UpdateSlider();
		mSale.Input = 2;
		mSale.Input = 4;
		Assert.Equal(0f, slider.sliderValue);
		Assert.Equal("0", count.text);
	}
}
