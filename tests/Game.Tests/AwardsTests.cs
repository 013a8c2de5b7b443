using UnityEngine;
using Xunit;

public class AwardsTests : System.IDisposable
{
	public void Dispose() { WindowWorld.End(); }

	[Fact]
	public void AwardIsAnnouncedOnceWhenItsCountIsReachedAndKeptInTheSave()
	{
		WindowWorld.Begin();
		mAwards awards = WindowWorld.Awards();
		sWin.enabledAwards = true;
		Assert.True(((UISprite)WindowWorld.Get(awards.cells[5], "mainIcon")).enabled);
		Assert.False(((UISprite)WindowWorld.Get(awards.cells[6], "mainIcon")).enabled);
		sWin.DisablePanel(22);

		mAwards.UpdateCounter("ИНДИГО");
		Assert.False(WindowWorld.Window(25).active);
		mAwards.UpdateCounter("ИНДИГО");
		Assert.True(WindowWorld.Window(25).active);
		Assert.Equal("Aw27", ((UISprite)WindowWorld.Get(sWin.use, "iconGetAward")).spriteName);
		mAwards.UpdateCounter("ИНДИГО", "no such award");
		Assert.Equal(2, awards.cells[26].currentAmount);

		Assert.False(mAwards.isContainsIdDragon(2));
		Assert.True(mAwards.isContainsIdDragon(2));
		string save = mAwards.Save;
		Assert.EndsWith(",2,0,0,0,0,0,3,0,0", save);
		mAwards.ApplySave = new int[35];
		Assert.Equal(0, awards.cells[26].currentAmount);
		mAwards.ApplySave = System.Array.ConvertAll(save.Split(','), int.Parse);
		Assert.Equal(2, awards.cells[26].currentAmount);
		Assert.True(mAwards.isContainsIdDragon(2));
	}

	[Fact]
	public void DeliveryBonusShowsItsIconPopUpUntilItFlies()
	{
		WindowWorld.Begin();
		GameObject prefab = EngineDriver.NewPrefab("Test/Bonus", "Bonus");
		myBonus bonus = WindowWorld.Add<myBonus>(prefab, 7, ("myNumInit", 6));
		AwardsShow show = new GameObject("DataControl").AddComponent<AwardsShow>();
		show.numberPrefab = bonus;
		show.StartInit();

		AwardsShow.use.GetShortBonus("Apples", new Vector3(1, 2, 3));
		GameObject popup = GameObject.Find("Bonus(Clone)");
		Assert.Equal(new Vector3(1, 2, 3), popup.transform.position);
		Assert.Equal("Apples", ((pSprite)WindowWorld.Get(popup.GetComponent<myBonus>(), "iconBonus")).spriteName);
		AwardsShow.use.GetShortBonus(4, "Apples", Vector3.zero, (int)GameResources.Apples);
		Assert.Equal(4, Player.CountResource(GameResources.Apples));
	}
}
