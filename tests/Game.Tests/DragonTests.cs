using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DragonTests
{
	static readonly Vector3 middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

	// Time left on the battle HUD's slots: 1 and 2 the dragon's skills, 4-7 the consumables.
	static bool CoolingDown(params int[] slots) { return slots.All(s => TestWorld.Get<float[]>(typeof(infoBattle), "ready")[s] > Time.time); }

	// The lightning and boulder dragons found as the game finds them: stars from the debug panel, spent in the skills window.
	static void Unlock()
	{
		for (int i = 0; i < 6; i++) TestWorld.ClickGui("Db_16");
		foreach (string button in new[] { "Dp_1", "Sk_37", "Sk_38", "Sk_32", "Cl_12" }) TestWorld.ClickGui(button);
		Assert.True(mSkills.isDiscoveredLightning && mSkills.isDiscoveredBoulder);
	}

	// Unlock, with the collection whose four artefacts begin at first gathered too.
	static Action UnlockWith(mCollections.typeArtefactId first) { return () => { Unlock(); for (int i = 0; i < 4; i++) mCollections.GetArtefact(first + i); }; }

	[Fact]
	public void QDragsTheLightningDragonsVortexAndAReleaseOnTheGroundCastsItOnTheMinionThere()
	{
		TestWorld.ToBattle(1, Unlock, debug: true);
		Assert.Equal(1, mTeleport.selectDragonIndex);
		// A minion that walked on past the dragon's reach.
		UnitEnemy minion = null;
		Assert.True(EngineDriver.RunUntil(() => (minion = Battle.monstr?.FirstOrDefault(m => !m.isDead && m.pos.x > 2.6f)) != null, 400));

		int energy = infoBattle.energy;
		TestWorld.Key(KeyCode.Q);
		int cost = infoBattle.skillsDragon.Vortex.Cost;
		Assert.True(infoBattle.skillSet && Battle.draggableSkillTrans != null);
		Assert.Equal(energy - cost, infoBattle.energy);

		TestWorld.Drop(msCamera.world.WorldToScreenPoint(minion.pos));
		EngineDriver.Frames(4);
		Assert.False(infoBattle.skillSet);
		Assert.True(minion.health < minion.maxHealth && minion.isFreeze);

		energy = infoBattle.energy;
		TestWorld.Key(KeyCode.Q);
		Assert.False(infoBattle.skillSet);
		Assert.Equal(energy, infoBattle.energy);
	}

	// The magic collection (C11) lengthens the vortex by its 1.3: 0.3 s become 0.39 s, so it outlasts three frames of 0.1 s.
	[Fact]
	public void TheMagicCollectionLengthensTheVortex()
	{
		TestWorld.ToBattle(1, UnlockWith(mCollections.typeArtefactId.C11_1), debug: true);
		TestWorld.Key(KeyCode.Q);
		TestWorld.Drop(middle);
		GameObject vortex = GameObject.Find(infoBattle.prefab(49).name + "(Clone)");
		Assert.NotNull(vortex);
		EngineDriver.Frames(3);
		Assert.True(vortex);
		TestWorld.NothingThrown();
	}

	// Each dragon: Q drags its first skill and a release on the ground casts it, W casts its second at once; both slots then cool down.
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void EachDragonCastsBothItsSkills(int dragon)
	{
		TestWorld.ToBattle(dragon, Unlock, debug: true);
		Assert.Equal(dragon, mTeleport.selectDragonIndex);
		TestWorld.ClickGui("Db_17");
		TestWorld.Key(KeyCode.Q);
		TestWorld.Drop(middle);
		TestWorld.Key(KeyCode.W);
		Assert.True(CoolingDown(1, 2));
		if (dragon == 0) Assert.Contains(Battle.mans, u => u.subtype == TurretUnit.listType.HunterMinion);
	}

	// One of each consumable: D calls the elemental, F's fireball is dropped on the ground, G heals the dragon, S pours energy in,
	// A switches soul shots on.
	[Fact]
	public void EachConsumableIsCastWithItsHotkey()
	{
		GameResources[] stock = { GameResources.Apples, GameResources.FireballScroll, GameResources.HealingSalve, GameResources.EnergyPoition, GameResources.Ammunition };
		TestWorld.ToBattle(0, () => { foreach (GameResources r in stock) Player.AddResource((int)r, 1); });
		TestWorld.Key(KeyCode.D);
		Assert.Contains(Battle.mans, u => u.subtype == TurretUnit.listType.ElementalSkill);
		TestWorld.Key(KeyCode.F);
		TestWorld.Drop(middle);
		TestWorld.Key(KeyCode.G);
		int energy = infoBattle.energy;
		TestWorld.Key(KeyCode.S);
		TestWorld.Key(KeyCode.A);
		Assert.True(CoolingDown(4, 5, 6, 7));
		Assert.True(infoBattle.canAccessSoulShots);
		Assert.True(EngineDriver.RunUntil(() => infoBattle.energy > energy, 20));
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

	// A hit takes its damage off the dragon's health bar on the battle HUD; out of a fight the dragon then heals back a little each second.
	[Fact]
	public void AHitTakesItsDamageOffTheDragonsHealthWhichHealsBackOutOfAFight()
	{
		TestWorld.ToBattle();
		pFilledS bar = TestWorld.Get<pFilledS[]>(TestWorld.Get<infoBattle>(typeof(infoBattle), "use"), "dragonBars")[0];
		battleDragon.current.Damage(60f, TypeImpactInBattle.none);
		float hurt = bar.fillAmount;
		Assert.True(hurt < 1f);
		Assert.True(EngineDriver.RunUntil(() => bar.fillAmount > hurt, 100));
		TestWorld.NothingThrown();
	}

	// Alone on the field the hunter dragon, over the ground at its height, shoots battle 2's little compsognathi dead as they pass.
	[Fact]
	public void TheHunterDragonAloneKillsAMonster()
	{
		TestWorld.ToBattle(battle: 2);
		EngineDriver.DeltaTime = 0.02f; // its shots fly in steps short enough to meet them
		Assert.True(EngineDriver.RunUntil(() => infoBattle.countKillMonsters > 0, 1500));
		TestWorld.NothingThrown();
	}

	// The lightning dragon's W: a monster within Decay's reach of the dragon loses Decay's share of its health at each tick.
	[Fact]
	public void DecayWearsDownAMonsterNearTheDragon()
	{
		TestWorld.ToBattle(1, Unlock, debug: true);
		UnitEnemy minion = null;
		Assert.True(EngineDriver.RunUntil(() => (minion = Battle.monstr?.FirstOrDefault(m => !m.isDead && Vector3.Distance(m.pos, battleDragon.pos) < battleDragon.skillDecay.radius)) != null, 400));
		EngineDriver.DeltaTime = 0.02f;
		TestWorld.Key(KeyCode.W);
		float tick = battleDragon.skillDecay.valueDamage * minion.maxHealth, health = minion.health;
		Assert.True(EngineDriver.RunUntil(() => { bool ticked = Mathf.Abs(health - minion.health - tick) < 0.001f; health = minion.health; return ticked; }, 20));
		TestWorld.NothingThrown();
	}

	// The boulder dragon's Q dropped on one of battle 12's wizards: the rock flies there in well under a second, bursts and hurts it.
	[Fact]
	public void TheBoulderDroppedOnAMonsterLandsAndHurtsIt()
	{
		TestWorld.ToBattle(2, Unlock, debug: true, battle: 12);
		UnitEnemy wizard = null;
		Assert.True(EngineDriver.RunUntil(() => (wizard = Battle.monstr?.FirstOrDefault(m => !m.isDead && m.pos.x > 0.3f)) != null, 400));
		TestWorld.Key(KeyCode.Q);
		RockToss rock = Battle.draggableSkillTrans.GetComponent<RockToss>();
		TestWorld.Drop(msCamera.world.WorldToScreenPoint(wizard.pos));
		Assert.False(infoBattle.skillSet);
		EngineDriver.DeltaTime = 0.02f;
		float health = wizard.health;
		Assert.True(EngineDriver.RunUntil(() => !TestWorld.Get<bool>(rock, "isStartUpdate"), 50));
		Assert.True(wizard.health <= health - infoBattle.skillsDragon.RockToss.Damage);
		TestWorld.NothingThrown();
	}

	// Battle 12 makes the lightning dragon strong enough for chain lightning: then one of its bolts jumps from its target to another
	// monster and hurts it. With the dragons' collection (C14) a bolt keeps 1.4 times its share of damage at each jump.
	[Fact]
	public void TheLightningDragonsChainLightningJumpsToAnotherMonster()
	{
		TestWorld.ToBattle(1, UnlockWith(mCollections.typeArtefactId.C14_1), debug: true, battle: 12);
		EngineDriver.DeltaTime = 0.02f;
		string name = TestWorld.Get<GameObject>(battleDragon.current, "bullet").name + "(Clone)";
		bulletChainLightning bolt = null;
		Assert.True(EngineDriver.RunUntil(() => (bolt = GameObject.Find(name)?.GetComponent<bulletChainLightning>()) != null && TestWorld.Get<int>(bolt, "levelSkill") > -1, 4000));
		int level = TestWorld.Get<int>(bolt, "levelSkill");
		Assert.Equal((1f - infoBattle.skillsDragon.ChainLightning.loseDamage[level]) * 1.4f, TestWorld.Get<float>(bolt, "losePower"), 4);
		Transform first = TestWorld.Get<Transform>(bolt, "target");
		Assert.True(EngineDriver.RunUntil(() => TestWorld.Get<Transform>(bolt, "target") != first, 50));
		UnitEnemy second = TestWorld.Get<Transform>(bolt, "target").GetComponent<UnitEnemy>();
		Assert.True(second.health < second.maxHealth);
		TestWorld.NothingThrown();
	}
}
