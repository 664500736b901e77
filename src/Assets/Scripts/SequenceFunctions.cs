/*
 * Quits the game after saving the current settings through PersistentScript.
 */
using UnityEngine;

public static class SequenceFunctions {
	public static void QuitApp () {
		PersistentScript.SaveCurrentSettingsStatic ();
		Application.Quit ();
	}
}
