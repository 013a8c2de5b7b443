using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static TestWorld;

// The battle level Battle0, the DataControl's infoBattle and the HUD, built in code as their prefabs would be.
static class BattleWorld
{
	// Fills the empty scene references of c with blank objects under it; arrays get the named length or none.
	public static T Blank<T>(T c, params (string name, int length)[] lengths) where T : Component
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

	public static T Prefab<T>(string name, params (string name, int length)[] lengths) where T : Component
	{
		return Blank(EngineDriver.NewPrefab("Test/" + name, name).AddComponent<T>(), lengths);
	}

	static readonly FieldInfo discovered = typeof(mAlmanach).GetField("isAllDiscoveredMonster", BindingFlags.Static | BindingFlags.NonPublic);
	public static Battle battle;
	public static infoBattle info;

	// A fresh WindowWorld, then Battle0 (inactive) on a two-point path from x=0 to x=4 under a camera at (2, 0, -10) looking
	// along z, with a turret spot at each of spots; the dragon and turret prefabs come with settings.
	public static Battle Build(params Vector3[] spots)
	{
		WindowWorld.Begin();
		WindowWorld.Collections();
		WindowWorld.Skills();
		EngineDriver.DeltaTime = 0.1f;
		GameObject cam = new GameObject("Camera");
		msCamera.world = cam.AddComponent<Camera>();
		msCamera.transfromWorld = cam.transform;
		Camera guiCamera = new GameObject("GUICamera").AddComponent<Camera>();
		guiCamera.enabled = false;
		msCamera.SetGameGUI(guiCamera, null);
		GameObject awards = new GameObject("Awards");
		awards.active = false;
		mAwards aw = Blank(awards.AddComponent<mAwards>(), ("cells", 32));
		foreach (mCellAward c in aw.cells) Set(Blank(c), "requiredAmount", 1000);
		aw.StartInit();
		Set(new GameObject("Routes").AddComponent<MapRoutes>(), "list", new MotionMap[18]);

		GameObject level = new GameObject("Battle0");
		level.active = false;
		MotionMap map = level.AddComponent<MotionMap>();
		map.listPoint = new InfoPointMap[2];
		for (int i = 0; i < 2; i++)
			map.listPoint[i] = new InfoPointMap { pos = new Vector3(i * 4, 0, 0), count = 1, isVisible = true, neighbors = new[] { new neighborsInfo { index = 1 - i, distance = 4 } } };
		battle = level.AddComponent<Battle>();
		Set(battle, "mapMotion", map);
		battle.positionCamera = new Vector3(2, 0, -10);
		Set(battle, "points", spots.Select(p => { GameObject g = new GameObject("Spot"); g.AddComponent<BoxCollider>(); g.transform.position = p; g.transform.parent = level.transform; return g.AddComponent<PointBattleObject>(); }).ToArray());
		Blank(battle, ("finishEffect", 4));
		Transform icon = battle.transform.Find("iconStartWave");
		icon.gameObject.AddComponent<BoxCollider>();
		icon.position = new Vector3(0, -5, 0);

		info = new GameObject("DataControl").AddComponent<infoBattle>();
		Set(info, "battles", new[] { battle });
		Set(info, "enemies", Enumerable.Range(0, 14).Select(i => { UnitEnemy e = Prefab<UnitEnemy>("Enemy" + i); e.typeMonstres = (Monsters)i; e.transform.Find("centrTarget").gameObject.AddComponent<Renderer>(); return e; }).ToArray());
		Set(info, "dragons", Enumerable.Range(0, 3).Select(i => { battleDragon d = Prefab<battleDragon>("Dragon" + i); d.myType = (typeDragon)i; return d.gameObject; }).ToArray());
		Lookout lookout = Prefab<Lookout>("Lookout");
		lookout.subtype = Turret.listSubTypeTurret.Lookout;
		lookout.register = true;
		lookout.gameObject.AddComponent<BoxCollider>();
		Blank(lookout.infoFiring, ("pointFiring", 1));
		Set(info, "turrets", new Turret[] { lookout, Prefab<Turret>("ArcanePillar"), Prefab<Turret>("Cannon") });
		Set(info, "tips", new infoBattle.Tip[0]);
		Blank(info, ("prefabs", 59), ("numbers", 10), ("coolDowns", 9), ("skillFills", 3), ("dragonBars", 2), ("radialCosts", 6), ("panels", 3), ("elements", 10), ("effectsGUI", 2));
		GameObject[] prefabs = Get<GameObject[]>(info, "prefabs");
		foreach (GameObject p in prefabs) p.active = true;
		Blank(prefabs[50].AddComponent<pLabelNumber>(), ("icons", 5));
		info.StartInit();
		return battle;
	}

	public static void Enter()
	{
		discovered.SetValue(null, true);
		mTeleport.selectBattleIndex = 1;
		mTeleport.selectLevelIndex = 0;
		infoBattle.ToBattle(1);
	}

	// Leaves the shared statics as other tests expect them.
	public static void End()
	{
		discovered.SetValue(null, false);
		Battle.Starting = Battle.isPlay = sWin.enabledRadialMenuTurret = false;
		WindowWorld.End();
	}
}
