/*
 * Swaps a Text's font for replacementFont on mobile very small screens, if both are present.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplaceFontOnSmallScreens : MonoBehaviour {

	public Font replacementFont;

  // Use this for initialization
	void Start () {
		if (PersistentScript.MobilePlatform && PersistentScript.VerySmallScreen) {
			Text textSettings = gameObject.GetComponent<Text>();	
			if(textSettings && replacementFont){
				textSettings.font = replacementFont;
			}
		}
	}
}
