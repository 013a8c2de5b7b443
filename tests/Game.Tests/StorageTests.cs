using UnityEngine;
using Xunit;

public class StorageTests : System.IDisposable
{
	public void Dispose() { WindowWorld.End(); }

	[Fact]
	public void StorageSellsAllOfAResourceThroughThePicker()
	{
		WindowWorld.Begin();
		mSale sale = WindowWorld.Add<mSale>(WindowWorld.Window(8), 1);
		sale.StartInit();
		mStorage storage = WindowWorld.Window(1).AddComponent<mStorage>();
		storage.cells = new mCellStorage[8];
		storage.cells[4] = WindowWorld.Add<mCellStorage>(new GameObject("Cell4"), 1);
		storage.cells[4].resourceType = GameResources.Ammunition;
		storage.cells[4].infoData = new mXMLInfoSettings.CellInfo("Ammo", 30, 1, 0, 0);
		storage.StartInit();
		Player.AddResource(GameResources.Ammunition, 5);

		sWin.enabledStorage = true;
		Assert.True(WindowWorld.Window(1).active);
		mStorage.tInput = 4;
		Assert.False(WindowWorld.Window(1).active);
		Assert.True(WindowWorld.Window(8).active);
		mSale.Input = 4;
		mSale.Input = 3;
		Assert.Equal(0, Player.CountResource(GameResources.Ammunition));
		Assert.Equal(150, Player.Money);
		Assert.True(WindowWorld.Window(1).active);
		Assert.False(((Collider[])WindowWorld.Get(storage.cells[4], "myColBut"))[0].enabled);
	}
}
