using UnityEngine;
using Xunit;

public class KitchenTests : System.IDisposable
{
	public void Dispose() { WindowWorld.End(); }

	[Fact]
	public void RecipeCooksItsProductOnlyFromEnoughIngredients()
	{
		WindowWorld.Begin();
		mKitchen kitchen = new GameObject("Kitchen").AddComponent<mKitchen>();
		mCellKitchen cell = WindowWorld.Add<mCellKitchen>(new GameObject("Recipe_0"), 1);
		cell.info = new mXMLInfoSettings.CellInfoKitchen { product1 = GameResources.Apples, countProduct1 = 2, product2 = GameResources.EnergyPoition, countProduct2 = 1, productFinish = GameResources.HealingSalve, countProductFinish = 1 };
		kitchen.kitchenCells = new[] { cell };
		kitchen.StartInit();
		Player.AddResource(GameResources.Apples, 3);
		Player.AddResource(GameResources.EnergyPoition, 2);
		mKitchen.updateCells(true);

		mKitchen.Input = 0;
		Assert.True(EngineDriver.RunUntil(() => Player.CountResource(GameResources.HealingSalve) == 1, 100));
		EngineDriver.Frame();
		Assert.Equal(1, Player.CountResource(GameResources.Apples));
		Assert.Equal(1, Player.CountResource(GameResources.EnergyPoition));
		Assert.False(cell.run);

		mKitchen.Input = 0;
		Assert.False(cell.run);
		EngineDriver.Frames(60);
		Assert.Equal(1, Player.CountResource(GameResources.HealingSalve));
	}
}
