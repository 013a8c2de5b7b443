using UnityEngine;
using Xunit;

public class KitchenTests
{
	// The kitchen is left unjoined (no panel slot, no input route, nothing starts it): in the game its script sits on a blank
	// object filled by the host, the test starts it and gives its cell 0 a recipe; its input cooks only from enough ingredients.
	[Fact]
	public void RecipeCooksItsProductOnlyFromEnoughIngredients()
	{
		TestWorld.Play();
		GameObject g = new GameObject("Kitchen");
		mKitchen kitchen = g.AddComponent<mKitchen>();
		BootScene.Fill(kitchen, g, 1);
		mCellKitchen cell = kitchen.kitchenCells[0];
		cell.info = new mXMLInfoSettings.CellInfoKitchen { product1 = GameResources.Apples, countProduct1 = 2, product2 = GameResources.EnergyPoition, countProduct2 = 1, productFinish = GameResources.HealingSalve, countProductFinish = 1 };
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
