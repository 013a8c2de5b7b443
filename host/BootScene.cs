using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The engine's part of the start: the boot scene (Manager, its logo, ShadowFon and loading-progress object) and the
/// four prefabs that the boot loads by path. Their content (widgets, art) is missing, so every object their scripts
/// reference is a blank placeholder: a child object with the referenced component, or a blank asset; arrays get the
/// lengths that the scripts index.
/// </summary>
public static class BootScene
{
	const int MaxDepth = 4;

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
		{ "SoundManager.listAudioSources", Enum.GetValues(typeof(SoundManager.typeAudioSource)).Length },
		{ "ActionDialogPanel.costs", 1 },
		{ "ActionDialogPanel.labels", 3 },
		{ "ActionDialogPanel.posShowRequest1", 1 },
		{ "ActionDialogPanel.request", 1 },
		{ "ActionPanelHouse.Costs", 1 },
		{ "ActionPanelHouse.myTimeCloak", 3 },
		{ "AirDragon.blendAnim", 3 },
		{ "AirDragon.flyAnim", 2 },
		{ "AirDragon.sittingAnim", 3 },
		{ "Battle.finishEffect", 1 },
		{ "Battle.listwave", 1 },
		{ "BrameroGui.arBtnShop", 1 },
		{ "BrameroGui.arFinishWindow", 5 },
		{ "BrameroScores.arSprites", 1 },
		{ "BrameroSpeak.arLabels", 1 },
		{ "BrameroSpeak.arPodklLabel", 1 },
		{ "CommandCar.CarCommand", 3 },
		{ "DragCamera.materialsBackground", 2 },
		{ "EffectEnergy.effectparticle", 2 },
		{ "FlyTileIsland.childTile", 1 },
		{ "HealthBar.rendHealthBar", 2 },
		{ "InfoFiringTurret._clipHits", 1 },
		{ "InfoFiringTurret._clipShots", 1 },
		{ "InfoFiringTurret.namePlayAnim", 1 },
		{ "ScrMainMenu_GUI.arLabLocaliz", 23 },
		{ "ScrMainMenu_GUI.togglesOptions", 2 },
		{ "SetXMLData.arLabels", 39 },
		{ "SoundManager.listAudioClip", 1 },
		{ "battleDragon.data", 3 },
		{ "battleDragon.effectUseConsumable", 2 },
		{ "battleDragon.eyeGlow", 2 },
		{ "battleDragon.healths", 1 },
		{ "infoBattle.dragonBars", 2 },
		{ "infoBattle.effectsGUI", 2 },
		{ "infoBattle.numbers", 10 },
		{ "infoBattle.panels", 3 },
		{ "infoBattle.prefabs", 59 },
		{ "mAlmanach.iconDescription", 8 },
		{ "mAlmanach.pages", 3 },
		{ "mAlmanach.textDescription", 8 },
		{ "mAwards.cells", 2 },
		{ "mCellAward.decorElements", 2 },
		{ "mCellShop.reqInfo", 1 },
		{ "mCellShop.requiredIcon", 1 },
		{ "mCellShop.requiredText", 1 },
		{ "mCellTeleport.decorElements", 4 },
		{ "mCellTeleport.localizeTxt", 2 },
		{ "mCollections.cells", 14 },
		{ "mFinishBattle.awardsIconInfo", 4 },
		{ "mFinishBattle.awardsInfo", 4 },
		{ "mFinishBattle.localizeTxt", 11 },
		{ "mHelp.text", 4 },
		{ "mOptions.localizeTxtinGame", 8 },
		{ "mOptions.sliders", 2 },
		{ "mOptions.toggles", 2 },
		{ "mQuest.Labels", 2 },
		{ "mShop.cells", 6 },
		{ "mSkills.buttons", 8 },
		{ "mSkills.cells", 26 },
		{ "mStory.listStories", 1 },
		{ "mTeleport.cells", 2 },
		{ "sWin.effects", 6 },
		{ "sWin.mSkillsUpgrade", 4 },
		{ "sWin.myWindowGameProcessing", 28 },
		{ "sWin.skillPassiveDragonIcons", 3 },
	};

	// Fields that hold prefabs (assets the scripts instantiate), not objects of the scene.
	static readonly HashSet<string> assets = new HashSet<string>
	{
		"infoBattle.prefabs", "infoBattle.enemies", "infoBattle.dragons", "infoBattle.turrets", "infoBattle.details", "infoBattle.fireFly",
	};

	// Scene objects that wait inactive until the game activates them.
	static readonly HashSet<Type> inactive = new HashSet<Type> { typeof(Battle) };

	/// <summary>Registers the prefabs, opens the boot scene and returns its Manager.</summary>
	public static Manager Open()
	{
		Prefab("Prefabs/GUI/MainMenu_GUI", typeof(ScrMainMenu_GUI));
		Prefab("Prefabs/Control/DataControl", typeof(mControl));
		Prefab("Prefabs/Control/SoundsManager", typeof(SoundManager));
		Prefab("Prefabs/GUI/MainGUI", typeof(sWin), typeof(InputControl));
		GameObject scene = Prefab("Scenes/Boot", typeof(Manager));
		Transform progress = scene.transform.Find("ProgressLoading");
		if (progress != null) Add(progress.gameObject, typeof(LoadProgress));
		return (Object.Instantiate(scene) as GameObject).GetComponent<Manager>();
	}

	static GameObject Prefab(string path, params Type[] scripts)
	{
		GameObject root = EngineDriver.NewPrefab(path, path.Substring(path.LastIndexOf('/') + 1));
		foreach (Type script in scripts) Add(root, script);
		foreach (Type script in scripts) Fill(root.GetComponent(script), root, 0);
		return root;
	}

	static Component Add(GameObject owner, Type type)
	{
		MethodInfo add = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type);
		return (Component)add.Invoke(owner, null);
	}

	static void Fill(object target, GameObject owner, int depth)
	{
		for (Type type = target.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false))) continue;
				if (field.Name == "eventReceiver") continue;
				Type fieldType = field.FieldType;
				object value = field.GetValue(target);
				if (fieldType.IsArray)
				{
					Type element = fieldType.GetElementType();
					if (!Placeable(element) && !Serializable(element)) continue;
					Array array = (Array)value;
					if (array == null)
					{
						lengths.TryGetValue(type.Name + "." + field.Name, out int length);
						array = Array.CreateInstance(element, length);
						field.SetValue(target, array);
					}
					for (int i = 0; i < array.Length; i++)
						if (array.GetValue(i) == null) array.SetValue(Dress(type.Name + "." + field.Name, i, Make(element, Owner(type, field, owner, i), field.Name + i, depth)), i);
						else if (Serializable(element)) Fill(array.GetValue(i), owner, depth + 1);
				}
				else if (Placeable(fieldType))
				{
					if (value as Object == null) field.SetValue(target, Make(fieldType, Owner(type, field, owner, 0), field.Name, depth));
				}
				else if (Serializable(fieldType) && depth < MaxDepth)
				{
					if (value == null && fieldType.GetConstructor(Type.EmptyTypes) != null) field.SetValue(target, value = Activator.CreateInstance(fieldType));
					if (value != null) Fill(value, owner, depth + 1);
				}
			}
	}

	// Placeholders whose scripts tell themselves apart by a type that the prefab would set.
	static object Dress(string name, int index, object placeholder)
	{
		if (name == "infoBattle.dragons")
		{
			battleDragon dragon = Add((GameObject)placeholder, typeof(battleDragon)) as battleDragon;
			dragon.myType = (typeDragon)index;
			Fill(dragon, dragon.gameObject, 1);
		}
		else if (name == "infoBattle.enemies") ((UnitEnemy)placeholder).typeMonstres = (Monsters)index;
		return placeholder;
	}

	// A prefab field's placeholder lives in an asset of its own; other placeholders are children of the holder.
	static GameObject Owner(Type type, FieldInfo field, GameObject owner, int index)
	{
		string name = type.Name + "." + field.Name;
		return assets.Contains(name) ? EngineDriver.NewPrefab("Placeholders/" + name + "/" + index, field.Name) : owner;
	}

	static bool Placeable(Type type) { return typeof(Object).IsAssignableFrom(type); }

	static bool Serializable(Type type)
	{
		return type.IsClass && !Placeable(type) && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(Object).Assembly && type != typeof(string);
	}

	static object Make(Type type, GameObject owner, string name, int depth)
	{
		if (Serializable(type))
		{
			if (type.GetConstructor(Type.EmptyTypes) == null) return null;
			object value = Activator.CreateInstance(type);
			if (depth < MaxDepth) Fill(value, owner, depth + 1);
			return value;
		}
		if (typeof(Component).IsAssignableFrom(type))
		{
			for (Transform t = owner.transform; t != null; t = t.parent)
			{
				Component found = t.GetComponent(type);
				if (found != null) return found;
			}
			if (type.IsAbstract || depth >= MaxDepth) return null;
			GameObject child = Child(owner, name);
			if (inactive.Contains(type)) child.active = false;
			Component component = type == typeof(Transform) ? child.transform : Add(child, type);
			if (type.Assembly != typeof(Object).Assembly) Fill(component, child, depth + 1);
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
