/*
 * Runs the first battle from its settings. The test checks the name, the camera position and the
 * 300 starting energy. It clicks the wave icon to start a wave early and follows the gate waves
 * and the cave wave until all eight monsters are dead. A second test does the same early start
 * with the cave's own icon.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	[Fact]
	public void BattleOneRunsItsSettingsWavesFromGateAndCaveAndAClickOnTheWaveIconStartsOneEarlyForEnergy()
	{
		Battle battle = TestWorld.ToBattle();
		Assert.Equal("Battle0", battle.name);
		Assert.True(Battle.isPlay && battle.gameObject.active);
		Assert.Equal(battle.positionCamera, msCamera.transfromWorld.position);
		Assert.Equal(300, infoBattle.energy);

		pSprite icon = TestWorld.Get<pSprite>(battle, "iconStartWave");
		Assert.True(EngineDriver.RunUntil(() => icon.enabled, 100));
		EngineDriver.Frames(20);
		TestWorld.Click(msCamera.world.WorldToScreenPoint(icon.transform.position));
		// Starting early pays between 35 and 40 energy above the starting 300.
		Assert.InRange(infoBattle.energy, 300 + 5 * 7, 300 + 5 * 8);
		Assert.False(icon.enabled);
		Assert.True(EngineDriver.RunUntil(() => Battle.monstr != null && Battle.monstr.Length == 3, 60));
		// The early wave is three minions of 50 health each.
		Assert.All(Battle.monstr, m => Assert.True(m.typeMonstres == Monsters.Minion && m.maxHealth == 50f));

		Assert.True(EngineDriver.RunUntil(() => Battle.monstr.Length == 4, 200));
		// The fourth monster appears at point 2 of the Battle0 routes.
		Assert.True((Battle.monstr[3].pos - MapRoutes.Pos(2, MapRoutes.Location.Battle0)).sqrMagnitude < 0.1f);
		// Three, three and two monsters make eight in all, and every one of them must die within
		// 1000 frames.
		Assert.True(EngineDriver.RunUntil(() => Battle.monstr.Length == 3 + 3 + 2 && Battle.monstr.All(m => m.isDead), 1000));
		Assert.Single(Battle.monstr, m => m.typeMonstres == Monsters.Prog);
		// The princess ends the battle with 92 of her 100 health.
		Assert.Equal(100 - 8, infoBattle.balanceHealthPrincess);
	}

	[Fact]
	public void AClickOnTheCavesWaveIconStartsTheCavesWaveEarlyForEnergy()
	{
		EnemiesCave cave = TestWorld.Get<EnemiesCave[]>(TestWorld.ToBattle(), "myCaveEnemy")[0];
		pSprite icon = TestWorld.Get<pSprite>(cave, "iconStartWave");
		Assert.True(EngineDriver.RunUntil(() => icon.enabled, 300));
		int energy = infoBattle.energy;
		TestWorld.Click(msCamera.world.WorldToScreenPoint(icon.transform.position));
		Assert.False(icon.enabled);
		// The click moves the cave on to its wave index 1.
		Assert.Equal(1, cave.indexCurrentWave);
		Assert.True(infoBattle.energy > energy);
	}
}
