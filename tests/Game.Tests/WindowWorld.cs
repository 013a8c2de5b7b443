using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static TestWorld;

// The main GUI of WindowWorld with the level brackets 100, 300, 600, the level-up window in slot 16 and the ticker started.
static class Hud
{
	public const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	public static T Blank<T>(T c, int n) where T : Component
	{
		return WindowWorld.Fill(c, c.transform, n);
	}

	public static sWin Open()
	{
		sWin gui = WindowWorld.Begin();
		TestWorld.Set(gui, "levelNewRank", new float[] { 0, 100, 300, 600 });
		((BrameroSpeak)WindowWorld.Get(gui, "messageControl")).StartInit();
		WindowWorld.Add<mLevelInfo>(WindowWorld.Window(16), 3, ("localizeTxt", 8)).StartInit();
		return gui;
	}
}

// The main GUI as the prefab would hold it: sWin with blank widgets and 28 window slots; window scripts get blank widgets.
static class WindowWorld
{
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	public static object Get(object o, string field)
	{
		return Field(o, field).GetValue(o is Type ? null : o);
	}

	// Fills empty widget references of o with blank objects under parent (a game script found is filled in turn); arrays get the named length or n.
	public static T Fill<T>(T o, Transform parent, int n, params (string name, int length)[] lengths)
	{
		return Fill(o, parent, n, 1, lengths);
	}

	static T Fill<T>(T o, Transform parent, int n, int depth, (string name, int length)[] lengths)
	{
		for (Type t = o.GetType(); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(All & ~BindingFlags.Static | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
				Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				bool part = typeof(Component).IsAssignableFrom(e) || e == typeof(GameObject);
				if (!part && !(e.IsDefined(typeof(SerializableAttribute)) && e.IsClass && e != typeof(string)) || e.IsAbstract) continue;
				Array a = f.FieldType.IsArray ? (Array)f.GetValue(o) : null;
				int named = lengths.Where(l => l.name == f.Name).Select(l => l.length).DefaultIfEmpty(-1).First();
				if (!f.FieldType.IsArray && f.GetValue(o) == null || f.FieldType.IsArray && (a == null || named > -1))
					a = Array.CreateInstance(e, f.FieldType.IsArray ? named > -1 ? named : n : 1);
				else if (!f.FieldType.IsArray) continue;
				for (int i = 0; i < a.Length; i++)
				{
					if (a.GetValue(i) != null) continue;
					if (!part)
					{
						a.SetValue(Fill(Activator.CreateInstance(e, true), parent, n, depth, lengths), i);
						continue;
					}
					GameObject g = new GameObject(f.Name + i);
					g.active = false;
					g.transform.parent = parent;
					object v = e == typeof(GameObject) ? g : e == typeof(Transform) ? g.transform : g.AddComponent(e == typeof(Collider) ? typeof(BoxCollider) : e);
					if (depth > 0 && v is MonoBehaviour && !(v is UIWidget) && !(v is UISlider)) Fill(v, g.transform, n, depth - 1, lengths);
					a.SetValue(v, i);
				}
				f.SetValue(o, f.FieldType.IsArray ? a : a.GetValue(0));
			}
		return o;
	}

	public static T Add<T>(GameObject g, int n, params (string, int)[] lengths) where T : Component
	{
		return Fill(g.AddComponent<T>(), g.transform, n, lengths);
	}

	// Empty scene and player, a localisation whose label i is labels[i], and the main GUI.
	public static sWin Begin(params string[] labels)
	{
		string data = TestWorld.Begin();
		Directory.CreateDirectory(Path.Combine(data, "Loc"));
		File.WriteAllText(Path.Combine(data, "Loc", "t.xml"), "<LangText><content>" + string.Concat(labels.Select((l, i) => "<Str id=\"" + i + "\" value=\"" + l + "\" />")) + "</content></LangText>");
		LangXML.LoadLocalizeXML();
		Manager.isStartingGame = false;
		Player.Clear();
		new GameObject("DataControl").AddComponent<listQuests>().StartInit();
		GameObject gui = new GameObject("MainGUI");
		gui.active = false;
		sWin.use = gui.AddComponent<sWin>();
		Type slot = typeof(sWin).GetNestedType("StructSystems", BindingFlags.NonPublic);
		Array windows = Array.CreateInstance(slot, 28);
		for (int i = 0; i < 28; i++)
		{
			windows.SetValue(Activator.CreateInstance(slot, true), i);
			GameObject w = new GameObject("Window" + i);
			w.active = false;
			Set(windows.GetValue(i), "myParent", w);
		}
		Set(sWin.use, "myWindowGameProcessing", windows);
		Set(sWin.use, "levelNewRank", new float[0]);
		Fill(sWin.use, gui.transform, 20, ("buttons", 0));
		Set(typeof(sWin), "CountPanel", 28);
		Set(sWin.use, "delayedIndexWindowOpen", new System.Collections.Generic.Queue<int>());
		BrameroSpeak speak = (BrameroSpeak)Get(sWin.use, "messageControl");
		Set(speak, "trans", speak.transform);
		Set(typeof(BrameroSpeak), "use", speak);
		sWin.ShowWindow = false;
		return sWin.use;
	}

	// Leaves the player unloaded, no window shown and input unblocked, as the other tests expect.
	public static void End()
	{
		Set(typeof(Player), "resourcesPlayer", new InfoPlayer());
		sWin.ShowWindow = DragCamera.ShowWindow = false;
		InputControl.BlockedTime = 0;
	}

	public static GameObject Window(int index)
	{
		return (GameObject)Get(((Array)Get(sWin.use, "myWindowGameProcessing")).GetValue(index), "myParent");
	}

	// The collections window (slot 21) as sWin starts it; every artefact title is label 1.
	public static mCollections Collections()
	{
		mCollections c = Add<mCollections>(Window(21), 4, ("cells", 14), ("localizeLabels", 1));
		foreach (mCellCollection cell in c.cells) Set(cell, "indexXML", new[] { 0, 0, 1, 1, 1, 1 });
		c.maxCountShowCells = 4;
		c.StartInit();
		return c;
	}

	// The skills window (slot 12) with its 32 perk cells in five lines; no stars spent.
	public static mSkills Skills()
	{
		mSkills skills = Window(12).AddComponent<mSkills>();
		skills.cells = new mCellSkill[32];
		for (int i = 0; i < 32; i++)
		{
			skills.cells[i] = Add<mCellSkill>(new GameObject("Sk_" + i), 1);
			skills.cells[i].Index = i;
			skills.cells[i].isLatest = i == 5 || i == 11 || i == 17 || i == 24 || i == 31;
		}
		Fill(skills, skills.transform, 11, ("buttons", 8), ("txtLocalize", 8));
		for (int i = 0; i < 11; i++)
			((mSkills.infoDragonUpgrade[])Get(skills, "upgradeInfoHunter"))[i] = new mSkills.infoDragonUpgrade(i * 50, i * 5, i);
		skills.StartInit();
		mSkills.ApplySave = new int[39];
		return skills;
	}

	// The awards window (slot 22): every award needs 2 and cell i shows icon "Aw" + (i + 1).
	public static mAwards Awards()
	{
		mAwards awards = Window(22).AddComponent<mAwards>();
		awards.cells = new mCellAward[32];
		for (int i = 0; i < 32; i++)
		{
			awards.cells[i] = Add<mCellAward>(new GameObject("Cell_" + i), 2);
			awards.cells[i].transform.localPosition = new Vector3(0, -84 * i, 0);
			awards.cells[i].iconName = "Aw" + (i + 1);
			Set(awards.cells[i], "requiredAmount", 2);
		}
		Fill(awards, awards.transform, 1);
		awards.StartInit();
		mAwards.ApplySave = new int[35];
		return awards;
	}
}
