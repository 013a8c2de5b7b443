/*
 * Plays battle 1 after a fireball scroll is spent, to the win window or out through the options to
 * the losing window. Closing each window shows what gets banked: a win adds one star and its
 * money, a loss adds neither, and both keep the spent scroll gone.
 */
using System;
using UnityEngine;
using Xunit;

public class FinishBattleTests
{
	// Battle 1 entered by a player holding 3 fireball scrolls, who casts one on the ground; the result window is the game GUI's, with
	// the losing window beside it.
	static mFinishBattle Enter()
	{
		TestWorld.ToBattle(0, () => Player.AddResource((int)GameResources.FireballScroll, 3));
		mFinishBattle finish = sWin.use.GetComponentsInChildren<mFinishBattle>(true)[0];
		// F starts the fireball drag and the drop at the screen centre casts it, spending one of
		// the three scrolls.
		TestWorld.Key(KeyCode.F);
		TestWorld.Drop(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
		return finish;
	}

	[Fact]
	public void AWinOverAllWavesShowsTheLevelsStarAndRewardsButNoScrollsForAHurtPrincessAndApplyingItBanksThemLessTheScrollSpent()
	{
		mFinishBattle finish = Enter();
		int money = Player.Money;
		// The battle runs for up to 2000 frames until the result window shows.
		Assert.True(EngineDriver.RunUntil(() => finish.gameObject.active, 2000));
		Assert.False(TestWorld.Get<GameObject>(finish, "losingWin").active); // the result window alone
		Assert.InRange(infoBattle.balanceHealthPrincess, 1, 99);
		UISprite[] stars = TestWorld.Get<UISprite[]>(finish, "awardStars");
		UILabel[] awards = TestWorld.Get<UILabel[]>(finish, "awardsInfo");
		// Only the first star is lit, consistent with the princess's health being partly lost.
		Assert.True(stars[0].enabled && !stars[1].enabled);
		Assert.Equal("100", awards[0].text);
		Assert.Equal("", awards[3].text); // no scrolls for a hurt princess

		// Closing the result window applies it: the battle ends, the window shuts and the rewards
		// are banked.
		TestWorld.ClickGui("Bt_21");
		Assert.False(finish.gameObject.active || Battle.Starting || sWin.ShowWindow);
		Assert.Equal(1, mFinishBattle.Stars[0]);
		Assert.Equal(money + 100, Player.Money);
		// Three scrolls less the one cast leaves two.
		Assert.Equal(3 - 1, Player.CountResource(GameResources.FireballScroll));
		TestWorld.NothingThrown();
	}

	[Fact]
	public void LeavingThroughTheOptionsLosesAndReturnsToTheWorldChargingOnlyTheScrollSpent()
	{
		mFinishBattle finish = Enter();
		GameObject losing = TestWorld.Get<GameObject>(finish, "losingWin");
		int money = Player.Money;
		TestWorld.Key(KeyCode.Escape);
		TestWorld.ClickGui("Op_1");
		// Escape opens the options, and these two buttons leave the battle as a loss.
		TestWorld.ClickGui("Ac_2");
		Assert.True(EngineDriver.RunUntil(() => losing.active, 10));
		Assert.False(finish.gameObject.active || Battle.current);
		// The camera goes back to the world position that infoBattle kept.
		Assert.Equal(TestWorld.Get<Vector3>(typeof(infoBattle), "worldCamera"), msCamera.transfromWorld.position);

		TestWorld.ClickGui("Bt_23");
		Assert.False(losing.active || Battle.Starting || sWin.ShowWindow);
		Assert.Equal(0, mFinishBattle.Stars[0]);
		Assert.Equal(money, Player.Money);
		// The lost battle still charges the scroll cast before leaving.
		Assert.Equal(2, Player.CountResource(GameResources.FireballScroll));
		TestWorld.NothingThrown();
	}
}
