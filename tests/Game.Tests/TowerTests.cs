using System.Linq;
using UnityEngine;
using Xunit;

public class TowerTests
{
	static Vector3 OnScreen(Component c) { return msCamera.world.WorldToScreenPoint(c.transform.position); }

	// In the battle: a tower dragged out with its hotkey, snapped to the spot under the mouse and built with a click.
	static T Build<T>(KeyCode key, int spot) where T : Turret
	{
		PointBattleObject point = TestWorld.Get<PointBattleObject[]>(Battle.current, "points")[spot];
		TestWorld.Key(key);
		T tower = (T)Turret.selected;
		Assert.True(infoBattle.turretSet && point.gameObject.active);
		EngineDriver.SetMousePosition(OnScreen(point));
		EngineDriver.Frame();
		Assert.Equal(point.transform.position, tower.transform.position);
		TestWorld.Click(OnScreen(point));
		Assert.False(point.Free || infoBattle.turretSet || point.gameObject.active);
		Assert.True(tower.isStartUpdate);
		return tower;
	}

	[Fact]
	public void LookoutsBuiltWithTheirHotkeyAndAClickOnASpotUntilNoneIsFreeShootTheMinionsWalkingPast()
	{
		TestWorld.ToBattle();
		Build<Lookout>(KeyCode.Alpha1, 0);
		Build<Lookout>(KeyCode.Alpha1, 1);
		Assert.Equal(300 - 70 - 70, infoBattle.energy);
		Assert.Equal(2, Battle.countActiveTurret);
		TestWorld.Key(KeyCode.Alpha1);
		Assert.False(infoBattle.turretSet);
		Assert.True(EngineDriver.RunUntil(() => Battle.monstr != null && Battle.monstr.Any(m => m.health < m.maxHealth), 600));
	}

	// In the third battle (Battle2) the first tower built opens its hint window, and the help over it.
	[Fact]
	public void TheFirstTowerOfBattleTwoShowsItsHintWithTheHelpOverIt()
	{
		TestWorld.ToBattle(battle: 3);
		TestWorld.ClickGui("Cl_20");
		TestWorld.ClickGui("Cl_29");
		Assert.False(sWin.ShowWindow);
		Build<Lookout>(KeyCode.Alpha1, 0);
		Assert.True(sWin.isActivePanel(30) && sWin.isActivePanel(20) && mHelp.isShow);
	}

	[Fact]
	public void TheRadialMenuUpgradesTheLookoutUpItsLineWhileEnergyLastsAndSellsIt()
	{
		TestWorld.ToBattle();
		Lookout tower = Build<Lookout>(KeyCode.Alpha1, 0);
		TestWorld.Click(OnScreen(tower));
		Assert.True(sWin.enabledRadialMenuTurret);
		TestWorld.ClickGui("Bt_7");
		Assert.True(sWin.enabledRadialMenuTurret);
		Assert.Equal(230, infoBattle.energy);
		TestWorld.ClickGui("Bt_4");
		Assert.False(sWin.enabledRadialMenuTurret);
		Assert.Equal(Turret.listSubTypeTurret.Watchtower, tower.subtype);
		Assert.Equal("Watchtower", tower.settings.name);
		Assert.Equal("details1(Clone)", tower.infoFiring.name);
		Assert.Equal(230 - 110, infoBattle.energy);

		TestWorld.Click(OnScreen(tower));
		TestWorld.ClickGui("Bt_7");
		Assert.Equal(Turret.listSubTypeTurret.Watchtower, tower.subtype);
		TestWorld.ClickGui("Bt_3");
		TestWorld.ClickGui("Ac_2");
		Assert.Equal(120 + tower.settings.sell, infoBattle.energy);
		Assert.True(tower.isDelete);
		Assert.True(TestWorld.Get<PointBattleObject[]>(Battle.current, "points")[0].Free);
		Assert.True(EngineDriver.RunUntil(() => !tower, 5)); // it had not fired yet
	}

	[Fact]
	public void APillarsUnitStepsToARallyPointOfItsSpotAndAClickOnAnotherSendsItThereToFightTheMinions()
	{
		TestWorld.ToBattle();
		ArcanePillar tower = Build<ArcanePillar>(KeyCode.Alpha2, 0);
		RallyPoint[] rails = TestWorld.Get<RallyPoint[]>(tower.placementCurrent, "RailPoints");
		Assert.Equal(new[] { tower.unit }, Battle.mans);
		Assert.True(EngineDriver.RunUntil(() => !tower.unit.movedToRailPoint, 500));
		int at = (tower.unit.currentPosition - rails[0].pos).sqrMagnitude < 0.1f ? 0 : 1;
		Assert.True((tower.unit.currentPosition - rails[at].pos).sqrMagnitude < 0.1f);

		TestWorld.Click(OnScreen(tower));
		Assert.Same(tower, Turret.selectedArcanePillar);
		Assert.True(rails[1 - at].gameObject.active && !rails[at].gameObject.active);
		TestWorld.Click(OnScreen(rails[1 - at]));
		Assert.False(rails[1 - at].gameObject.active);
		Assert.True(EngineDriver.RunUntil(() => !tower.unit.movedToRailPoint && (tower.unit.currentPosition - rails[1 - at].pos).sqrMagnitude < 0.1f, 1000));
		Assert.True(EngineDriver.RunUntil(() => tower.unit.health < tower.unit.settings.Health, 1500));
		Assert.Contains(Battle.monstr, m => m.isAttack);
	}

	[Fact]
	public void ACannonsShellLandsOnTheMinionsAndHurtsThem()
	{
		TestWorld.ToBattle();
		EngineDriver.DeltaTime = 0.02f; // the shells fly in steps short enough to land
		Cannon cannon = Build<Cannon>(KeyCode.Alpha3, 0);
		Assert.True(EngineDriver.RunUntil(() => TestWorld.Get<Turret.AttackedGunandBullet[]>(cannon, "one").Any(shell => shell.isTargetPos), 1500));
		Assert.True(EngineDriver.RunUntil(() => Battle.monstr.Any(m => m.health < m.maxHealth), 10));
	}

	// A cannon raised to CannonSuper and then Rockets opens its radial menu and buys Tactical Charge at the skill's first cost; the heavy
	// missile it then fires bursts on the monsters, and those in its splash lose at least its least damage.
	[Fact]
	public void TheRocketsBuyTacticalChargeWhoseHeavyMissileBurstsOnTheMonsters()
	{
		TestWorld.ToBattle(debug: true);
		TestWorld.ClickGui("Db_17"); // energy from the debug panel
		Cannon cannon = Build<Cannon>(KeyCode.Alpha3, 0);
		foreach (string side in new[] { "Bt_4", "Bt_7" })
		{
			TestWorld.Click(OnScreen(cannon));
			TestWorld.ClickGui(side);
		}
		Assert.Equal(Turret.listSubTypeTurret.Rockets, cannon.subtype);
		TestWorld.Click(OnScreen(cannon));
		Assert.True(sWin.enabledRadialMenuTurret);
		infoActiveObjectsSettings.stTacticalCharge charge = infoBattle.skillsTurret.rocketTacticalCharge;
		int energy = infoBattle.energy;
		TestWorld.ClickGui("Bt_18");
		Assert.Equal(0, cannon.levelSkill.TacticalCharge);
		Assert.Equal(energy - charge.cost[0], infoBattle.energy);

		EngineDriver.DeltaTime = 0.02f; // the missile flies in steps short enough to land
		string name = infoBattle.prefab(37).name + "(Clone)";
		GameObject missile = null;
		Assert.True(EngineDriver.RunUntil(() => (missile = GameObject.Find(name)) != null, 1500));
		Vector3 burst = missile.transform.position;
		Assert.True(EngineDriver.RunUntil(() => { if (missile) burst = missile.transform.position; return !missile; }, 250)); // within its 6 s
		UnitEnemy[] splashed = Battle.monstr.Where(m => !m.isDead && Vector3.Distance(m.pos, burst) < charge.radiusSplash[0]).ToArray();
		float[] before = splashed.Select(m => m.health).ToArray();
		EngineDriver.Frames(6); // the blast reaches them 0.1 s later
		Assert.NotEmpty(splashed);
		for (int i = 0; i < splashed.Length; i++) Assert.True(before[i] - splashed[i].health >= System.Math.Min(before[i], charge.minDamage[0]));
		TestWorld.NothingThrown();
	}
}
