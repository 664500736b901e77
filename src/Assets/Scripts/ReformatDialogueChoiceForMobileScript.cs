/*
 * On touch platforms, turns off hover highlighting for a dialogue choice, enlarges its text and
 * fixes its row height. It expects Text, LayoutElement and Button components on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReformatDialogueChoiceForMobileScript : MonoBehaviour {

	Text textSettings;
	LayoutElement element;
	Button b;
	UnityEngine.UI.Selectable s;

	void Awake () {
		bool isTouch = PersistentScript.TouchPlatform;
		if(isTouch){		
			textSettings = gameObject.GetComponent<Text> ();
			element = gameObject.GetComponent<LayoutElement>();
			b = gameObject.GetComponent<Button>();

			ColorBlock colors = b.colors;
			colors.highlightedColor = colors.normalColor;
			b.colors = colors;

			if(PersistentScript.Tablet){
				// resizeTextMaxSize matches fontSize, so best-fit cannot grow the text past 40 on
				// tablets or 50 on phones.
				textSettings.fontSize = 40;
				textSettings.resizeTextMaxSize = 40;
			}
			else{
				textSettings.fontSize = 50;
				textSettings.resizeTextMaxSize = 50;								
			}
			element.preferredHeight = 60f;
		}
	}
}
