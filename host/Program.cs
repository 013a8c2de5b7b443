using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// Starts the game as Unity would: opens the boot scene and runs frames until the game quits.
/// Standard input: a KeyCode name presses that key for a frame, "click X Y" clicks at a screen point,
/// "minimize" and "restore" minimise and restore the window, "quit" quits. "--frames N" stops after N frames;
/// "--fast" runs frames without waiting.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int maxFrames = -1; bool fast = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--frames" && i + 1 < args.Length) maxFrames = int.Parse(args[++i]);
			else if (args[i] == "--fast") fast = true;
		}
		BootScene.Open();
		var commands = new ConcurrentQueue<string>();
		var reader = new Thread(() => { string line; while ((line = Console.ReadLine()) != null) commands.Enqueue(line.Trim()); });
		reader.IsBackground = true; reader.Start();
		KeyCode? held = null; int heldMouse = -1;
		for (int frame = 0; !EngineDriver.QuitRequested && frame != maxFrames; frame++)
		{
			if (held.HasValue) { EngineDriver.ReleaseKey(held.Value); held = null; }
			if (heldMouse > -1) { EngineDriver.ReleaseMouse(heldMouse); heldMouse = -1; }
			else if (commands.TryDequeue(out string command)) Apply(command, ref held, ref heldMouse);
			EngineDriver.Frame();
			if (!fast) Thread.Sleep((int)(EngineDriver.DeltaTime * 1000));
		}
		if (!EngineDriver.QuitRequested) Application.Quit();
		return 0;
	}

	/// <summary>
	/// Minimising pauses the game, as the engine does. On restore the engine sends a pause and an unpause at once
	/// while the window is still minimised; then the window is restored and the hooks see it.
	/// </summary>
	public static void Minimize(bool minimize)
	{
		if (minimize) { msWindow.isMinimazedGame = true; EngineDriver.Pause(true); return; }
		EngineDriver.Pause(true); EngineDriver.Pause(false);
		msWindow.isMinimazedGame = false;
		msHooks.WindowRestored();
	}

	static void Apply(string command, ref KeyCode? held, ref int heldMouse)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		if (words[0] == "quit") { Application.Quit(); return; }
		if (words[0] == "minimize" || words[0] == "restore") { Minimize(words[0] == "minimize"); return; }
		if (words[0] == "click" && words.Length == 3)
		{
			EngineDriver.SetMousePosition(new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0));
			EngineDriver.PressMouse(0); heldMouse = 0; return;
		}
		if (Enum.TryParse(words[0], out KeyCode key)) { EngineDriver.PressKey(key); held = key; return; }
		Console.WriteLine("host: unknown command " + command);
	}
}
