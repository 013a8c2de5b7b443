using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// Fills the empty scene references of c with blank objects under it; arrays get the named length or none.
	static T Blank<T>(T c, params (string name, int length)[] lengths) where T : Component
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				if (f.GetValue(c) != null || e.IsAbstract || !f.IsPublic && !f.IsDefined(typeof(SerializeField)) || e != typeof(GameObject) && !typeof(Component).IsAssignableFrom(e)) continue;
				int n = f.FieldType.IsArray ? lengths.FirstOrDefault(l => l.name == f.Name).length : 1;
				Array a = Array.CreateInstance(e, n);
				for (int i = 0; i < n; i++)
				{
					GameObject g = new GameObject(f.Name);
					g.active = false;
					g.transform.parent = c.transform;
					a.SetValue(e == typeof(GameObject) ? g : e == typeof(Transform) ? g.transform : (object)g.AddComponent(e), i);
				}
				f.SetValue(c, f.FieldType.IsArray ? a : a.GetValue(0));
			}
		return c;
	}

	static void Set(object o, string field, object value)
	{
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
	}

	static T Prefab<T>(string name) where T : Component
	{
		return Blank(EngineDriver.NewPrefab("Test/" + name, name).AddComponent<T>());
	}

	[Fact]
	public void BattleLevelRunsItsFirstWaveFromSettingsAndExitEndsIt()
	{
		TestWorld.Begin();
		EngineDriver.DeltaTime = 0.1f;
		GameObject cam = new GameObject("Camera");
		msCamera.world = cam.AddComponent<Camera>();
		msCamera.transfromWorld = cam.transform;
		GameObject gui = new GameObject("MainGUI");
		gui.active = false;
		sWin.use = Blank(gui.AddComponent<sWin>());
		Set(new GameObject("Routes").AddComponent<MapRoutes>(), "list", new MotionMap[18]);

		GameObject level = new GameObject("Battle0");
		level.active = false;
		MotionMap map = level.AddComponent<MotionMap>();
		map.listPoint = new InfoPointMap[2];
		for (int i = 0; i < 2; i++)
			map.listPoint[i] = new InfoPointMap { pos = new Vector3(i * 4, 0, 0), count = 1, neighbors = new[] { new neighborsInfo { index = 1 - i, distance = 4 } } };
		Battle battle = level.AddComponent<Battle>();
		Set(battle, "mapMotion", map);
		Blank(battle, ("finishEffect", 4));
		battle.transform.Find("iconStartWave").gameObject.AddComponent<BoxCollider>();

		infoBattle info = new GameObject("DataControl").AddComponent<infoBattle>();
		Set(info, "battles", new[] { battle });
		Set(info, "enemies", Enumerable.Range(0, 14).Select(i => { UnitEnemy e = Prefab<UnitEnemy>("Enemy" + i); e.typeMonstres = (Monsters)i; e.transform.Find("centrTarget").gameObject.AddComponent<Renderer>(); return e; }).ToArray());
		Set(info, "dragons", Enumerable.Range(0, 3).Select(i => { battleDragon d = Prefab<battleDragon>("Dragon" + i); d.myType = (typeDragon)i; return d.gameObject; }).ToArray());
		Set(info, "turrets", new[] { Prefab<Turret>("Lookout"), Prefab<Turret>("ArcanePillar"), Prefab<Turret>("Cannon") });
		Set(info, "tips", new infoBattle.Tip[0]);
		Blank(info, ("prefabs", 59), ("numbers", 10), ("coolDowns", 9), ("skillFills", 3), ("dragonBars", 2), ("radialCosts", 6), ("panels", 3), ("elements", 10), ("effectsGUI", 2));
		info.StartInit();

		FieldInfo discovered = typeof(mAlmanach).GetField("isAllDiscoveredMonster", BindingFlags.Static | BindingFlags.NonPublic);
		discovered.SetValue(null, true);
		mTeleport.selectBattleIndex = 1;
		infoBattle.ToBattle(1);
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
		discovered.SetValue(null, false);
		Battle.Starting = false;
	}
}
