/*
 * Puts FileLoader's line of its number into its object's Text, at Start and on each
 * NCGUI.RenameLabels.
 */
using UnityEngine;
using UnityEngine.UI;

public class NCGUILocalisedText : MonoBehaviour {
	public int lineNumber;

	void Start () {
		Localize ();
	}

	public void Localize () {
		GetComponent<Text> ().text = FileLoader.GetLineContent (lineNumber);
	}
}
