/*
 * Plays the match-three mine on its 8×8 board, where cell k sits at row k / 8 and column k % 8.
 * Round boots a game, opens the mine and enters a level, then waits for Settled. Tap clicks a
 * board point through the board camera, and Press clicks a GUI object found by name. Group and
 * Runs let the tests predict by themselves which swaps make a line, so they can choose moves and
 * check hints without the game's own logic.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MineTests
{
	// Clicks a point of the board, as its camera sees it.
	static void Tap(Vector3 world)
	{
		TestWorld.Click(ScrMainBox.use.myCamera.WorldToScreenPoint(world));
	}

	// Clicks a button of the mine's GUI by its name.
	static void Press(string button)
	{
		// Inactive children are searched too; First throws when no object has that name.
		TestWorld.Click(BrameroGui.use.CamGui.WorldToScreenPoint(BrameroGui.use.GetComponentsInChildren<Transform>(true).First(t => t.name == button).position));
	}

	static bool Settled()
	{
		// Settled means no level change is pending and every cell holds a tile that is not
		// reversing, moving or marked to die.
		return !ClsBox.ChangeLevel && ClsBox.arClsBoxes.All(c => c != null && c.scrBox != null && !c.scrBox.bReverse && !c.scrBox.WalkOn && !c.scrBox.NeedDie);
	}

	// A game from Play opens the host's mine as the forge does, enters a round and waits until its tiles have landed.
	static void Round()
	{
		TestWorld.Play();
		StaticMethods.ActivateShopMine();
		Press("Enter");
		Assert.True(EngineDriver.RunUntil(Settled, 1000));
	}

	static int Group(int i)
	{
		return (int)ClsBox.arClsBoxes[i].scrBox.MyGroup;
	}

	// Lengths of the runs of one plain group through cell k in g, along its row and along its column.
	static int[] Runs(int[] g, int k)
	{
		return new[] { 1, 8 }.Select(step =>
		{
			int n = 1;
			// For step 1 the row test stops the run at row ends; for k = 8, j = 7 is on row 0 and
			// is not counted. Columns need only the 0..63 bounds.
			for (int j = k - step; j >= 0 && (step == 8 || j / 8 == k / 8) && g[j] == g[k]; j -= step) n++;
			for (int j = k + step; j < 64 && (step == 8 || j / 8 == k / 8) && g[j] == g[k]; j += step) n++;
			// Groups numbered 10 and above give runs of 1, so they never count toward a line.
			return g[k] < 10 ? n : 1;
		}).ToArray();
	}

	[Fact]
	public void RoundSwapsTilesIntoALineThatIsClearedAndEndsWhenTheWaterRunsOut()
	{
		Round();
		Assert.True(StaticMethods.BrameroGameOn);
		Assert.Equal(eStatusWindow.Game, BrameroGui.use.Status);
		Assert.Equal("1", BrameroGui.use.uiLevel.text);
		int[] g = Enumerable.Range(0, 64).Select(Group).ToArray();
		(int a, int b) = Enumerable.Range(0, 64).SelectMany(i => new[] { (i, i + 1), (i, i + 8) })
			.Where(p => p.Item2 < 64 && (p.Item2 == p.i + 8 || p.Item2 % 8 != 0)).First(p =>
			{
				// For each adjacent pair (row pairs skip wraps via % 8), the swap is tried on a
				// copy; the first swap making exactly one run of three and none longer is chosen.
				int[] s = (int[])g.Clone();
				(s[p.i], s[p.Item2]) = (s[p.Item2], s[p.i]);
				int[] r = Runs(s, p.i).Concat(Runs(s, p.Item2)).ToArray();
				return r.Max() == 3 && r.Count(n => n == 3) == 1;
			});
		ScrBox first = ClsBox.arClsBoxes[a].scrBox, second = ClsBox.arClsBoxes[b].scrBox;
		Tap(ClsBox.arClsBoxes[a].myPos);
		Tap(ClsBox.arClsBoxes[b].myPos);
		// Either swapped tile is destroyed within 100 frames once the line clears.
		Assert.True(EngineDriver.RunUntil(() => !first || !second, 100));
		Assert.True(ClsBox.CurPoint >= 3);
		Assert.True(EngineDriver.RunUntil(Settled, 500));
		float water = ClsBox.WaterCount;
		// Clearing spends water without using it up.
		Assert.True(water < ClsBox.StartWaterCount && water > 0);
		ClsBox.WaterCount = 1; // the last of it, to run out in time
		Assert.True(EngineDriver.RunUntil(() => BrameroGui.use.Status == eStatusWindow.FinishWindow, 100));
		Assert.True(ClsBox.WaterCount < 0);
		Assert.True(BrameroGui.use.goFinishWindow.active);
		Assert.False(BrameroGui.use.goGuiGame.active);

		Press("Finish_Button");
		Assert.Equal(eStatusWindow.Shop, BrameroGui.use.Status);
		// Leaving the finish window returns to the shop, and the cleared tile stays destroyed;
		// entering again restarts at level 1.
		Assert.False(second);
		Press("Enter");
		Assert.True(EngineDriver.RunUntil(Settled, 1000));
		Assert.Equal("1", BrameroGui.use.uiLevel.text);
	}

	[Fact]
	public void BombClearsItsNeighboursAndHintMarksATileThatCanMove()
	{
		Round();
		ScrBox bomb = ClsBox.arClsBoxes[27].scrBox;
		// Cell 27 is row 3, column 3; these are its eight neighbours.
		ScrBox[] around = new[] { 18, 19, 20, 26, 28, 34, 35, 36 }.Select(i => ClsBox.arClsBoxes[i].scrBox).ToArray();
		bomb.CrBonus(false, eGroupBoxes.BoxActive0);
		Assert.Equal(eGroupBoxes.Bomb, bomb.MyGroup);
		Tap(ClsBox.arClsBoxes[27].myPos);
		// The tap clears the bomb and all eight neighbours at once.
		Assert.False(bomb);
		Assert.All(around, b => Assert.False(b));
		Assert.True(EngineDriver.RunUntil(Settled, 500));

		GameObject hint = BrameroGui.use.scrButton_hint.gameObject;
		// The hint answers at most once in 4 s, counted from the start.
		Assert.True(EngineDriver.RunUntil(() => hint.layer == 15 && Time.time > 4, 300));
		Press("btn_hint");
		// Exactly one tile carries a ChangeScale with the Hint order.
		ScrBox marked = ClsBox.arClsBoxes.Select(c => c.scrBox).Single(b => b.gameObject.GetComponents<ChangeScale>().Any(c => c.curOrder == eScOrder.Hint));
		int[] g = Enumerable.Range(0, 64).Select(Group).ToArray();
		int k = marked.MyNum;
		// The row-or-column filter drops ±1 neighbours that wrap to another row; some swap with a
		// neighbour must make a run above two.
		Assert.Contains(new[] { k - 1, k + 1, k - 8, k + 8 }.Where(j => j >= 0 && j < 64 && (j / 8 == k / 8 || j % 8 == k % 8)), j =>
		{
			int[] s = (int[])g.Clone();
			(s[k], s[j]) = (s[j], s[k]);
			return Runs(s, j).Max() > 2;
		});
		// After answering, the hint button drops to layer 2 until it is ready again.
		Assert.Equal(2, hint.layer);
	}

	[Fact]
	public void ComboOfMoreThanThirtyTilesPaysGoldAtItsBalanceRate()
	{
		Round();
		// Four bombs, 9 tiles each, placed to leave most reagent flasks standing: with the last flask the level would end.
		ScrBox[] bombs = (from r in new[] { (1, 6), (1, 4), (3, 6) } from c in new[] { (1, 4), (2, 5), (1, 6) }
			select new[] { r.Item1 * 8 + c.Item1, r.Item1 * 8 + c.Item2, r.Item2 * 8 + c.Item1, r.Item2 * 8 + c.Item2 })
			.OrderByDescending(s => ScrMainBox.arPlanes.Count(p => s.All(c => Math.Abs(p.MyNum % 8 - c % 8) > 1 || Math.Abs(p.MyNum / 8 - c / 8) > 1))).First()
			.Select(i => ClsBox.arClsBoxes[i].scrBox).ToArray();
		// Bombs lie at the four corners of a row pair crossed with a column pair; the chosen set
		// leaves most flasks more than one cell from every bomb.
		foreach (ScrBox b in bombs) b.CrBonus(false, eGroupBoxes.BoxActive0);
		foreach (ScrBox b in bombs) Tap(b.myTrans.position);
		Assert.True(ClsBox.CurPoint > 30);
		Assert.True(BrameroGui.use.goKombo.active);
		Assert.True(EngineDriver.RunUntil(() => ClsBox.CurPoint == 0, 500));
		int n = BrameroGui.use.scrNumbers.OldNum;
		DDBalanceParameters rate = DDBalanceParameters.use;
		// The rate follows the combo size: above 100 uses QoofKombo3, above 50 uses QoofKombo2,
		// otherwise QoofKombo1; for n = 36, QoofKombo1 × 36 is rounded.
		int paid = (int)Math.Round(n * (n > 100 ? rate.QoofKombo3 : n > 50 ? rate.QoofKombo2 : rate.QoofKombo1));
		Assert.True(EngineDriver.RunUntil(() => ClsBox.AllPoint1 == paid, 400));
		Assert.Equal("" + paid, BrameroGui.use.uiPoint.text);
	}

	[Fact]
	public void BoardWithoutAMoveIsReshuffled()
	{
		Round();
		// Diagonal stripes of three groups, (column + row) % 3, leave no line and no move, which
		// GetScrBoxHint confirms by returning null.
		for (int i = 0; i < 64; i++) ClsBox.arClsBoxes[i].scrBox.MyGroup = (eGroupBoxes)((i % 8 + i / 8) % 3);
		Assert.Null(ClsBox.GetScrBoxHint(null));
		Assert.True(EngineDriver.RunUntil(() => ClsBox.arClsBoxes.Any(c => c.scrBox.bReverse), 50));
		Assert.True(EngineDriver.RunUntil(Settled, 500));
		// After the reversal at least one cell no longer matches the stripe pattern.
		Assert.Contains(Enumerable.Range(0, 64), i => Group(i) != (i % 8 + i / 8) % 3);
	}

	[Fact]
	public void TwoLikeTilesAtTheTopOfAColumnMakeNoLineWithTheFootOfTheColumnBefore()
	{
		Round();
		// No line anywhere, a move at 17/25; group 0 at the top two cells of column 1, group 1 at the foot of column 0.
		for (int i = 0; i < 64; i++) ClsBox.arClsBoxes[i].scrBox.MyGroup = (eGroupBoxes)(i == 1 || i == 9 || i == 25 ? 0 : (i % 8 + i / 8) % 6);
		ScrBox[] pair = { ClsBox.arClsBoxes[56].scrBox, ClsBox.arClsBoxes[1].scrBox, ClsBox.arClsBoxes[9].scrBox };
		EngineDriver.Frames(50);
		// After 50 frames none of the three tiles may be marked to die.
		Assert.All(pair, b => Assert.True(b && !b.NeedDie));
	}

	[Fact]
	public void ShopSellsAScrollThatTheRoundSpendsOnAReagentWhichTheFinishTallyCreditsAndExitClosesTheMine()
	{
		TestWorld.Play();
		Player.Reagent = 25;
		int scrolls = Player.Fireball;
		StaticMethods.ActivateShopMine();
		Assert.True(StaticMethods.BrameroGameOn && BrameroGui.use.CamGui.enabled && sWin.Stopped);
		Assert.Equal(eStatusWindow.Shop, BrameroGui.use.Status);
		Assert.Equal("25", BrameroGui.use.lblCountReactiveInShop.text);
		// Before any purchase, the parent of shop button 2 sits on layer 2.
		Assert.Equal(2, BrameroGui.use.arBtnShop[2].transform.parent.gameObject.layer);
		Press("It3");
		Assert.Equal(25, Player.Reagent);
		// It3 spends nothing; It2 costs 20 reagent and adds one fireball scroll.
		Press("It2");
		Assert.Equal(5, Player.Reagent);
		Assert.Equal(scrolls + 1, Player.Fireball);
		Assert.Equal(2, BrameroGui.use.arBtnShop[0].transform.parent.gameObject.layer);

		Press("Enter");
		Assert.Equal("" + (scrolls + 1), BrameroGui.use.lblCountFlameScroll.text);
		GameObject tur = BrameroGui.use.scrButton_Tur.gameObject;
		// The scroll button is usable once it is on layer 15, and using it spends one scroll.
		Assert.True(EngineDriver.RunUntil(() => Settled() && tur.layer == 15, 1000));
		Press("btn_Tur");
		Assert.Equal(scrolls, Player.Fireball);
		Assert.Equal("" + scrolls, BrameroGui.use.lblCountFlameScroll.text);
		Assert.True(EngineDriver.RunUntil(() => ClsBox.CountReactive1 > 0, 300));
		Assert.Equal("" + ClsBox.CountReactive1, BrameroGui.use.lblCountReactive.text);

		ClsBox.WaterCount = 1;
		Assert.True(EngineDriver.RunUntil(() => BrameroGui.use.Status == eStatusWindow.FinishWindow, 100));
		// The finish credits the player with the reagent the round collected, on top of the 5 left
		// after the purchase.
		Assert.Equal(5 + ClsBox.CountReactive1, Player.Reagent);
		Assert.Equal("1", BrameroGui.use.arFinishWindow[2].text);
		// Finish slot 4 shows the player's reagent once the value run has finished.
		Assert.True(EngineDriver.RunUntil(() => !BrameroGui.use.bRunValues && BrameroGui.use.arFinishWindow[4].text == "" + Player.Reagent, 300));
		Press("Finish_Button");
		Press("Exit");
		Assert.False(StaticMethods.BrameroGameOn || BrameroGui.use.CamGui.enabled || sWin.Stopped);
		Assert.False(StaticMethods.use.Minigame_GUI.active);
	}

	// The turret stands on a house: while the house is being built it does nothing, and once the house stands (polled every 3 s) it
	// shoots.
	[Fact]
	public void TurretShootsAFlyingStoneInReachAndPullsItInForItsResources()
	{
		TestWorld.Play();
		BrameroBullit bullet = EngineDriver.NewPrefab("Test/Bullet", "Bullet").AddComponent<BrameroBullit>();
		bullet.Speed = 20;
		GameObject g = new GameObject("Turret");
		// The turret stays inactive until its bullet, fire point and house are set, so its startup
		// sees them filled.
		g.active = false;
		g.transform.position = new Vector3(7000, 0, 0);
		BrameroTurret turret = g.AddComponent<BrameroTurret>();
		turret.scrBullit = bullet;
		TestWorld.Set(turret, "FirePoint", g.transform);
		Build house = g.AddComponent<Build>();
		house.currentState = BuildingState.Build;
		TestWorld.Set(turret, "build", house);
		GameObject stone = new GameObject("Stone");
		// The stone sits six units from the turret along z.
		stone.transform.position = new Vector3(7000, 0, 6);
		Envir envir = stone.AddComponent<Envir>();
		envir.type = listTypeEnvir.StoneFly;
		TestWorld.Set(envir, "resources", new[] { new mInfoResource { resource = GameResources.Reagent, count = 2 } });
		g.active = true;

		// While the house is still being built, 200 frames pass with no bullet and the stone
		// intact.
		EngineDriver.Frames(200);
		Assert.True(stone);
		Assert.Null(GameObject.Find("Bullet(Clone)"));
		house.currentState = BuildingState.Stay;
		Assert.True(EngineDriver.RunUntil(() => GameObject.Find("Bullet(Clone)"), 160));
		Assert.True(EngineDriver.RunUntil(() => !stone, 300));
		// The stone's 2 reagent are credited; this exact count assumes a fresh Play starts with
		// none.
		Assert.Equal(2, Player.Reagent);
		Assert.Null(GameObject.Find("Bullet(Clone)"));
	}
}
