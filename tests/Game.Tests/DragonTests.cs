using UnityEngine;
using Xunit;

public class DragonTests
{
	[Fact]
	public void QDragsTheLightningDragonsVortexAndAReleaseOnTheGroundCastsItOnTheMinionThere()
	{
		TestWorld.ToBattle(1);
		Assert.Equal(1, mTeleport.selectDragonIndex);
		Assert.True(EngineDriver.RunUntil(() => Battle.monstr != null && Battle.monstr[0].pos.x > 1.8f, 400));
		UnitEnemy minion = Battle.monstr[0];

		TestWorld.Key(KeyCode.Q);
		int cost = infoBattle.skillsDragon.Vortex.Cost;
		Assert.True(infoBattle.skillSet && Battle.draggableSkillTrans != null);
		Assert.Equal(300 - cost, infoBattle.energy);

		TestWorld.Drop(msCamera.world.WorldToScreenPoint(minion.pos));
		EngineDriver.Frames(4);
		Assert.False(infoBattle.skillSet);
		Assert.True(minion.health < minion.maxHealth && minion.isFreeze);

		TestWorld.Key(KeyCode.Q);
		Assert.False(infoBattle.skillSet);
		Assert.Equal(300 - cost, infoBattle.energy);
	}

	[Fact]
	public void DragonShootsANearbyResourceToPiecesForItsEnergyAndARestartBringsItBack()
	{
		ResourceBattle res = TestWorld.Get<ResourceBattle[]>(TestWorld.ToBattle(), "resourceobject")[0];
		EngineDriver.DeltaTime = 0.02f; // the dragon's shots fly in steps short enough to meet it
		Assert.True(EngineDriver.RunUntil(() => !res.isVisible, 1000));
		Assert.Equal(300 + 50, infoBattle.energy);

		infoBattle.Restart();
		Assert.True(res.isVisible && res.gameObject.active);
		Assert.Equal(300, infoBattle.energy);
	}
}
