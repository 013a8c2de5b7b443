using System.Linq;
using UnityEngine;
using Xunit;

public class TowerTests
{
	// Enters Battle0 with one turret spot at pos and drags a Lookout out with the hotkey.
	static PointBattleObject Enter(Vector3 pos)
	{
		TestWorld.Begin();
		PointBattleObject spot = new GameObject("Spot").AddComponent<PointBattleObject>();
		spot.transform.position = pos;
		spot.gameObject.AddComponent<BoxCollider>();
		BattleWorld.Build(spot);
		BattleWorld.Enter();
		EngineDriver.PressKey(KeyCode.Alpha1);
		EngineDriver.ReleaseKey(KeyCode.Alpha1);
		EngineDriver.Frame();
		return spot;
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
		BattleWorld.Set(BattleWorld.info, "details", details);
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
}
