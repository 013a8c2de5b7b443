using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DebugTests
{
	// sWin's debug mode: always on without LoadDebugKey, else only with debug.dat starting with the key.
	[Fact]
	public void DebugModeNeedsTheKeyFileWhenAsked()
	{
		string data = TestWorld.Begin();
		GameObject gui = new GameObject("MainGUI");
		gui.active = false;
		sWin win = gui.AddComponent<sWin>();
		PropertyInfo key = typeof(sWin).GetProperty("DebugKey", Hud.All);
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
		Assert.Equal("50.00 FPS", WindowWorld.Get(fps, "format"));
		Assert.Equal(Color.green, WindowWorld.Get(fps, "myColor"));
		EngineDriver.DeltaTime = 0.05f;
		Assert.True(EngineDriver.RunUntil(() => (string)WindowWorld.Get(fps, "format") == "20.00 FPS", 30));
		Assert.Equal(Color.yellow, WindowWorld.Get(fps, "myColor"));
		EngineDriver.DeltaTime = 0.2f;
		Assert.True(EngineDriver.RunUntil(() => (string)WindowWorld.Get(fps, "format") == "5.00 FPS", 30));
		Assert.Equal(Color.red, WindowWorld.Get(fps, "myColor"));
		Assert.Equal(new[] { " FPS", " EffectsEnable" }, WindowWorld.Get(effects, "sh"));
	}
}
