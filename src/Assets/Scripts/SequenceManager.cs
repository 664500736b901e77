/*
 * StreamAndSpawnSequence makes a handler object and clones the named prefab from Resources. With
 * fade, it also takes the Blackout2 sprite, and Update sets that sprite's alpha to 1 minus the
 * elapsed game time until a second has passed, then lets it go.
 */
using UnityEngine;

// brings in a sequence prefab and fades the loading scene's blackout away when asked
public class SequenceManager : MonoBehaviour {
	SpriteRenderer blackout;
	float fadeTime;

	public static void StreamAndSpawnSequence (string name, bool fade) {
		Debug.Log ("Sequence " + name);
		SequenceManager manager = new GameObject ("SequenceHandlerFor:" + name).AddComponent<SequenceManager> ();
		GameObject sequence = Instantiate (Resources.Load<GameObject> (name));
		sequence.name = name;
		if (fade) {
			GameObject fader = GameObject.Find ("Blackout2");
			if (fader) {
				manager.blackout = fader.GetComponent<SpriteRenderer> ();
			}
		}
	}

	void Update () {
		if (blackout) {
			fadeTime += Time.deltaTime;
			Color c = blackout.color;
			c.a = Mathf.Clamp01 (1f - fadeTime);
			blackout.color = c;
			if (fadeTime >= 1f) {
				blackout = null;
			}
		}
	}

	public GameObject GetNCGUIObject () {
		return NCGUI.GetGUIObject ();
	}

	public GameObject GetSubs () {
		return NCGUI.GetSubtitleObject ();
	}
}
