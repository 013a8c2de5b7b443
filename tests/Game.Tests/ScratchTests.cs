using System.Linq;
using UnityEngine;
using Xunit;

public class ScratchTests
{
	[Fact]
	public void CannonScratch()
	{
		TestWorld.Begin();
		PointBattleObject spot = new GameObject("Spot").AddComponent<PointBattleObject>();
		spot.transform.position = new Vector3(2, 0, 2);
		spot.gameObject.AddComponent<BoxCollider>();
		BattleWorld.Build(spot);
		Cannon c = BattleWorld.Prefab<Cannon>("Cannon2");
		c.subtype = Turret.listSubTypeTurret.Cannon; c.type = Turret.listTurret.Cannon;
		c.register = true;
		c.gameObject.AddComponent<BoxCollider>();
		BattleWorld.Blank(c.infoFiring, ("pointFiring", 1), ("addEffectFiring", 2), ("additionalPointFiring", 1));
		c.infoFiring.namePlayAnim = new[] { "Fire" }; c.infoFiring.anim.AddClip(new AnimationClip(), "Fire"); c.infoFiring.gameObject.active = true;
		c.updateSettings = BattleWorld.Get<Turret[]>(BattleWorld.info, "turrets")[2].settings;
		BattleWorld.Get<Turret[]>(BattleWorld.info, "turrets")[2] = c;
		EngineDriver.DeltaTime = 0.02f;
		BattleWorld.Enter();
		EngineDriver.PressKey(KeyCode.Alpha3);
		EngineDriver.ReleaseKey(KeyCode.Alpha3);
		EngineDriver.Frame();
		System.Console.WriteLine("DBG sel " + Turret.selected + " " + infoBattle.energy);
		spot.Click();
		System.Console.WriteLine("DBG built " + infoBattle.energy);
		for (int i = 0; i < 40; i++) { EngineDriver.Frames(25); System.Console.WriteLine("DBG " + Time.time + " " + (Battle.monstr == null ? "-" : string.Join(",", Battle.monstr.Select(m => m.health + "@" + m.pos.x)))); }
		BattleWorld.End();
	}
}
