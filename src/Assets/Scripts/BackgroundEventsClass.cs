/*
 * Starts a level change. It clears the talk and the tutorial note of the Gui on the same object,
 * starts the level-change mix (quickly or not), stores the level as currentLevel in the save data,
 * and after the given seconds asks PersistentScript to load it.
 */
using UnityEngine;
using System.Collections;

public class BackgroundEventsClass : MonoBehaviour {
	public static bool JustChangedLanguage;

	public static bool AnythingIsBlocked () {
		return FunctionCalls.TouchEventsBlocked;
	}

	public void LoadLevelForApp (int level, bool quickly, float seconds) {
		Gui gui = GetComponent<Gui> ();
		if (gui.GetActiveMode () != Gui.activeMode.Nothing) {
			gui.StopDisplayOfAnything ();
		}
		gui.HideTutorialNote ();
		gui.NewLevelLoaded ();
		PersistentScript settings = GetComponent<PersistentScript> ();
		if (quickly) {
			settings.SwitchToLevelChangeSoundQuickly ();
		} else {
			settings.SwitchToLevelChangeSound ();
		}
		NCPlayerPrefs.SetInt ("currentLevel", level);
		StartCoroutine (LoadLevelLater (level, seconds));
	}

	IEnumerator LoadLevelLater (int level, float seconds) {
		yield return new WaitForSeconds (seconds);
		PersistentScript.LoadTheLevel (level);
	}
}
