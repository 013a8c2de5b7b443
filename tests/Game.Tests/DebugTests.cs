using System.IO;
using System.Reflection;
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

	// sWin's debug mode: always on without LoadDebugKey, else only with debug.dat starting with the key.
	[Fact]
	public void DebugModeNeedsTheKeyFileWhenAsked()
	{
		string data = TestWorld.Begin();
		GameObject gui = new GameObject("MainGUI");
		gui.active = false;
		sWin win = gui.AddComponent<sWin>();
		PropertyInfo key = typeof(sWin).GetProperty("DebugKey", TestWorld.All);
		Assert.True((bool)key.GetValue(win));
		TestWorld.Set(win, "LoadDebugKey", true);
		Assert.False((bool)key.GetValue(win));
		File.WriteAllBytes(data + "/debug.dat", System.BitConverter.GetBytes(31415926));
		Assert.True((bool)key.GetValue(win));
		File.WriteAllBytes(data + "/debug.dat", System.BitConverter.GetBytes(31415927));
		Assert.False((bool)key.GetValue(win));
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
