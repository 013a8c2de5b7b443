/*
 * A fireball dropped between a rock and a well destroys both. Each gives its energy at once, and
 * the well keeps paying until it reaches its bonus. Clicking where the rock stood sends the dragon
 * over its landing point. A restart brings both objects back, and energy then stays at the
 * starting 300.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleObjectTests
{
	[Fact]
	public void AFireballBreaksRockAndWellForEnergyTheWellPaysUntilARestartAndAClickSendsTheDragonToTheLandingPointTheRockHid()
	{
		Battle battle = TestWorld.ToBattle(0, () => Player.AddResource((int)GameResources.FireballScroll, 1));
		ActiveBattleObject[] objects = TestWorld.Get<ActiveBattleObject[]>(battle, "attackedFind");
		RockDragonPoint rock = objects.OfType<RockDragonPoint>().Single();
		WellEnergy well = objects.OfType<WellEnergy>().Single();
		TestWorld.Key(KeyCode.F);
		// Aiming at the midpoint of the two objects lets one fireball reach both.
		TestWorld.Drop(msCamera.world.WorldToScreenPoint((rock.pos + well.pos) / 2));
		EngineDriver.DeltaTime = 0.02f; // the fireball falls in steps short enough to meet its target
		Assert.True(EngineDriver.RunUntil(() => rock.isDestroyed && well.isDestroyed, 250));
		EngineDriver.DeltaTime = 0.1f;
		// The battle starts with 300 energy, and each destroyed object adds 50.
		Assert.Equal(300 + 50 + 50, infoBattle.energy);
		Assert.True(EngineDriver.RunUntil(() => infoBattle.energy == 400 + well.bonusEnergy, 200));

		Transform landing = TestWorld.Get<PointTargetStayDragon>(rock, "pointDragon").transform;
		TestWorld.Click(msCamera.world.WorldToScreenPoint(rock.pos));
		// This is the landing point at the dragon's own height, because the dragon moves only
		// across the ground plane.
		Vector3 above = landing.position + Vector3.up * (battleDragon.pos.y - landing.position.y);
		Assert.True(EngineDriver.RunUntil(() => (battleDragon.pos - above).sqrMagnitude < 0.01f, 100));
		TestWorld.NothingThrown(); // the landing point's effect colours its own renderer

		infoBattle.Restart();
		Assert.True(well.isVisible && rock.isVisible);
		EngineDriver.Frames(200);
		// After 200 frames energy is still 300, so the restored well no longer pays.
		Assert.Equal(300, infoBattle.energy);
	}
}
