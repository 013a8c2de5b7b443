// Stand-in for the game's keyboard and system hooks of the desktop window, which these machines lack:
// it logs what it would do, and tells the game when the host restores the window.
using UnityEngine;

public static class msHooks {
	public static void Set() {
		Debug.Log("msHooks: would set the keyboard hooks");
	}

	public static void Unhook() {
		Debug.Log("msHooks: would remove the keyboard hooks");
	}

	// The hooks see the window restored from minimise and tell the game.
	public static void WindowRestored() {
		Debug.Log("msHooks: the window is restored");
		Manager.WindowMaximized();
	}

	public static void AttentionSystemMessage() {
		Debug.Log("msHooks: would show the system message: the desktop is taller than wide");
	}
}
