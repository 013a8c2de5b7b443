using System.Reflection;
using UnityEngine;
using static TestWorld;
using Xunit;

public class BattleObjectTests
{
	static T Child<T>(Component parent, string name) where T : Component
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		return g.AddComponent<T>();
	}

	[Fact]
	public void TowerShotsBreakAWellThatThenPaysEnergyUntilReset()
	{
		TestWorld.Begin();
		GameObject data = new GameObject("DataControl");
		data.active = false;
		infoBattle info = data.AddComponent<infoBattle>();
		GameObject[] prefabs = new GameObject[51];
		prefabs[40] = EngineDriver.NewPrefab("Test/Bonus", "Bonus");
		prefabs[41] = EngineDriver.NewPrefab("Test/Break", "Break");
		prefabs[50] = EngineDriver.NewPrefab("Test/Number", "Number");
		pLabelNumber number = prefabs[50].AddComponent<pLabelNumber>();
		Set(number, "icons", new[] { Child<pSprite>(number, "0"), Child<pSprite>(number, "1"), Child<pSprite>(number, "2") });
		Set(info, "prefabs", prefabs);
		Set(info, "numbers", new[] { Child<pLabelNumber>(info, "Energy") });
		Set(typeof(infoBattle), "use", info);
		BrameroSpeak speak = new GameObject("Speak").AddComponent<BrameroSpeak>();
		speak.arLabels = new[] { Child<UILabel>(speak, "Label") };
		speak.arPodklLabel = new[] { Child<UISlicedSprite>(speak, "Back") };
		speak.arTrans = new[] { speak.arLabels[0].transform };
		speak.StartInit();
		infoBattle.energy = 0;
		infoBattle.breakCoroutine = false;

		GameObject g = new GameObject("Well");
		g.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		WellEnergy well = g.AddComponent<WellEnergy>();
		Set(well, "myRend", g.AddComponent<Renderer>());
		Set(well, "effects", new[] { Child<ParticleSystem>(well, "Whole"), Child<ParticleSystem>(well, "Broken") });
		Set(well, "changeMesh", new Mesh());
		well.delayStartEnergy = 1f;
		EngineDriver.Frame();

		Turret.AttackedGunandBullet shot = new Turret.AttackedGunandBullet();
		for (int i = 0; i < 3; i++)
		{
			Assert.False(well.isDestroyed);
			shot.Init(well, new GameObject("Arrow").transform);
			shot.Hit(40f, 0f);
		}
		Assert.True(well.isDestroyed);
		Assert.Equal(50, infoBattle.energy);
		Assert.True(EngineDriver.RunUntil(() => infoBattle.energy == 75, 200));

		well.reset = true;
		Assert.True(well.isVisible);
		EngineDriver.Frames(150);
		Assert.Equal(75, infoBattle.energy);
		Set(typeof(infoBattle), "use", null);
	}
}
