// Stand-in for the game's wrapper over the desktop window, which these machines lack: isFirstRunning
// is real (an exclusive lock on a file in the temp folder, held for the process's life); the window
// parts keep their state (title, minimised) and log what they would do.
using System.IO;
using UnityEngine;

public static class msWindow {
	static FileStream lockFile;
	static string title = string.Empty;

	public static bool isFirstRunning {
		get {
			if (lockFile == null) {
				try { lockFile = new FileStream(Path.Combine(Path.GetTempPath(), "msWindow.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
				catch (IOException) { return false; }
			}
			return true;
		}
	}

	// The window's minimise state: the host minimises and restores it.
	public static bool isMinimazedGame { get; set; }

	public static void RestoreFirstMainWindow() {
		Debug.Log("msWindow: would bring the first running game's window forward");
	}

	public static string SetTitle {
		set { title = value; Debug.Log("msWindow: window title \"" + title + "\""); }
	}
}
