using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The main GUI of WindowWorld with the level brackets 100, 300, 600, the level-up window in slot 16 and the ticker started.
static class Hud
{
	public const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	public static T Blank<T>(T c, int n) where T : Component
	{
		return WindowWorld.Fill(c, c.transform, n);
	}

	public static sWin Open()
	{
		sWin gui = WindowWorld.Begin();
		TestWorld.Set(gui, "levelNewRank", new float[] { 0, 100, 300, 600 });
		((BrameroSpeak)WindowWorld.Get(gui, "messageControl")).StartInit();
		WindowWorld.Add<mLevelInfo>(WindowWorld.Window(16), 3, ("localizeTxt", 8)).StartInit();
		return gui;
	}
}

public class HudTests
{
	[Fact]
	public void ExpRaisesTheLevelAndOpensTheLevelUpWindow()
	{
		sWin gui = Hud.Open();
		int stars = mSkills.CountStar;
		Player.Money = 1234567;
		Assert.Equal("1 234 567", ((UILabel)WindowWorld.Get(gui, "myMoneyTxt")).text);
		Player.Exp = 150;
		Assert.False(sWin.isActivePanel(16));
		Player.Exp = 350;
		Assert.Equal(2, Player.Level);
		Assert.EndsWith(" 2", ((UILabel)WindowWorld.Get(gui, "myLevelTxt")).text);
		Assert.Equal(50f / 300f, ((UISlider)WindowWorld.Get(gui, "indicatorLevel")).sliderValue, 4);
		Assert.True(sWin.isActivePanel(16) && sWin.ShowWindow);
		Assert.Equal("2", ((UILabel[])WindowWorld.Get(WindowWorld.Window(16).GetComponent<mLevelInfo>(), "localizeTxt"))[6].text);
		Assert.Equal(stars + 1, mSkills.CountStar);
	}

	[Fact]
	public void WindowOpenedOverAnotherWaitsOnceAndOpensWhenItCloses()
	{
		Hud.Open();
		sWin.ActivatedPanel(7);
		sWin.ActivatedPanel(5);
		sWin.ActivatedPanel(5);
		Assert.True(WindowWorld.Window(7).active && !WindowWorld.Window(5).active);
		sWin.DisablePanel(7);
		Assert.True(WindowWorld.Window(5).active && sWin.ShowWindow && !WindowWorld.Window(7).active);
		sWin.DisablePanel(5);
		Assert.False(sWin.atLeastOneShow || sWin.ShowWindow || DragCamera.ShowWindow);
	}

	[Fact]
	public void TickerShowsABurstOnceAfterTheFirstMessageFadesThenSleeps()
	{
		Hud.Open();
		EngineDriver.DeltaTime = 0.1f;
		EngineDriver.Frames(5);
		BrameroSpeak speak = (BrameroSpeak)WindowWorld.Get(typeof(BrameroSpeak), "use");
		GameObject ticker = speak.gameObject;
		UILabel[] labels = speak.arLabels;
		Assert.False(ticker.active);
		BrameroSpeak.ShowMessage("a");
		BrameroSpeak.ShowMessage("b");
		BrameroSpeak.ShowMessage("b");
		Assert.True(ticker.active);
		Assert.Equal(new[] { "a", "" }, new[] { labels[0].text, labels[1].text });
		EngineDriver.Frames(20);
		Assert.Equal(1f - 0.1f, labels[0].color.a, 3);
		Assert.True(EngineDriver.RunUntil(() => labels[1].text == "b", 100));
		Assert.Equal("", labels[0].text);
		Assert.True(EngineDriver.RunUntil(() => !ticker.active, 100));
		Assert.Equal("", labels[2].text);
	}

	[Fact]
	public void AwardPopupShowsItsNumberRisesAndVanishes()
	{
		Hud.Open();
		EngineDriver.DeltaTime = 0.1f;
		GameObject asset = EngineDriver.NewPrefab("Test/Bonus", "Bonus");
		myBonus bonus = Hud.Blank(asset.AddComponent<myBonus>(), 6);
		pSprite[] digits = (pSprite[])WindowWorld.Get(bonus, "myNumInit");
		TestWorld.Set(bonus, "transNUm", Array.ConvertAll(digits, d => d.transform).Append(((pSprite)WindowWorld.Get(bonus, "iconBonus")).transform).ToArray());
		TestWorld.Set(bonus, "myTrans", asset.transform);
		TestWorld.Set(bonus, "myLink", asset);
		AwardsShow show = new GameObject("Awards").AddComponent<AwardsShow>();
		show.numberPrefab = bonus;
		show.StartInit();
		AwardsShow.use.GetShortBonus(25, "Gold", Vector3.zero, -1);
		GameObject popup = GameObject.Find("Bonus(Clone)");
		digits = (pSprite[])WindowWorld.Get(popup.GetComponent<myBonus>(), "myNumInit");
		Assert.Equal(new[] { "2", "5" }, new[] { digits[4].spriteName, digits[5].spriteName });
		EngineDriver.Frames(25);
		Assert.True(popup.transform.position.y > 1f);
		Assert.True(digits[5].alpha < 1f);
		Assert.True(EngineDriver.RunUntil(() => !popup, 20));
	}

	[Fact]
	public void LabelNumberAlignsDigitsAndShowsNegativeAsZero()
	{
		TestWorld.Begin();
		pLabelNumber label = Hud.Blank(new GameObject("Number").AddComponent<pLabelNumber>(), 5);
		pSprite[] icons = (pSprite[])WindowWorld.Get(label, "icons");
		label.numberInt = 42;
		Assert.Equal("FFFTT", string.Concat(Array.ConvertAll(icons, i => i.enabled ? "T" : "F")));
		Assert.Equal("42", icons[3].spriteName + icons[4].spriteName);
		label.numberInt = -7;
		Assert.Equal("0", icons[4].spriteName);
		Assert.False(icons[3].enabled);
		label.Left = false;
		label.number = 123.6f;
		Assert.Equal("124", icons[0].spriteName + icons[1].spriteName + icons[2].spriteName);
		Assert.Equal("TTTFF", string.Concat(Array.ConvertAll(icons, i => i.enabled ? "T" : "F")));
		label.numberInt = 100000;
		Assert.Equal("124", icons[0].spriteName + icons[1].spriteName + icons[2].spriteName);
	}

	[Fact]
	public void ButtonShowsPriceOrLockAndHidingBlocksIt()
	{
		TestWorld.Begin();
		infoButtonStruct button = new infoButtonStruct();
		GameObject g = new GameObject("Bt_11");
		button.myCol = g.AddComponent<BoxCollider>();
		button.myText = g.AddComponent<UILabel>();
		button.myOtherIcon = g.AddComponent<UISprite>();
		button.Show = true;
		button.InActive(true, 50);
		Assert.True(button.isAvailable && button.ActiveNotBlocked && !button.myOtherIcon.enabled);
		Assert.Equal("50", button.myText.text);
		button.InActive(false, 70);
		Assert.False(button.isAvailable);
		Assert.True(button.myOtherIcon.enabled && button.ActiveNotBlocked);
		Assert.Equal(50, button.value);
		Assert.Equal("", button.myText.text);
		Assert.Equal(cColors.incorrect, button.myText.color);
		button.Hide(new Vector3(0, -500, 0));
		Assert.False(button.myCol.enabled || button.myText.enabled || button.myOtherIcon.enabled || button.Show);
		Assert.Equal(-500f, g.transform.localPosition.y);
	}

	[Fact]
	public void PopupsNearTheEdgeAreClampedIntoTheMiddleBand()
	{
		TestWorld.Begin();
		EngineDriver.SetScreen(1000, 800);
		bool up = false;
		Vector3 p = new Vector3(900, 100, 5);
		Assert.True(sWin.isOffsetCorrectAspectRatio(ref p, 0.75f, ref up));
		Assert.Equal(new Vector3(750, 200, 5), p);
		Assert.False(up);
		p = new Vector3(100, 700, 0);
		Assert.True(sWin.isOffsetCorrectAspectRatio(ref p, 0.75f, ref up));
		Assert.Equal(new Vector3(250, 600, 0), p);
		Assert.True(up);
		p = new Vector3(500, 400, 0);
		Assert.False(sWin.isOffsetCorrectAspectRatio(ref p, 0.75f, ref up));
	}
}
