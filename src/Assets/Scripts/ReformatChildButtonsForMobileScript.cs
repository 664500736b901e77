/*
 * On touch platforms, recolors each direct child Button so that pressed uses the old highlighted
 * color and highlighted uses the normal color.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReformatChildButtonsForMobileScript : MonoBehaviour {

	void Awake() {
		if (PersistentScript.TouchPlatform) {
			foreach(Transform child in transform){
				Button button = child.GetComponent<Button>();
				if(button){
					ColorBlock colors = button.colors;
					colors.pressedColor = colors.highlightedColor;
					colors.highlightedColor = colors.normalColor;
					button.colors = colors;				
				}
			}
		}
	}
}
