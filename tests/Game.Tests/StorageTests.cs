using UnityEngine;
using Xunit;
using static TestWorld;

public class StorageTests
{
	// Cell 4 holds ammunition at 30 (the prefab's content); selling all of it empties the cell, and the picker then has nothing to count.
	[Fact]
	public void StorageSellsAllOfAResourceThroughThePicker()
	{
		Play();
		ClickGui("Ac_0");
		mCellStorage cell = Window<mStorage>(1).cells[4];
		cell.resourceType = GameResources.Ammunition;
		cell.infoData = new mXMLInfoSettings.CellInfo("Ammo", 30, 1, 0, 0);
		Player.AddResource(GameResources.Ammunition, 5);
		int money = Player.Money;

		ClickGui("Dp_2");
		Assert.True(sWin.isActivePanel(1));
		ClickGui("St_4");
		Assert.False(sWin.isActivePanel(1));
		Assert.True(sWin.isActivePanel(8));
		ClickGui("Sa_4");
		ClickGui("Sa_3");
		Assert.Equal(0, Player.CountResource(GameResources.Ammunition));
		Assert.Equal(money + 150, Player.Money);
		Assert.True(sWin.isActivePanel(1));
		Assert.False(Get<Collider[]>(cell, "myColBut")[0].enabled);

		ClickGui("St_4");
		UILabel count = Get<UILabel>(Window<mSale>(8), "txtCount");
		ClickGui("Sa_2");
		ClickGui("Sa_4");
		Assert.Equal("0", count.text);
		Assert.Equal(0f, Get<UISlider>(Window<mSale>(8), "slider").sliderValue);
	}
}
