/*
 * Covers the shop market and two GUI helpers. Market resets the static 12-slot row array and fills
 * an AdminResources with labels, so each test starts with an empty shop. The rows drift in price
 * on each frame; each label array mirrors row 0.
 */
using UnityEngine;
using Xunit;

public class MarketTests
{
	static AdminResources Market()
	{
		TestWorld.Begin();
		ShopRes.arShopRes = new ShopRes[12];
		AdminResources market = new GameObject("Market").AddComponent<AdminResources>();
		BootScene.Fill(market, market.gameObject, 1);
		// Progress names in the order the labels use: rising, flat, falling.
		market.arStrProgress = new[] { "up", "flat", "down" };
		return market;
	}

	[Fact]
	public void PricesDriftWithinTheirBandWhileTheLabelsFollow()
	{
		AdminResources market = Market();
		// The labels show this call's cost 150, count 10 and storage 5; 150 reads "up".
		AdminResources.CreateResource(100, (ShopResources)0, 10, 150, 5);
		ShopRes row = ShopRes.arShopRes[0];
		Assert.Equal(new[] { "150", "up", "10", "5" }, new[] { market.arLCurCost[0].text, market.arLNamesProgress[0].text, market.arLCount[0].text, market.arLInStorage[0].text });
		// With one second per frame, the 600 frames cover ten minutes of drift.
		EngineDriver.DeltaTime = 1f;
		bool moved = false;
		for (int i = 0; i < 600; i++)
		{
			EngineDriver.Frame();
			Assert.InRange(row.Cost, 20, 180);
			Assert.InRange(row.CountToBuy, 0, 300);
			Assert.Equal(row.Cost.ToString(), market.arLCurCost[0].text);
			// The label rule: below 80 "down", above 120 "up", otherwise "flat".
			Assert.Equal(row.Cost < 80 ? "down" : row.Cost > 120 ? "up" : "flat", market.arLNamesProgress[0].text);
			moved |= row.Cost != 150;
		}
		Assert.True(moved);
		StaticMethods.initFirstShopCell = true;
		// With initFirstShopCell set, a second resource of the same type updates row 0 in place:
		// slot 1 stays empty and storage shows 9.
		AdminResources.CreateResource(100, (ShopResources)0, 10, 150, 9);
		Assert.Null(ShopRes.arShopRes[1]);
		Assert.Equal("9", market.arLInStorage[0].text);
	}

	[Fact]
	public void PriceClampsToTheBandAndARandomStartStaysWithinHalf()
	{
		Market();
		for (int i = 0; i < 20; i++)
		{
			// A cost of -1 asks for a random start, which stays within 50..150, half of 100 either
			// way, and a count of 400 is capped to 300.
			AdminResources.CreateResource(100, (ShopResources)i, 400, -1, 0);
			// Twenty types go into twelve slots; reading slot i % 12 means the later passes check
			// slots already used once.
			ShopRes row = ShopRes.arShopRes[i % 12];
			Assert.InRange(row.Cost, 50, 150);
			Assert.Equal(300, row.CountToBuy);
			if (i < 12) continue;
			// AddCost clamps to the 20..180 band in both directions.
			row.AddCost(500);
			Assert.Equal(180, row.Cost);
			row.AddCost(-500);
			Assert.Equal(20, row.Cost);
		}
	}

	[Fact]
	public void DisabledButtonLeavesTheRaycastLayerGreyAndComesBack()
	{
		TestWorld.Begin();
		GameObject button = new GameObject("Buy");
		button.layer = 10;
		button.AddComponent<UIButton>();
		GameObject back = new GameObject("Background");
		back.transform.parent = button.transform;
		UISprite sprite = back.AddComponent<UISprite>();
		sprite.color = Color.red;
		AdminNGUI admin = button.AddComponent<AdminNGUI>();
		EngineDriver.Frame();
		admin.Init(AdminNGUI.StatusButtons.Neactiv);
		Assert.False(button.GetComponent<UIButton>().enabled);
		Assert.Equal(2, button.layer);
		// Disabling moves the button to layer 2 and greys the sprite; Standart restores layer 10
		// and red, so both are remembered.
		Assert.Equal(new Color(0.9f, 0.9f, 0.9f), sprite.color);
		admin.Init(AdminNGUI.StatusButtons.Standart);
		Assert.True(button.GetComponent<UIButton>().enabled);
		Assert.Equal(10, button.layer);
		Assert.Equal(Color.red, sprite.color);
	}

	[Fact]
	public void FinishNumberShrinksThenAddsItsBonusToTheTally()
	{
		TestWorld.Begin();
		GameObject window = new GameObject("MineGUI");
		window.active = false;
		BootScene.Fill(BrameroGui.use = window.AddComponent<BrameroGui>(), window, 1);
		BrameroGui.use.Status = eStatusWindow.FinishWindow;
		AdmNumber number = new GameObject("Number").AddComponent<AdmNumber>();
		number.trans = number.transform;
		BootScene.Fill(number.scr = number.gameObject.AddComponent<BrameroScores>(), number.gameObject, 1);
		// Run is private, so it is invoked by reflection with the value 50.
		typeof(AdmNumber).GetMethod("Run", TestWorld.All).Invoke(number, new object[] { 50, true });
		Assert.Equal(10f, number.trans.localScale.x);
		Assert.True(EngineDriver.RunUntil(() => number.GetComponent<ChangeScale>() != null, 30));
		// The number starts at scale 10 and reaches 0.25 by the time ChangeScale is attached; the
		// tally slot stays empty for 35 frames, then shows 50.
		Assert.Equal(0.25f, number.trans.localScale.x);
		EngineDriver.Frames(35);
		Assert.Equal("", BrameroGui.use.arFinishWindow[0].text);
		EngineDriver.Frames(10);
		Assert.Equal("50", BrameroGui.use.arFinishWindow[0].text);
	}
}
