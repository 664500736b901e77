/*
 * Holds the cursor textures and Nelly's speech text. DisplayString puts a line up and switches to
 * Talking, and Update counts its reading time down each frame and clears it at zero, as
 * StopDisplayOfAnything does when a level changes.
 */
using UnityEngine;
using UnityEngine.UI;

// the cursor and Nelly's spoken text
public class Gui : MonoBehaviour {
	public enum activeMode { Nothing, Talking }

	public Texture2D regularCursor, leftCursor, rightCursor;
	public Text speechText;
	public GameObject tutorialNote;
	public float timeScaler = 1f;

	activeMode mode = activeMode.Nothing;
	float talkTime;

	void Start () {
		// talkingSpeed is read from plain PlayerPrefs, not NCPlayerPrefs, so PurgeActiveData
		// leaves it.
		timeScaler = PlayerPrefs.GetFloat ("talkingSpeed", 1f);
	}

	void Update () {
		if (mode == activeMode.Talking) {
			talkTime -= Time.deltaTime;
			if (talkTime <= 0f) {
				StopDisplayOfAnything ();
			}
		}
	}

	public void ChangeToRegularCursor (bool visible) {
		Cursor.SetCursor (regularCursor, Vector2.zero, CursorMode.Auto);
		Cursor.visible = visible;
	}

	public void MakeCursorInvisible () {
		Cursor.visible = false;
	}

	public void SetPointerLeft () {
		Cursor.SetCursor (leftCursor, Vector2.zero, CursorMode.Auto);
	}

	public void SetPointerRight () {
		Cursor.SetCursor (rightCursor, Vector2.zero, CursorMode.Auto);
	}

	public void ShowCursor () {
		ChangeToRegularCursor (true);
	}

	// shows the text for its reading time
	public void DisplayString (string text) {
		SetSpeech (text);
		mode = activeMode.Talking;
		// A 20-character line at the default scaler of 1 stays 1.5 + 0.06 × 20 = 2.7 seconds; a
		// talkingSpeed of 2 doubles that to 5.4.
		talkTime = (1.5f + 0.06f * text.Length) * timeScaler;
	}

	public activeMode GetActiveMode () {
		return mode;
	}

	public void StopDisplayOfAnything () {
		mode = activeMode.Nothing;
		SetSpeech (string.Empty);
	}

	public void HideTutorialNote () {
		if (tutorialNote) {
			tutorialNote.SetActive (false);
		}
	}

	// clears what the old level left on screen
	public void NewLevelLoaded () {
		StopDisplayOfAnything ();
		HideTutorialNote ();
	}

	void SetSpeech (string text) {
		if (speechText) {
			speechText.text = text;
		}
	}
}
