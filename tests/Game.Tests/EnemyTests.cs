/*
 * Follows monsters on the battle path. Minions hurt the princess and a killed one pays its award
 * in energy, and a killed poison spider leaves its young.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	[Fact]
	public void MinionsWalkThePathToHurtThePrincessAndAKilledOneGivesItsAward()
	{
		TestWorld.ToBattle();
		Assert.True(EngineDriver.RunUntil(() => infoBattle.balanceHealthPrincess < 100, 400));
		UnitEnemy last = Battle.monstr.Last();
		// By then the first minion counts as dead while the last is still walking.
		Assert.True(Battle.monstr[0].isDead && !last.isDead);

		int energy = infoBattle.energy;
		last.Damage(TypeImpactInBattle.magical, new damageInfo(1000f, false));
		Assert.True(last.isDead);
		Assert.Equal(energy + last.Award, infoBattle.energy);
		// Only the forced kill is counted, so the dead first minion did not add to the kill count.
		Assert.Equal(1, infoBattle.countKillMonsters);
	}

	// Battle 3's poison spider, killed on its way, leaves its young behind as its settings say.
	[Fact]
	public void AKilledPoisonSpiderLeavesItsYoung()
	{
		TestWorld.ToBattle(battle: 3);
		Assert.True(EngineDriver.RunUntil(() => Battle.monstr != null && Battle.monstr.Any(m => m.typeMonstres == Monsters.PoisonSpider && m.pos.x > 1f), 600));
		Battle.monstr.First(m => m.typeMonstres == Monsters.PoisonSpider).Damage(TypeImpactInBattle.magical, new damageInfo(1000f, false));
		// At least two young appear within ten frames of the spider's death.
		Assert.True(EngineDriver.RunUntil(() => Battle.monstr.Count(m => m.typeMonstres == Monsters.PoisonSpiderLittle) >= 2, 10));
	}
}
