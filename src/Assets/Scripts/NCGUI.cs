/*
 * Runs the GUI object, which is kept across scene loads: a stack of overlays, a queue of timed
 * subtitle lines and the pull tabs. Its state is static and me points at the live instance, so the
 * static calls work before it exists, and Awake applies the stored pull-tab state once it does. A
 * trashed overlay is hidden and parked in limbo until PurgeOverlayLimbo destroys it; a closed one
 * is destroyed at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NCGUI : MonoBehaviour {
	public static bool bUsePickerFrame;
	public Text subtitleText;
	public GameObject pullTabs;

	static NCGUI me;
	static bool pullTabsActive = true;
	static List<GameObject> overlays = new List<GameObject> (); // the current overlay is the last
	static List<GameObject> limbo = new List<GameObject> ();
	static Queue<KeyValuePair<string, float>> subtitles = new Queue<KeyValuePair<string, float>> ();
	static bool subtitleShown;
	static float subtitleTime;

	void Awake () {
		me = this;
		DontDestroyOnLoad (gameObject);
		SetPullTabsActiveState (pullTabsActive);
	}

	void Update () {
		if (subtitles.Count == 0) {
			return;
		}
		// A line that was queued while nothing was shown is put up here. Each later line follows
		// once the shown line's seconds have run down.
		if (!subtitleShown) {
			ShowSubtitle ();
			return;
		}
		subtitleTime -= Time.deltaTime;
		if (subtitleTime <= 0f) {
			// With lines of 2 and 3 seconds, the first is dequeued after 2 s and the second then
			// shows for 3 s. After that the text clears, because the queue is empty.
			subtitles.Dequeue ();
			ShowSubtitle ();
		}
	}

	// puts the first queued line on screen, or clears the text when none is left
	void ShowSubtitle () {
		subtitleShown = subtitles.Count > 0;
		if (subtitleShown) {
			subtitleTime = subtitles.Peek ().Value;
			subtitleText.text = subtitles.Peek ().Key;
		} else {
			subtitleTime = 0f;
			subtitleText.text = string.Empty;
		}
	}

	public static bool SystemActive () {
		return me != null;
	}

	public static GameObject GetGUIObject () {
		if (me) {
			return me.gameObject;
		}
		return null;
	}

	public static GameObject GetSubtitleObject () {
		if (me) {
			return me.subtitleText.gameObject;
		}
		return null;
	}

	public static void LoadAndShowOverlayFromResources (string name, Transform parent) {
		Debug.Log ("Overlay " + name);
		ShowOverlay (Resources.Load<GameObject> (name), name, parent);
	}

	public static void InstantiateOverlay (NCGUIOverlay overlay) {
		ShowOverlay (overlay.gameObject, overlay.name, null);
	}

	static void ShowOverlay (GameObject original, string name, Transform parent) {
		GameObject overlay = Instantiate (original);
		overlay.name = name;
		if (parent == null && me) {
			parent = me.transform;
		}
		if (parent) {
			overlay.transform.SetParent (parent, false);
		}
		overlays.Add (overlay);
	}

	public static void TrashTheOverlay () {
		// Overlays destroyed elsewhere leave null entries. They are dropped first, so that the top
		// entry is a live object.
		overlays.RemoveAll (o => o == null);
		if (overlays.Count == 0) {
			return;
		}
		GameObject overlay = overlays[overlays.Count - 1];
		overlays.RemoveAt (overlays.Count - 1);
		overlay.SetActive (false);
		limbo.Add (overlay);
	}

	public void TrashOverlay () {
		TrashTheOverlay ();
	}

	public static void PurgeOverlayLimbo () {
		foreach (GameObject overlay in limbo) {
			if (overlay) {
				Destroy (overlay);
			}
		}
		limbo.Clear ();
	}

	internal static void CloseOverlay (GameObject overlay) {
		overlays.Remove (overlay);
		Destroy (overlay);
	}

	public static void PushSubtitleLine (string text, float seconds) {
		subtitles.Enqueue (new KeyValuePair<string, float> (text, seconds));
		// Only a line entering an empty queue is shown at once; later lines wait for Update.
		if (subtitles.Count == 1 && me) {
			me.ShowSubtitle ();
		}
	}

	public static void RenameLabels () {
		foreach (NCGUILocalisedText label in FindObjectsOfType<NCGUILocalisedText> ()) {
			label.Localize ();
		}
	}

	public static void ChangeFontStyleDyslexic () {
		foreach (FontChangerScript changer in FindObjectsOfType<FontChangerScript> ()) {
			changer.ChangeNow ();
		}
	}

	public static void SetPullTabsActiveState (bool active) {
		pullTabsActive = active;
		if (me && me.pullTabs) {
			me.pullTabs.SetActive (active);
		}
	}
}
