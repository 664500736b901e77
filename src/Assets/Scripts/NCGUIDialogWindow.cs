using UnityEngine;
using UnityEngine.UI;

// the file panel's overlay
public class NCGUIDialogWindow : NCGUIOverlay {
	public Image[] slotImages;

	// lets go of the save-slot images it shows
	public void FreeImageMemory () {
		foreach (Image slot in slotImages) {
			slot.sprite = null;
			slot.overrideSprite = null;
		}
	}
}
