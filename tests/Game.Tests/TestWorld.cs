using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

static class TestWorld
{
	// Profiles outside the editor go to the user's application data: keep the tests' in a temp folder.
	static TestWorld()
	{
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "game-test-config-" + Path.GetRandomFileName()));
	}

	// The game's static state as it was before any test ran: each test starts from it, as a fresh start of the game would.
	static List<(FieldInfo field, object value)> pristine;
	static List<object> emptyCollections;

	static void Restore()
	{
		if (pristine == null)
		{
			pristine = new List<(FieldInfo, object)>(); emptyCollections = new List<object>();
			foreach (Type t in typeof(Manager).Assembly.GetTypes())
			{
				if (t.IsGenericTypeDefinition || t == typeof(msWindow)) continue; // one copy of the game holds its lock for its life
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral) continue;
					object v = f.GetValue(null);
					if (!f.IsInitOnly) pristine.Add((f, v));
					else if (v is ICollection c && c.Count == 0 && !(v is Array)) emptyCollections.Add(v);
				}
			}
		}
		foreach ((FieldInfo f, object v) in pristine) f.SetValue(null, v);
		foreach (object c in emptyCollections) c.GetType().GetMethod("Clear")?.Invoke(c, null);
	}

	// A field of o, or a static one when o is a Type.
	public static FieldInfo Field(object o, string field)
	{
		for (Type t = o as Type ?? o.GetType(); ; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
	}

	public static void Set(object o, string field, object value) { Field(o, field).SetValue(o is Type ? null : o, value); }

	public static T Get<T>(object o, string field) { return (T)Field(o, field).GetValue(o is Type ? null : o); }

	// Empty scene and fresh game statics; Application.dataPath is a fresh empty temp folder, Resources.Load reads the repo's Assets/Resources.
	public static string Begin()
	{
		EngineDriver.Reset();
		Restore();
		string resources = Path.Combine(EngineDriver.DataPath, "Resources");
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		EngineDriver.DataPath = dir;
		EngineDriver.ResourcesPath = resources;
		return dir;
	}
}
