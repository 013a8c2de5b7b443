using UnityEngine;
using Xunit;

public class BattleTests
{
	[Fact]
	public void BattleLevelRunsItsFirstWaveFromSettingsAndExitEndsIt()
	{
		Battle battle = BattleWorld.Build();
		GameObject level = battle.gameObject;
		BattleWorld.Enter();
		Assert.True(level.active && Battle.current == battle && Battle.isPlay);
		Assert.Equal(300, infoBattle.energy);

		Assert.True(EngineDriver.RunUntil(() => Battle.monstr != null && Battle.monstr.Length == 3, 400));
		Assert.All(Battle.monstr, m => Assert.Equal(Monsters.Minion, m.typeMonstres));
		Assert.Equal(50f, Battle.monstr[0].maxHealth);

		infoBattle.ExitBattle(false, false);
		Assert.False(Battle.isPlay);
		Assert.True(EngineDriver.RunUntil(() => !level.active, 100));
		Assert.Null(Battle.current);
		Assert.False(Battle.monstr[0]);
		BattleWorld.End();
	}
}
