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
		Assert.True(Battle.monstr[0].isDead && !last.isDead);

		int energy = infoBattle.energy;
		last.Damage(TypeImpactInBattle.magical, new damageInfo(1000f, false));
		Assert.True(last.isDead);
		Assert.Equal(energy + last.Award, infoBattle.energy);
		Assert.Equal(1, infoBattle.countKillMonsters);
	}
}
