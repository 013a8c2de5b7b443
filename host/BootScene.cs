using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The engine's part of the start: the boot scene (Manager, its logo, ShadowFon, loading-progress object and the island
/// world's camera) and the prefabs that the scripts load by path (the boot's four here, the game's in InGamePrefabs.cs).
/// Their content (widgets, art) is missing, so every object their scripts reference is a blank placeholder: a child
/// object with the referenced component, or a blank asset; arrays get the lengths that the scripts index.
/// </summary>
public static partial class BootScene
{
	const int MaxDepth = 4;
	// Length of an array that the prefab fills and no line of the scripts sizes.
	const int DefaultLength = 32;
	// The layer of the game GUI's buttons; blank colliders sit on Unity's "Ignore Raycast" layer, out of the rays.
	public const int GuiLayer = 10, IgnoreRaycast = 2;
	// The world camera is orthographic and looks down along (1, -1, 1): the battle moves a dragged skill along it onto the ground under
	// the mouse (Battle.ActiveDraggedUpdate), and DragCamera keeps the camera in bounds turned 45 degrees in x/z.
	public static readonly Vector3 View = new Vector3(1, -1, 1);
	// A serializable record may keep its constructor private (AwardsInit); the engine makes it all the same.
	const BindingFlags AnyCtor = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	// The SoundsManager's blocks: the block's name, then its clips' names as the scripts play them. Blocks 2-10 are found by index,
	// the music blocks (one clip each) by name.
	static readonly string[] soundBlocks =
	{
		"MainMenu", "Game",
		"GUISounds ApplyWinBattle BuyShop ClickButton ClickCog ClickLabaratory ClickOkConnectIsland CloseWindow DragonGetIsland GetArtefact GetCollection SellStorage"
			+ " OpenWindow ClickShop ClickStorage ShowDialog ClickSkill ClickTeleport ClickSwords GetLevel ShowHelp ClickAchiev GetAchiev",
		"GUISoundsMine ActivateMultiColor AddValueKombo ChangeLayer ClickTile CounterMoney ExploseBomb GetWatch HitFireball HitLightning Match3 Match3More ReagentGet"
			+ " RollSnow ShotVortex StartBird StartBomb StartLightning StartMultiColor StartSnow StartVortex StartWatch TimeOutLevel",
		"GUISoundsBattle BreakCaveEnemy BreakStone BreakTeleport BreakWell CastFireball HitFireball HitGirl LastHitGirl SelectMagicSkill StartBattle StartWave",
		"SoundsWorldIsland EmergenceLastTeleport ToTravel",
		"Turrets Build Sell Snap Spawn",
		"SkillDefenceUnit Slam Vengeance WarCry",
		"SkillTurret Blade BrokeArmor HalfLife IceWave MissileHit MissileStart Net Poison SleepCast SleepMonster Stun",
		"DragonBattle BoulderAttack BoulderHit CastBoulder CastHunterMinion CastMagicArrow ChainLightning CreateSoulshots DisappearHunterMinion Entangle ExplodeFrostMine"
			+ " FierySoul HunterAttack Idle LightningAttack PointClick Ready ResourceStream ThunderSlam Vortex LevelUp LevelUp10",
		"EnemyBattle EggBorn FireFly MinionShield VineJarHealed",
		"Comics",
	};

	// Arrays that the scripts index and the prefabs would fill: "Type.field" -> length.
	static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
	{
		{ "mControl.cursors", Enum.GetValues(typeof(listCursor)).Length - 1 },
		{ "infoBattle.battles", 14 },
		{ "infoBattle.enemies", 14 },
		{ "infoBattle.dragons", 3 },
		{ "infoBattle.turrets", 3 },
		{ "infoBattle.details", 18 },
		{ "infoBattle.coolDowns", 9 },
		{ "infoBattle.skillFills", 3 },
		{ "infoBattle.radialCosts", 6 },
		{ "infoBattle.elements", 10 },
		{ "ScrMainMenu_GUI.arWindows", 8 },
		{ "mSkills.txtLocalize", 8 },
		{ "mLevelInfo.localizeTxt", 8 },
		{ "sWin.txtLocalizeDownPanelButtons", 19 },
		{ "mCollections.localizeLabels", 1 },
		{ "UnitEnemy._audio", 6 },
		{ "mTeleport.localizeTxtSDragon", 10 },
		{ "ScrMainMenu_GUI.storyKadr", 4 },
		{ "SoundManager.listInfoPlayedAudio", soundBlocks.Length },
		{ "SoundManager.listAudioSources", Enum.GetValues(typeof(SoundManager.typeAudioSource)).Length },
		{ "infoBattle.dragonBars", 2 },
		{ "infoBattle.effectsGUI", 2 },
		{ "infoBattle.numbers", 10 },
		{ "infoBattle.panels", 3 },
		{ "infoBattle.prefabs", 59 },
		{ "IslandsData.units", 0 }, { "IslandsData.islands", 0 }, { "IslandsData.stones", 1 }, { "IslandsData.revealers", 0 },
		{ "sWin.myWindowGameProcessing", 37 },
		{ "mTeleport.cells", 12 }, { "mCollections.cells", 14 }, { "mAlmanach.infoDescription", 68 }, { "mShop.cells", 6 },
		{ "myBonus.myNumInit", 6 }, { "myBonus.transNUm", 7 }, { "sWin.levelNewRank", 32 }, { "mCellCollection.indexXML", 6 },
		{ "InfoStory.message", 1 }, { "ActionDialogPanel.posShowRequest3", 3 }, { "ActionDialogPanel.posShowRequest2", 2 }, { "ActionDialogPanel.posShowRequest1", 1 },
		{ "Battle.myCaveEnemy", 1 }, { "Battle.points", 2 }, { "PointBattleObject.RailPoints", 2 }, { "Battle.finishEffect", 4 },
		{ "Battle.resourceobject", 1 }, { "Battle.startTurret", 0 }, { "Battle.resourceinfo", 0 }, { "Battle.pointsDragon", 0 },
		{ "Battle.crystalsEvil", 0 }, { "Battle.animTree", 0 }, { "Battle._editMonsters", 0 }, { "Battle.VisiblePath", 0 },
	};

	// Values that the prefabs hold in fields of plain types, by element index (arrays of plain types get their length above, with
	// these values or blank): level thresholds rise, awards count to ten, a collection cell's labels are DefaultLoc's 7-12
	// ("Title.Description" for the artefacts), an airship order costs 15, a storage cell's resource sells at 15; the game GUI reads
	// the debug tools' key file (debug.dat), so the debug tools come only with it; a thrown boulder eases along
	// its flight at the rate it eases to its size (RockToss's 25), landing within a second or two.
	static readonly Dictionary<string, Func<int, object>> values = new Dictionary<string, Func<int, object>>
	{
		{ "sWin.levelNewRank", i => 500f * i * (i - 1) }, { "mCellAward.requiredAmount", i => 10 }, { "mCellCollection.indexXML", i => 7 + i },
		{ "mCellVehicle.Cost", i => 15 }, { "CellInfo.Name", i => "Resource" }, { "CellInfo.costBuy", i => 15 }, { "sWin.LoadDebugKey", i => true },
		{ "RockToss.speedFly", i => 25f },
	};

	// Fields that hold prefabs (assets the scripts instantiate), not objects of the scene.
	static readonly HashSet<string> assets = new HashSet<string>
	{
		"infoBattle.prefabs", "infoBattle.enemies", "infoBattle.dragons", "infoBattle.turrets", "infoBattle.details", "infoBattle.fireFly",
	};

	// Serialized data that a prefab holds, shipped under Assets/Resources in the XML form of its class: "Type.field" -> path.
	static readonly Dictionary<string, string> shipped = new Dictionary<string, string> { { "mData.dataIslandWorld", "XML/BalanceData" } };

	// Fields that point at their own object (a pop-up moves and destroys itself).
	static readonly HashSet<string> selves = new HashSet<string> { "myBonus.myTrans", "myBonus.myLink" };

	// Scene objects that wait inactive until the game activates them.
	static readonly HashSet<Type> inactive = new HashSet<Type> { typeof(Battle) };

	/// <summary>Registers the prefabs, opens the boot scene and returns its Manager.</summary>
	public static Manager Open()
	{
		Prefab("Prefabs/GUI/MainMenu_GUI", typeof(ScrMainMenu_GUI));
		Prefab("Prefabs/Control/DataControl", typeof(mControl));
		Prefab("Prefabs/Control/SoundsManager", typeof(SoundManager));
		// The island world is no prefab of its own: its data object comes in with the game's GUI, empty.
		Prefab("Prefabs/GUI/MainGUI", typeof(sWin), typeof(InputControl), typeof(IslandsData));
		RegisterInGame();
		GameObject scene = Prefab("Scenes/Boot", typeof(Manager));
		// The island world's camera is the scene's own, with its DragCamera.
		GameObject camera = Child(scene, "Camera");
		Add(camera, typeof(Camera));
		camera.transform.rotation = Quaternion.LookRotation(View);
		camera.GetComponent<Camera>().orthographic = true;
		DragCamera drag = (DragCamera)Add(camera, typeof(DragCamera));
		Fill(drag, camera, 1);
		drag.blockedMask = 1 << GuiLayer;
		drag.InGame = true;
		Set(drag, "myTrans", null); // it takes its own
		Transform progress = scene.transform.Find("ProgressLoading");
		if (progress != null) Add(progress.gameObject, typeof(LoadProgress));
		return (Object.Instantiate(scene) as GameObject).GetComponent<Manager>();
	}

	static GameObject Prefab(string path, params Type[] scripts)
	{
		GameObject root = EngineDriver.NewPrefab(path, path.Substring(path.LastIndexOf('/') + 1));
		foreach (Type script in scripts) Add(root, script);
		foreach (Type script in scripts) Fill(root.GetComponent(script), root, 0);
		InputControl input = root.GetComponent<InputControl>();
		if (input != null)
		{
			// The GUI ray's mask and the world layers that the world click switches on.
			input.maskNGUI = 1 << GuiLayer;
			input.maskInput = 1 << 8 | 1 << 19 | 1 << 21 | 1 << 22 | 1 << 23 | 1 << 25 | 1 << 28 | 1 << 29;
			// The button prefixes the prefab sets (Cl_N closes window N).
			InputControl.PrefixWindowGame prefix = input.PrefixTouch;
			prefix.CloseWindow = "Cl"; prefix.InputDownPanel = "Dp"; prefix.InputShop = "Sh"; prefix.BuyStorage = "St"; prefix.ActiveGameElements = "Sa";
		}
		return root;
	}

	public static Component Add(GameObject owner, Type type)
	{
		MethodInfo add = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type);
		return (Component)add.Invoke(owner, null);
	}

	public static void Fill(object target, GameObject owner, int depth)
	{
		for (Type type = target.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false))) continue;
				if (field.Name == "eventReceiver") continue;
				Type fieldType = field.FieldType;
				object value = field.GetValue(target);
				string key = type.Name + "." + field.Name;
				values.TryGetValue(key, out Func<int, object> held);
				if (held != null && !fieldType.IsArray) field.SetValue(target, held(0));
				else if (fieldType.IsArray)
				{
					Type element = fieldType.GetElementType();
					if (!Placeable(element) && !Serializable(element))
					{
						if (!lengths.TryGetValue(key, out int count)) continue;
						Array plain = Array.CreateInstance(element, count);
						for (int i = 0; held != null && i < count; i++) plain.SetValue(held(i), i);
						field.SetValue(target, plain);
						continue;
					}
					Array array = (Array)value;
					if (!lengths.TryGetValue(key, out int length) && array == null) length = DefaultLength;
					if (array == null || array.Length < length)
					{
						Array sized = Array.CreateInstance(element, Math.Max(length, array == null ? 0 : array.Length));
						if (array != null) Array.Copy(array, sized, array.Length);
						field.SetValue(target, array = sized);
					}
					for (int i = 0; i < array.Length; i++)
						if (array.GetValue(i) == null) array.SetValue(Dress(key, i, Make(element, Owner(type, field, owner, i), field.Name + i, depth), owner, depth), i);
						else if (Serializable(element)) Fill(array.GetValue(i), owner, depth + 1);
				}
				else if (Placeable(fieldType))
				{
					if (selves.Contains(key)) field.SetValue(target, fieldType == typeof(Transform) ? owner.transform : (object)owner);
					else if (value as Object == null) field.SetValue(target, Dress(key, 0, Make(fieldType, Owner(type, field, owner, 0), field.Name, depth), owner, depth));
				}
				else if (shipped.TryGetValue(key, out string path))
					field.SetValue(target, Shipped(fieldType, path));
				else if (Serializable(fieldType) && depth < MaxDepth)
				{
					if (value == null && fieldType.GetConstructor(AnyCtor, null, Type.EmptyTypes, null) != null) field.SetValue(target, value = Activator.CreateInstance(fieldType, true));
					if (value != null) Fill(value, owner, depth + 1);
				}
			}
	}

	// The window scripts in sWin's panel slots.
	static readonly Dictionary<int, Type> windows = new Dictionary<int, Type>
	{
		{ 0, typeof(mShop) }, { 1, typeof(mStorage) }, { 2, typeof(ActionDialogPanel) }, { 3, typeof(mFinishBattle) }, { 6, typeof(mVehicle) }, { 8, typeof(mSale) }, { 9, typeof(mInfoBuild) }, { 12, typeof(mSkills) },
		{ 13, typeof(mTeleport) }, { 15, typeof(mOptions) }, { 16, typeof(mLevelInfo) }, { 20, typeof(mHelp) }, { 21, typeof(mCollections) },
		{ 22, typeof(mAwards) }, { 23, typeof(mStory) }, { 24, typeof(mAlmanach) }, { 27, typeof(mQuest) },
	};

	// Placeholders as the prefab holds them: window scripts in their slots, the types and ids the scripts tell apart, parts around.
	static object Dress(string name, int index, object placeholder, GameObject owner, int depth)
	{
		if (name == "sWin.myWindowGameProcessing")
		{
			// A window's script is on the window, which starts closed.
			GameObject window = Get<GameObject>(placeholder, "myParent");
			// The battle's losing window (slot 4) is the result window's (slot 3) losingWin, a window beside it.
			if (index == 4)
			{
				Set(placeholder, "myParent", window = Get<GameObject>(owner.GetComponentsInChildren<mFinishBattle>(true)[0], "losingWin"));
				window.transform.parent = owner.transform;
			}
			else window.name = "Window" + index;
			object made = windows.TryGetValue(index, out Type script) ? Make(script, window, script.Name, depth) : null;
			Set(placeholder, "myScript", made);
			// sWin reaches the almanach (slot 24) through a field of its own.
			if (made is mAlmanach) Set(owner.GetComponent<sWin>(), "almanach", made);
			window.SetActiveRecursively(false);
		}
		else if (name == "mAlmanach.infoDescription")
		{
			// Spells 0-17 (a dragon's first at 0, 6, 12), monsters from 20, towers from 50: the ids the scans compare.
			string id = index < 18 && index % 6 == 0 ? ((typeDragon)(index / 6)).ToString() : index > 19 && index < 34 ? ((Monsters)(index - 20)).ToString()
				: index > 49 ? ((Turret.listSubTypeTurret)(index - 50)).ToString() : "";
			// A monster's texts are '#'-lists: DefaultLoc's 13 and 14.
			foreach ((string field, object v) in new (string, object)[] { ("id", id), ("spriteName", id), ("indexXML", index > 19 && index < 42 ? new[] { 13, 14 } : new[] { 0, 0 }) })
				Set(placeholder, field, v);
		}
		else if (name == "mTeleport.iconDragons") Add(((Component)placeholder).gameObject, typeof(BoxCollider)).gameObject.layer = IgnoreRaycast;
		else if (name == "mTeleport.backgroundMaxLevel")
		{
			// The Hard button: the sprite's parent, a button that scales.
			GameObject hard = Child(owner, "Hard");
			((Component)placeholder).transform.parent = hard.transform;
			Add(hard, typeof(UIButton));
			Add(hard, typeof(UIButtonScale));
		}
		else if (name == "InfoHelp.arrow")
		{
			// A help's arrow points at the HUD, outside the help window; it starts hidden.
			Transform root = owner.transform;
			while (root.parent != null) root = root.parent;
			((GameObject)placeholder).transform.parent = root;
			((GameObject)placeholder).active = false;
		}
		else if (name == "mOptions.sliders") ((UISlider)placeholder).functionName = index == 0 ? "OnSliderSoundChange" : "OnSliderMusicChange";
		else if (name.StartsWith("ScrMainMenu_GUI.slider")) ((UISlider)placeholder).functionName = name.EndsWith("Sound") ? "OnSliderSoundChange" : "OnSliderMusicChange";
		else if (name == "SoundManager.listInfoPlayedAudio")
		{
			// A blank clip under each name of the block (a music block's one clip under the block's name).
			string[] names = soundBlocks[index].Split(' '), clipNames = names.Length > 1 ? names[1..] : names;
			Set(placeholder, "name", names[0]);
			FieldInfo list = Field(placeholder, "listAudioClip");
			Array clips = Array.CreateInstance(list.FieldType.GetElementType(), clipNames.Length);
			for (int i = 0; i < clips.Length; i++)
			{
				clips.SetValue(Activator.CreateInstance(clips.GetType().GetElementType()), i);
				Set(clips.GetValue(i), "name", clipNames[i]);
				Set(clips.GetValue(i), "clip", new AudioClip { name = clipNames[i] });
			}
			list.SetValue(placeholder, clips);
		}
		// The main menu's windows and the tooltip window start closed: the scripts open them.
		else if (name == "ScrMainMenu_GUI.arWindows" || name == "structHelpWin.parent") ((GameObject)placeholder).SetActiveRecursively(false);
		else if (name == "ScrMainMenu_GUI.uiEnterName") owner.GetComponent<ScrMainMenu_GUI>().myInputName.label = (UILabel)placeholder; // the name box's label
		else if (name == "mStorage.cells") ((mCellStorage)placeholder).resourceType = (GameResources)index; // storage cell i holds resource i
		else if (name == "cEffects.prefabsEffect" && index == 4) Add((GameObject)placeholder, typeof(ArrowHelp));
		else if (name == "infoBattle.dragons")
		{
			battleDragon dragon = Add((GameObject)placeholder, typeof(battleDragon)) as battleDragon;
			dragon.myType = (typeDragon)index;
			Fill(dragon, dragon.gameObject, 1);
		}
		else if (name == "infoBattle.enemies") ((UnitEnemy)placeholder).typeMonstres = (Monsters)index;
		return BattleLevels.Dress(name, index, placeholder);
	}

	// A prefab field's placeholder lives in an asset of its own; other placeholders are children of the holder.
	static GameObject Owner(Type type, FieldInfo field, GameObject owner, int index)
	{
		string name = type.Name + "." + field.Name;
		return assets.Contains(name) ? EngineDriver.NewPrefab("Placeholders/" + name + "/" + index, field.Name) : owner;
	}

	// Data shipped under Assets/Resources in the XML form of its class.
	internal static object Shipped(Type type, string path) { return new XmlSerializer(type).Deserialize(new MemoryStream((Resources.Load(path) as TextAsset).bytes)); }

	// A field of the object's own class, public or not.
	static FieldInfo Field(object o, string field) { return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic); }

	internal static T Get<T>(object o, string field) { return (T)Field(o, field).GetValue(o); }

	internal static void Set(object o, string field, object value) { Field(o, field).SetValue(o, value); }

	static bool Placeable(Type type) { return typeof(Object).IsAssignableFrom(type); }

	static bool Serializable(Type type)
	{
		return type.IsClass && !Placeable(type) && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(Object).Assembly && type != typeof(string);
	}

	static object Make(Type type, GameObject owner, string name, int depth)
	{
		if (Serializable(type))
		{
			if (type.GetConstructor(AnyCtor, null, Type.EmptyTypes, null) == null) return null;
			object value = Activator.CreateInstance(type, true);
			if (depth < MaxDepth) Fill(value, owner, depth + 1);
			return value;
		}
		if (typeof(Component).IsAssignableFrom(type))
		{
			for (Transform t = owner.transform; t != null && type != typeof(Transform); t = t.parent)
			{
				Component found = t.GetComponent(type);
				if (found != null) return found;
			}
			if (type.IsAbstract || type == typeof(MonoBehaviour) || depth >= MaxDepth) return null;
			GameObject child = Child(owner, name);
			if (inactive.Contains(type)) child.active = false;
			Component component = type == typeof(Transform) ? child.transform : Add(child, type);
			if (type.Assembly != typeof(Object).Assembly) Fill(component, child, depth + 1);
			if (inactive.Contains(type)) child.SetActiveRecursively(false);
			if (component is Collider) child.layer = IgnoreRaycast;
			if (component is effectScaleColor) child.AddComponent<Renderer>(); // it colours its own renderer
			// A widget's event receiver is the object whose script holds the widget.
			FieldInfo receiver = type.GetField("eventReceiver");
			if (receiver != null && receiver.FieldType == typeof(GameObject)) receiver.SetValue(component, owner);
			return component;
		}
		if (type == typeof(GameObject) || type == typeof(Object)) return Child(owner, name);
		if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
		return Activator.CreateInstance(type);
	}

	static GameObject Child(GameObject owner, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = owner.transform;
		return child;
	}
}
