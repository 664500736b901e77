using UnityEngine;

public class EffectsPlayer : MonoBehaviour {
	public string language; // the voice language, "ZZ" = no voice
	public AudioSource voice; // plays the voice lines
	static EffectsPlayer me;

	void Awake () {
		me = this;
		language = PersistentScript.GetStaticAudioLanguage ();
	}

	// stops the voice line that is playing
	public static void ResetForLanguageChange () {
		if (me && me.voice) {
			me.voice.Stop ();
		}
	}
}
