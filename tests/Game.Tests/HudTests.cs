/*
 * Checks the game's HUD pieces: the money and level labels driven by Player.Exp, the message
 * ticker, the reward pop-up, the digit label, the price button and the clamping of pop-ups near
 * the screen edge. The first three tests start a played game with Play and advance it with
 * EngineDriver frames; the rest build a bare world with TestWorld.Begin and their own objects.
 * Private fields are read and written by name through TestWorld's Get and Set.
 */
using System;
using UnityEngine;
using Xunit;
using static TestWorld;

public class HudTests
{
	// Levels begin at 0, 1000, 3000 exp (the host's thresholds). Two level-ups behind the opening story wait as one
	// level-up window, which opens when the story is read; closing it leaves no window.
	[Fact]
	public void ExpRaisesTheLevelAndTheLevelUpWindowWaitsOnceForTheStory()
	{
		sWin gui = Play();
		int stars = mSkills.CountStar;
		Player.Money = 300000;
		// Money is shown with a space between each group of thousands.
		Assert.Equal("300 000", Get<UILabel>(gui, "myMoneyTxt").text);
		Player.Exp = 900;
		Assert.Equal(1, Player.Level);
		Player.Exp = 1500;
		Assert.Equal("Level 2", Get<UILabel>(gui, "myLevelTxt").text);
		// Level 2 spans 1000 to 3000 exp, so 1500 exp fills (1500 - 1000) / 2000 = 0.25 of the
		// bar.
		Assert.Equal(0.25f, Get<UISlider>(gui, "indicatorLevel").sliderValue, 4);
		Player.Exp = 3500;
		Assert.Equal(3, Player.Level);
		// Each level-up adds one skill star, so two level-ups add two.
		Assert.Equal(stars + 2, mSkills.CountStar);
		Assert.False(sWin.isActivePanel(16));

		ClickGui("Ac_0");
		Assert.True(sWin.isActivePanel(16) && sWin.ShowWindow);
		// The seventh localized label of the level-up window shows the new level, 3.
		Assert.Equal("3", Get<UILabel[]>(Window<mLevelInfo>(16), "localizeTxt")[6].text);
		ClickGui("Cl_16");
		// Closing it must clear every window flag, the camera-drag one included.
		Assert.False(sWin.atLeastOneShow || sWin.ShowWindow || DragCamera.ShowWindow);
		Player.Exp = 500000; // past the last threshold
		Assert.Equal(31, Player.Level);
	}

	[Fact]
	public void TickerShowsABurstOnceAfterTheFirstMessageFadesThenSleeps()
	{
		Play();
		ClickGui("Ac_0");
		EngineDriver.DeltaTime = 0.1f;
		BrameroSpeak speak = Get<BrameroSpeak>(typeof(BrameroSpeak), "use");
		GameObject ticker = speak.gameObject;
		UILabel[] labels = speak.arLabels;
		// Waits up to 200 frames for the opening messages to finish and the ticker to hide.
		Assert.True(EngineDriver.RunUntil(() => !ticker.active, 200));
		BrameroSpeak.ShowMessage("a");
		BrameroSpeak.ShowMessage("b");
		// The repeated "b" is shown only once: the third label is still empty at the end.
		BrameroSpeak.ShowMessage("b");
		Assert.True(ticker.active);
		// Only the first message shows at once; later ones wait in the queue.
		Assert.Equal(new[] { "a", "" }, new[] { labels[0].text, labels[1].text });
		EngineDriver.Frames(20);
		// After 20 frames of 0.1 s the first line has started to fade, to alpha 0.9.
		Assert.Equal(1f - 0.1f, labels[0].color.a, 3);
		Assert.True(EngineDriver.RunUntil(() => labels[1].text == "b", 100));
		Assert.Equal("", labels[0].text);
		Assert.True(EngineDriver.RunUntil(() => !ticker.active, 100));
		Assert.Equal("", labels[2].text);
	}

	// A reward pop-up (the game's AwardsShow, as a delivery calls it) pays, shows its digits right-aligned or its icon, rises, fades and goes.
	[Fact]
	public void RewardPopupPaysShowsItsNumberRisesAndVanishes()
	{
		Play();
		EngineDriver.DeltaTime = 0.1f;
		AwardsShow.use.GetShortBonus(25, "Gold", new Vector3(1, 2, 3), -1);
		// The last argument is a resource index, so this call credits 4 Apples to the player.
		AwardsShow.use.GetShortBonus(4, "Apples", Vector3.zero, (int)GameResources.Apples);
		Assert.Equal(4, Player.CountResource(GameResources.Apples));
		GameObject popup = GameObject.Find("numberPrefab(Clone)");
		Assert.Equal(new Vector3(1, 2, 3), popup.transform.position);
		pSprite[] digits = Get<pSprite[]>(popup.GetComponent<myBonus>(), "myNumInit");
		// The two digits of 25 sit right-aligned in the last two digit slots, 4 and 5.
		Assert.Equal(new[] { "2", "5" }, new[] { digits[4].spriteName, digits[5].spriteName });
		Assert.Equal("Gold", Get<pSprite>(popup.GetComponent<myBonus>(), "iconBonus").spriteName);
		EngineDriver.Frames(25);
		Assert.True(popup.transform.position.y > 3f);
		Assert.True(digits[5].alpha < 1f);
		// A destroyed Unity object compares as false, so this waits for the pop-up to be removed.
		Assert.True(EngineDriver.RunUntil(() => !popup, 20));
	}

	[Fact]
	public void LabelNumberAlignsDigitsAndShowsNegativeAsZero()
	{
		TestWorld.Begin();
		pLabelNumber label = new GameObject("Number").AddComponent<pLabelNumber>();
		pSprite[] icons = new pSprite[5];
		Set(label, "icons", icons);
		BootScene.Fill(label, label.gameObject, 1);
		label.numberInt = 42;
		// By default the digits are right-aligned: 42 takes the last two of the five icons.
		Assert.Equal("FFFTT", string.Concat(Array.ConvertAll(icons, i => i.enabled ? "T" : "F")));
		Assert.Equal("42", icons[3].spriteName + icons[4].spriteName);
		label.numberInt = -7;
		Assert.Equal("0", icons[4].spriteName);
		Assert.False(icons[3].enabled);
		label.Left = false;
		// 123.6 rounds to 124, now left-aligned in the first three icons.
		label.number = 123.6f;
		Assert.Equal("124", icons[0].spriteName + icons[1].spriteName + icons[2].spriteName);
		Assert.Equal("TTTFF", string.Concat(Array.ConvertAll(icons, i => i.enabled ? "T" : "F")));
		// 100000 needs six digits but there are only five icons, so the label keeps showing 124.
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
		// A locked button keeps its earlier price, 50, clears its text, turns the text to the
		// error colour and shows the lock icon.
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
		// On a 1000 x 800 screen with 0.75, x is clamped to 1000 * 0.75 = 750 and y to 800 * 0.25
		// = 200, while z is kept.
		Assert.Equal(new Vector3(750, 200, 5), p);
		Assert.False(up);
		p = new Vector3(100, 700, 0);
		Assert.True(sWin.isOffsetCorrectAspectRatio(ref p, 0.75f, ref up));
		// Here x rises to 250 and y drops to 600, and up is set to true.
		Assert.Equal(new Vector3(250, 600, 0), p);
		Assert.True(up);
		p = new Vector3(500, 400, 0);
		// A point already inside the band is left as it is and the call returns false.
		Assert.False(sWin.isOffsetCorrectAspectRatio(ref p, 0.75f, ref up));
	}
}
