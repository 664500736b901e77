using UnityEngine;

// The running game's save data (flags, inventory, dialogue options, Nelly's positions, currentLevel).
// It lives in PlayerPrefs under the same keys; every key written here is remembered (in PlayerPrefs too),
// so that PurgeActiveData deletes the game's data and leaves the player's settings alone.
public static class NCPlayerPrefs {
	const string KeysKey = "NCPlayerPrefsKeys";

	public static int GetInt (string key, int defaultValue) {
		return PlayerPrefs.GetInt (key, defaultValue);
	}

	public static void SetInt (string key, int value) {
		Remember (key);
		PlayerPrefs.SetInt (key, value);
	}

	public static float GetFloat (string key, float defaultValue) {
		return PlayerPrefs.GetFloat (key, defaultValue);
	}

	public static void SetFloat (string key, float value) {
		Remember (key);
		PlayerPrefs.SetFloat (key, value);
	}

	public static string GetString (string key, string defaultValue) {
		return PlayerPrefs.GetString (key, defaultValue);
	}

	public static void SetString (string key, string value) {
		Remember (key);
		PlayerPrefs.SetString (key, value);
	}

	public static void PurgeActiveData () {
		foreach (string key in PlayerPrefs.GetString (KeysKey, string.Empty).Split ('\n')) {
			PlayerPrefs.DeleteKey (key);
		}
		PlayerPrefs.DeleteKey (KeysKey);
	}

	static void Remember (string key) {
		string keys = PlayerPrefs.GetString (KeysKey, string.Empty);
		if (keys.Length == 0) {
			PlayerPrefs.SetString (KeysKey, key);
		} else if (!("\n" + keys + "\n").Contains ("\n" + key + "\n")) {
			PlayerPrefs.SetString (KeysKey, keys + "\n" + key);
		}
	}
}
