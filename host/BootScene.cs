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
	};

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
				if (field.IsInitOnly || field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false))) continue;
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
						if (array.GetValue(i) == null) array.SetValue(Make(element, owner, field.Name + i, depth), i);
						else if (Serializable(element)) Fill(array.GetValue(i), owner, depth + 1);
				}
				else if (Placeable(fieldType))
				{
					if (value as Object == null) field.SetValue(target, Make(fieldType, owner, field.Name, depth));
				}
				else if (Serializable(fieldType) && depth < MaxDepth)
				{
					if (value == null && fieldType.GetConstructor(Type.EmptyTypes) != null) field.SetValue(target, value = Activator.CreateInstance(fieldType));
					if (value != null) Fill(value, owner, depth + 1);
				}
			}
	}

	static bool Placeable(Type type) { return typeof(Object).IsAssignableFrom(type); }

	static bool Serializable(Type type)
	{
		return type.IsClass && !Placeable(type) && type.IsSerializable && type.Assembly != typeof(Object).Assembly && type != typeof(string);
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
