/*
 * Shows no hover colour on a dialogue button when a gamepad is active and was recently used, by
 * setting highlightedColor to normalColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReformatDialogueChoiceForGamePad : MonoBehaviour {
  private Button b;
  // Use this for initialization
  void Awake () {
		if (PersistentScript.GamePadPlatform && NCConsoleInputModule.GamePadActive() && NCConsoleInputModule.RecentlyUsedPad()) {
			// Expects a Button on this object when the gamepad condition holds.
			b = gameObject.GetComponent<Button>();			
			ColorBlock colors = b.colors;
			colors.highlightedColor = colors.normalColor;
			b.colors = colors;
		}
  }
}
