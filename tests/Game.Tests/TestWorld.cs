using System.IO;
using UnityEngine;

static class TestWorld
{
	// Profiles outside the editor go to the user's application data: keep the tests' in a temp folder.
	static TestWorld()
	{
		System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "game-test-config-" + Path.GetRandomFileName()));
	}

	// Empty scene; Application.dataPath is a fresh empty temp folder, Resources.Load reads the repo's Assets/Resources.
	public static string Begin()
	{
		EngineDriver.Reset();
		string resources = Path.Combine(EngineDriver.DataPath, "Resources");
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		EngineDriver.DataPath = dir;
		EngineDriver.ResourcesPath = resources;
		return dir;
	}
}
