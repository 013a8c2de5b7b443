using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using static BootScene;
using Object = UnityEngine.Object;
using S = infoActiveObjectsSettings;

/// <summary>
/// The battle part of the DataControl prefab, as blank as its scripts allow: each level placeholder is named as its
/// settings row and laid out to run (route, turret spots with rally points, a cave, wave icons, ground for casts);
/// the tower, enemy, dragon, spell, drop and shot prefabs carry the scripts that lines of the scripts take from them,
/// and an enemy has on the skills that the shipped settings name for its monster.
/// </summary>
static class BattleLevels
{
	// Clicks on battle objects go through the world camera on this layer; spells are cast on the ground's.
	const int BattleLayer = 29, GroundLayer = 30;
	static readonly Type[] towers = { typeof(Lookout), typeof(ArcanePillar), typeof(Cannon) };

	// The scripts that lines of the scripts take from infoBattle's prefabs, by index: the spells and consumables, the monsters'
	// drops and the effects they play, the cannons' shots and the number pop-up.
	static readonly Dictionary<int, Type> prefabs = new Dictionary<int, Type>
	{
		{ 2, typeof(RockToss) }, { 3, typeof(FireballScroll) }, { 6, typeof(Bomb) }, { 10, typeof(EggsSkill) }, { 12, typeof(JarHealth) },
		{ 14, typeof(CloudDamage) }, { 15, typeof(CrystalofEvil) }, { 19, typeof(ParticleSystem) }, { 21, typeof(ParticleSystem) },
		{ 24, typeof(ParticleSystem) }, { 37, typeof(HeavyMissile) }, { 38, typeof(CatapultUnit) }, { 41, typeof(Decay) },
		{ 46, typeof(TurretUnit) }, { 47, typeof(TurretUnit) }, { 49, typeof(Vortex) }, { 50, typeof(pLabelNumber) },
	};

	// The switch that each class of the monsters' skill settings turns on.
	static readonly Dictionary<Type, string> skillSwitches = new Dictionary<Type, string>
	{
		{ typeof(S.smAura), "enabledAura" }, { typeof(S.smShield), "enabledShield" }, { typeof(S.smBloodLust), "enabledBloodLust" },
		{ typeof(S.smLeaveMonsters), "enabledLeaveMonsters" }, { typeof(S.smEggs), "enabledLeaveEgges" }, { typeof(S.smJarHealth), "enabledLeaveJar" },
		{ typeof(S.smLeaveSplashBomb), "enabledLeaveBomb" }, { typeof(S.smLeaveCrystals), "enabledLeaveCrystals" },
		{ typeof(S.smTeleporting), "enabledTeleporting" }, { typeof(S.smTurretSwitchOff), "enabledTurretSwitchOff" }, { typeof(S.smGrowth), "enabledGrowth" },
	};

	public static object Dress(string name, int index, object placeholder)
	{
		if (name == "infoBattle.battles") Level((Battle)placeholder, index);
		else if (name == "infoBattle.turrets")
		{
			// A tower of the class of its index, the first subtype of its line, clicked on the battle layer.
			GameObject g = ((Component)placeholder).gameObject;
			Object.DestroyImmediate((Object)placeholder);
			Turret t = (Turret)BootScene.Add(g, towers[index]);
			BootScene.Fill(t, g, 1);
			t.type = (Turret.listTurret)index;
			t.subtype = (Turret.listSubTypeTurret)(index * 6);
			t.register = true;
			Clips(t.infoFiring);
			Box(g, BattleLayer).enabled = false; // clicked once it stands
			if (t is ArcanePillar pillar) Unit(pillar.unit, TurretUnit.listType.ElementalMk1);
			return t;
		}
		else if (name == "infoBattle.details") Clips((InfoFiringTurret)Script((GameObject)placeholder, typeof(InfoFiringTurret)));
		else if (name == "infoBattle.prefabs" && prefabs.TryGetValue(index, out Type script))
		{
			Component made = Script((GameObject)placeholder, script);
			// The hunter minion, the elemental scroll and the catapult's stone bring units cast for a time (their cast effects 5, 4, 39).
			if (made is TurretUnit unit) Unit(unit, index == 46 ? TurretUnit.listType.HunterMinion : TurretUnit.listType.ElementalSkill).isSkillUnit = true;
			if (made is CatapultUnit stone) Unit(Get<TurretUnit>(stone, "unit"), TurretUnit.listType.AssaultGolem).isSkillUnit = true;
		}
		else if (name == "infoBattle.dragons" && index == (int)typeDragon.Lightning)
			Script(((GameObject)placeholder).GetComponent<battleDragon>().bullet, typeof(bulletChainLightning)); // its bolt
		else if (name == "infoBattle.enemies")
		{
			Get<Transform>(placeholder, "centrTarget").gameObject.AddComponent<Renderer>();
			Skills((UnitEnemy)placeholder);
		}
		return placeholder;
	}

	// The monsters' skill settings, read once.
	static object settings;

	// A monster's skills switched on as the shipped settings name them for it: each setting "Настройка_<monster>_<skill>" in the
	// file (names that are no monster of the game, as Tortoise or Vine, switch on none).
	static void Skills(UnitEnemy enemy)
	{
		settings ??= Shipped(typeof(S.settingsSkillsMonsters), "XML/BattleSkillsMonsters");
		object switches = Get<object>(enemy, "enabledSkill");
		foreach (FieldInfo skill in typeof(S.settingsSkillsMonsters).GetFields())
			if (skill.GetValue(settings) != null && skill.GetCustomAttribute<XmlElementAttribute>().ElementName.Split('_')[1] == enemy.typeMonstres.ToString())
				Set(switches, skillSwitches[skill.FieldType], true);
	}

	// A turret model with the clips its firing plays: 0 the shot, 1 a skill's blend.
	static void Clips(InfoFiringTurret firing)
	{
		firing.namePlayAnim = new[] { "Shot", "Skill" };
		foreach (string clip in firing.namePlayAnim) firing.anim.AddClip(new AnimationClip(), clip);
	}

	// A defence unit of its type, its collider out of the rays, with the one clip its animation plays.
	static TurretUnit Unit(TurretUnit unit, TurretUnit.listType type)
	{
		unit.subtype = type;
		Box(unit.gameObject, BootScene.IgnoreRaycast);
		InfoAnimUnitTurret anim = Get<InfoAnimUnitTurret>(unit, "anim");
		Set(anim, "namePlayAnim", new[] { "Walk" });
		Get<Animation>(anim, "anim").AddClip(new AnimationClip(), "Walk");
		return unit;
	}

	static T Piece<T>(Transform level, Vector3 at) where T : ActiveBattleObject
	{
		T piece = new GameObject(typeof(T).Name).AddComponent<T>();
		BootScene.Fill(piece, piece.gameObject, 2);
		piece.transform.parent = level;
		piece.transform.localPosition = at;
		Get<Renderer>(piece, "myRend").gameObject.AddComponent<MeshFilter>();
		return piece;
	}

	static Component Script(GameObject g, Type type)
	{
		Component script = BootScene.Add(g, type);
		BootScene.Fill(script, g, 1);
		return script;
	}

	// A wave icon, clicked on the battle layer to start the next wave early.
	static void WaveIcon(pSprite icon, Transform parent, Vector3 at)
	{
		icon.transform.parent = parent;
		icon.transform.localPosition = at;
		Box(icon.gameObject, BattleLayer);
		icon.gameObject.AddComponent<BattleGUIIcon>();
	}

	static BoxCollider Box(GameObject g, int layer)
	{
		g.layer = layer;
		return g.AddComponent<BoxCollider>();
	}

	// Level i behind the GUI camera, on the plane y = 4 that skills drop on (the dragon flies at 4.6), seen from positionCamera
	// down the world camera's view: the route runs over the ground from the gate (point 0) and the cave (point 2) to the princess
	// (point 1); the two turret spots lie before it, nearer the camera, clear of the line of sight to the two rally points on it
	// that each spot has.
	static void Level(Battle b, int i)
	{
		GameObject level = b.gameObject;
		// The route table with a slot for each place, which a level fills with its route when it opens.
		if (i == 0) Set(level.transform.parent.gameObject.AddComponent<MapRoutes>(), "list", new MotionMap[Enum.GetValues(typeof(MapRoutes.Location)).Length - 1]);
		level.name = "Battle" + i;
		Transform t = level.transform;
		t.position = new Vector3(0, 4, -100);
		b.positionCamera = t.position + new Vector3(2, 0, 0) - 7 * BootScene.View; // over the route's middle
		MapRoutes.Location location = MapRoutes.Location.Battle0 + i;
		Set(b, "currentLocation", location);
		Vector3[] route = { Vector3.zero, new Vector3(4, 0, 0), new Vector3(0, 0, 3) };
		int[][] links = { new[] { 1, 2 }, new[] { 0 }, new[] { 0 } };
		InfoPointMap[] points = new InfoPointMap[route.Length];
		for (int p = 0; p < route.Length; p++)
		{
			points[p] = new InfoPointMap { pos = t.position + route[p], count = links[p].Length, isVisible = true, neighbors = new neighborsInfo[links[p].Length] };
			for (int n = 0; n < links[p].Length; n++) points[p].neighbors[n] = new neighborsInfo { index = links[p][n], distance = Vector3.Distance(route[p], route[links[p][n]]) };
		}
		MotionMap map = Get<MotionMap>(b, "mapMotion");
		map.listPoint = points;
		Get<mPlayAnim>(b, "animPrincess").transform.position = points[1].pos;
		PointBattleObject[] spots = Get<PointBattleObject[]>(b, "points");
		for (int s = 0; s < spots.Length; s++)
		{
			spots[s].transform.localPosition = new Vector3(1 + 2 * s, 0, -1.5f);
			Box(spots[s].gameObject, BattleLayer);
			Set(spots[s], "obj", spots[s].gameObject); // the spot shows and hides itself
			RallyPoint[] rails = Get<RallyPoint[]>(spots[s], "RailPoints");
			for (int r = 0; r < rails.Length; r++)
			{
				rails[r].transform.position = t.position + new Vector3(1 + 2 * r, 0, 0);
				BootScene.Fill(rails[r], rails[r].gameObject, 1); // below the depth the level's own fill reaches
				Box(rails[r].gameObject, BattleLayer);
			}
		}
		EnemiesCave cave = Get<EnemiesCave[]>(b, "myCaveEnemy")[0];
		cave.transform.localPosition = route[2];
		cave.startIndex = 2;
		cave.currentLocation = location;
		cave.updatePath(map, b.startIndex); // the cave's path, baked as the editor does
		Get<Renderer>(cave, "myRend").gameObject.AddComponent<MeshFilter>();
		// The cave's wave icon before it: BattleGUIIcon finds its cave two parents up, past the icon's holder.
		Transform holder = new GameObject("IconHolder").transform;
		holder.parent = cave.transform;
		holder.localPosition = Vector3.zero;
		WaveIcon(Get<pSprite>(cave, "iconStartWave"), holder, new Vector3(-1, 0, -1));
		// Out of the dragon's reach, by the princess and side by side across the camera's view: a rock that hides a landing point
		// for the dragon, and a well.
		RockDragonPoint rock = Piece<RockDragonPoint>(t, new Vector3(6, 0, -1));
		Set(rock, "myCol", Box(rock.gameObject, BattleLayer));
		GameObject landing = Get<PointTargetStayDragon>(rock, "pointDragon").gameObject;
		Box(landing, BattleLayer);
		landing.AddComponent<Renderer>();
		WellEnergy well = Piece<WellEnergy>(t, new Vector3(4, 0, 1));
		Set(b, "attackedFind", new ActiveBattleObject[] { cave, rock, well });
		WaveIcon(Get<pSprite>(b, "iconStartWave"), t, new Vector3(-1, 0, -1));
		ResourceBattle resource = Get<ResourceBattle[]>(b, "resourceobject")[0];
		resource.transform.localPosition = new Vector3(0, 0, 1);
		BootScene.Fill(Get<HealthBar>(resource, "healthBar"), resource.gameObject, 1);
		GameObject ground = new GameObject("Ground");
		ground.transform.parent = t;
		ground.transform.localPosition = new Vector3(2, -0.5f, 0.5f); // its top at the level's height
		Box(ground, GroundLayer).size = new Vector3(20, 1, 20);
		// Inactive all the way down, as a level prefab is, until the teleport activates it.
		level.SetActiveRecursively(false);
	}
}
