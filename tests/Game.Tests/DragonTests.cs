using UnityEngine;
using Xunit;

public class DragonTests
{
	[Fact]
	public void QDragsTheLightningDragonsVortexAndAReleaseOnTheGroundCastsItOnTheMinionThere()
	{
		BattleWorld.Build();
		TestWorld.Get<GameObject[]>(BattleWorld.info, "prefabs")[49].AddComponent<Vortex>();
		GameObject ground = new GameObject("Ground");
		ground.AddComponent<BoxCollider>();
		ground.transform.position = new Vector3(2, 0, 0.5f);
		ground.layer = 30;
		mTeleport.selectDragonIndex = 1;
		BattleWorld.Enter();
		Assert.True(EngineDriver.RunUntil(() => Battle.monstr != null && Battle.monstr[0].pos.x > 1.8f, 400));
		UnitEnemy minion = Battle.monstr[0];

		EngineDriver.PressKey(KeyCode.Q);
		EngineDriver.ReleaseKey(KeyCode.Q);
		EngineDriver.Frame();
		int cost = infoBattle.skillsDragon.Vortex.Cost;
		Assert.True(infoBattle.skillSet && Battle.draggableSkillTrans != null);
		Assert.Equal(300 - cost, infoBattle.energy);

		EngineDriver.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
		EngineDriver.PressMouse(0);
		EngineDriver.Frames(2);
		EngineDriver.ReleaseMouse(0);
		EngineDriver.Frames(5);
		Assert.False(infoBattle.skillSet);
		Assert.True(minion.health < minion.maxHealth && minion.isFreeze);

		EngineDriver.PressKey(KeyCode.Q);
		EngineDriver.ReleaseKey(KeyCode.Q);
		EngineDriver.Frame();
		Assert.False(infoBattle.skillSet);
		Assert.Equal(300 - cost, infoBattle.energy);
		mTeleport.selectDragonIndex = 0;
		BattleWorld.End();
	}

	[Fact]
	public void DragonShootsANearbyResourceToPiecesForItsEnergyAndARestartBringsItBack()
	{
		Battle battle = BattleWorld.Build();
		ResourceBattle res = new GameObject("Crystal").AddComponent<ResourceBattle>();
		BattleWorld.Blank(TestWorld.Get<HealthBar>(BattleWorld.Blank(res), "healthBar"), ("rendHealthBar", 2));
		res.transform.position = new Vector3(0, 4, 1);
		res.health = 20;
		TestWorld.Set(battle, "resourceobject", new[] { res });
		EngineDriver.DeltaTime = 0.02f;
		BattleWorld.Enter();
		Assert.True(EngineDriver.RunUntil(() => !res.isVisible, 500));
		Assert.Equal(300 + 50, infoBattle.energy);

		infoBattle.Restart();
		Assert.True(res.isVisible && res.gameObject.active);
		Assert.Equal(300, infoBattle.energy);
		BattleWorld.End();
	}
}
