using UnityEngine;

// the EventSystem's input module: tells whether a game pad is there and was used last
public class NCConsoleInputModule : MonoBehaviour {
	static bool padUsedLast;
	Vector3 lastMouse;

	void Update () {
		if (Input.GetKeyDown (KeyCode.JoystickButton0)) {
			padUsedLast = true;
		} else if (Input.mousePosition != lastMouse || Input.GetMouseButtonDown (0)) {
			padUsedLast = false;
		}
		lastMouse = Input.mousePosition;
	}

	public static bool JoysticksFound () {
		foreach (string joystick in Input.GetJoystickNames ()) {
			if (!string.IsNullOrEmpty (joystick)) {
				return true;
			}
		}
		return false;
	}

	public static bool RecentlyUsedPad () {
		return padUsedLast;
	}

	public static bool GamePadActive () {
		return PersistentScript.GamePadPlatform && PersistentScript.GamePadActivated ();
	}
}
