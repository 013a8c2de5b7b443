using System.IO;
using UnityEngine;
using Xunit;

public class DebugTests : System.IDisposable
{
	readonly System.Action restore = MenuTests.Keep();
	public void Dispose() { restore(); }

	static void ClickGui(float x, float y)
	{
		EngineDriver.SetMousePosition(new Vector3(x, Screen.height - y, 0));
		EngineDriver.PressMouse(0);
		EngineDriver.Frame();
		EngineDriver.ReleaseMouse(0);
		EngineDriver.Frame();
	}

	// In the game the debug window's button sets the quality level typed in its field, and its toggles switch its scripts.
	[Fact]
	public void DebugWindowSetsTheTypedQualityLevelAndTogglesItsScripts()
	{
		TestWorld.Play(debug: true);
		EffectsEnable effects = TestWorld.Get<GameObject>(sWin.use, "panelDebugGUI").AddComponent<EffectsEnable>();
		EngineDriver.Frame();
		EngineDriver.TypeText("5\b3");
		EngineDriver.Frame();
		Assert.NotEqual(3, QualitySettings.GetQualityLevel());
		ClickGui(50, 77);
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		ClickGui(50, 112);
		Assert.False(effects.enabled);
	}

	static int DebugTools() { return (TestWorld.Get<GameObject>(sWin.use, "panelDebugGUI") != null ? 1 : 0) + (sWin.use.GetComponent<FPS>() != null ? 1 : 0); }

	// The debug panel and the FPS counter come in the game only when its data folder's debug.dat starts with the key: not with
	// another number, nor without the file (the game started again on the same machine each time).
	[Fact]
	public void DebugToolsNeedTheKeyFile()
	{
		TestWorld.Play(debug: true);
		Assert.Equal(2, DebugTools());
		string data = Application.dataPath;
		File.WriteAllBytes(data + "/debug.dat", System.BitConverter.GetBytes(31415927));
		TestWorld.Boot(data);
		TestWorld.PlayFromMenu();
		Assert.Equal(0, DebugTools());
		File.Delete(data + "/debug.dat");
		TestWorld.Boot(data);
		TestWorld.PlayFromMenu();
		Assert.Equal(0, DebugTools());
	}

	[Fact]
	public void FpsAveragesEachHalfSecondAndEffectsListsTheScripts()
	{
		TestWorld.Begin();
		GameObject cam = new GameObject("Main Camera");
		FPS fps = cam.AddComponent<FPS>();
		EffectsEnable effects = cam.AddComponent<EffectsEnable>();
		EngineDriver.Frames(26);
		Assert.Equal("50.00 FPS", TestWorld.Get<string>(fps, "format"));
		Assert.Equal(Color.green, TestWorld.Get<Color>(fps, "myColor"));
		EngineDriver.DeltaTime = 0.05f;
		Assert.True(EngineDriver.RunUntil(() => TestWorld.Get<string>(fps, "format") == "20.00 FPS", 30));
		Assert.Equal(Color.yellow, TestWorld.Get<Color>(fps, "myColor"));
		EngineDriver.DeltaTime = 0.2f;
		Assert.True(EngineDriver.RunUntil(() => TestWorld.Get<string>(fps, "format") == "5.00 FPS", 30));
		Assert.Equal(Color.red, TestWorld.Get<Color>(fps, "myColor"));
		Assert.Equal(new[] { " FPS", " EffectsEnable" }, TestWorld.Get<string[]>(effects, "sh"));
	}
}
