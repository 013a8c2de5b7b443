using System.Linq;
using UnityEngine;
using Xunit;

public class TowerTests
{
	static PointBattleObject Spot(Battle battle) { return TestWorld.Get<PointBattleObject[]>(battle, "points")[0]; }

	static void Drag(KeyCode key)
	{
		BattleWorld.Enter();
		EngineDriver.PressKey(key);
		EngineDriver.ReleaseKey(key);
		EngineDriver.Frame();
	}

	// Enters Battle0 with one turret spot at pos and drags a Lookout out with the hotkey.
	static PointBattleObject Enter(Vector3 pos)
	{
		Battle battle = BattleWorld.Build(pos);
		Drag(KeyCode.Alpha1);
		return Spot(battle);
	}

	[Fact]
	public void HotkeyDragsALookoutThatSnapsToTheSpotUnderTheMouseAndAClickBuildsIt()
	{
		PointBattleObject spot = Enter(new Vector3(2, 0, 5));
		EngineDriver.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
		EngineDriver.Frame();
		Lookout tower = (Lookout)Turret.selected;
		Assert.True(spot.gameObject.active && infoBattle.turretSet);
		Assert.Equal(spot.transform.position, tower.transform.position);

		spot.Click();
		Assert.False(spot.Free || infoBattle.turretSet || spot.gameObject.active);
		Assert.Equal(300 - 70, infoBattle.energy);
		Assert.True(tower.isStartUpdate);
		Assert.Equal(1, Battle.countActiveTurret);
		EngineDriver.PressKey(KeyCode.Alpha1);
		EngineDriver.ReleaseKey(KeyCode.Alpha1);
		EngineDriver.Frame();
		Assert.False(infoBattle.turretSet);
		BattleWorld.End();
	}

	[Fact]
	public void RadialUpgradeTakesTheLookoutUpItsLineWhileEnergyLasts()
	{
		PointBattleObject spot = Enter(new Vector3(2, 0, 2));
		GameObject[] details = new GameObject[18];
		details[1] = BattleWorld.Prefab<InfoFiringTurret>("Watchtower", ("pointFiring", 1)).gameObject;
		TestWorld.Set(BattleWorld.info, "details", details);
		Lookout tower = (Lookout)Turret.selected;
		spot.Click();
		Assert.False(infoBattle.TurretUpgrade(tower, 1, true));
		Assert.True(infoBattle.TurretUpgrade(tower, 0, true));
		Assert.Equal(Turret.listSubTypeTurret.Watchtower, tower.subtype);
		Assert.Equal("Watchtower", tower.settings.name);
		Assert.Equal(230 - 110, infoBattle.energy);
		Assert.Equal("Watchtower(Clone)", tower.infoFiring.name);
		Assert.False(infoBattle.TurretUpgrade(tower, 1, true));
		Assert.Equal(Turret.listSubTypeTurret.Watchtower, tower.subtype);
		BattleWorld.End();
	}

	[Fact]
	public void BuiltLookoutShootsArrowsThatHurtTheMinionsWalkingPast()
	{
		Enter(new Vector3(2, 0, 2)).Click();
		Assert.True(EngineDriver.RunUntil(() => Battle.monstr != null && Battle.monstr.Any(m => m.health < m.maxHealth), 600));
		BattleWorld.End();
	}

	[Fact]
	public void ArcanePillarSendsItsUnitToARailPointWhereARallyPointRedirectsItAndItFightsTheMinionsPassing()
	{
		PointBattleObject spot = Spot(BattleWorld.Build(new Vector3(2, 0, 2)));
		RallyPoint[] rails = new RallyPoint[2];
		for (int i = 0; i < 2; i++)
		{
			rails[i] = BattleWorld.Blank(new GameObject("Rail" + i).AddComponent<RallyPoint>(), ("myRend", 2));
			rails[i].gameObject.AddComponent<BoxCollider>();
			rails[i].gameObject.SetActiveRecursively(true);
			rails[i].transform.position = new Vector3(1 + 2 * i, 0, 0);
		}
		TestWorld.Set(spot, "RailPoints", rails);
		Turret[] turrets = TestWorld.Get<Turret[]>(BattleWorld.info, "turrets");
		ArcanePillar pillar = BattleWorld.Prefab<ArcanePillar>("Pillar");
		pillar.type = Turret.listTurret.ArcanePillar;
		pillar.register = true;
		pillar.gameObject.AddComponent<BoxCollider>();
		pillar.updateSettings = turrets[1].settings;
		turrets[1] = pillar;
		TurretUnit unit = BattleWorld.Blank(pillar.unit);
		unit.subtype = TurretUnit.listType.ElementalMk1;
		unit.gameObject.active = true;
		unit.gameObject.AddComponent<BoxCollider>();
		InfoAnimUnitTurret anim = BattleWorld.Blank(TestWorld.Get<InfoAnimUnitTurret>(unit, "anim"));
		TestWorld.Set(anim, "namePlayAnim", new[] { "Walk" });
		TestWorld.Get<Animation>(anim, "anim").AddClip(new AnimationClip(), "Walk");
		EngineDriver.DeltaTime = 0.02f;
		Drag(KeyCode.Alpha2);
		ArcanePillar tower = (ArcanePillar)Turret.selected;
		spot.Click();
		Assert.Equal(new[] { tower.unit }, Battle.mans);
		Assert.True(EngineDriver.RunUntil(() => !tower.unit.movedToRailPoint, 500));
		int at = tower.unit.transform.position.x < 2 ? 0 : 1;
		Assert.True((tower.unit.currentPosition - rails[at].pos).sqrMagnitude < 0.1f);

		tower.Click();
		Assert.Same(tower, Turret.selectedArcanePillar);
		Assert.True(rails[1 - at].gameObject.active && !rails[at].gameObject.active);
		rails[1 - at].Click();
		Assert.False(rails[1 - at].gameObject.active);
		Assert.True(EngineDriver.RunUntil(() => !tower.unit.movedToRailPoint && (tower.unit.currentPosition - rails[1 - at].pos).sqrMagnitude < 0.1f, 1000));
		UnitEnemy first = null;
		Assert.True(EngineDriver.RunUntil(() => Battle.monstr != null && (first = Battle.monstr[0]).isAttack, 1000));
		Assert.True(EngineDriver.RunUntil(() => first.isDead, 1000));
		Assert.True(tower.unit.health < tower.unit.settings.Health);
		BattleWorld.End();
	}
}
