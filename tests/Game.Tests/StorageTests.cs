using UnityEngine;
using Xunit;
using static TestWorld;

public class StorageTests
{
	// Cell 4 counts the player's ammunition; selling all of it through the picker pays the cell's price for each and empties the cell,
	// and the picker then has nothing to count.
	[Fact]
	public void StorageSellsAllOfAResourceThroughThePicker()
	{
		Play();
		ClickGui("Ac_0");
		mCellStorage cell = Window<mStorage>(1).cells[4];
		Player.AddResource(GameResources.Ammunition, 3);
		int money = Player.Money, ammunition = Player.CountResource(GameResources.Ammunition), price = cell.infoData.costBuy;

		ClickGui("Dp_2");
		Assert.True(sWin.isActivePanel(1));
		Assert.Equal("" + ammunition, Get<UILabel>(cell, "countTxt").text);
		ClickGui("St_4");
		Assert.False(sWin.isActivePanel(1));
		Assert.True(sWin.isActivePanel(8));
		ClickGui("Sa_4");
		ClickGui("Sa_3");
		Assert.Equal(0, Player.CountResource(GameResources.Ammunition));
		Assert.True(price > 0);
		Assert.Equal(money + price * ammunition, Player.Money);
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
