/*
 * Adjusts a UI Text's font size on mobile platforms, optionally only on phones, and can switch off
 * its Outline. Awake handles the outline, and Start applies sizing once PersistentScript is ready,
 * or once more after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileTextScaler : MonoBehaviour {

	public int NewSize;
	public bool OnlyForPhones;
	public bool DeactivateOutlineOnMobile;
	public int SizeVerySmallScreenSize;
	private bool MobilePlatform;

	/// <summary>
	/// The outline is disabled in Awake from the platform flag alone, independent of the later size
	/// check.
	/// </summary>
	void Awake(){
		MobilePlatform = PersistentScript.MobilePlatform;
		if (MobilePlatform) {
			if(DeactivateOutlineOnMobile){
				Outline outline = gameObject.GetComponent<Outline>();
				if (outline) {
					outline.enabled = false;
				}
			}
		}
	}

  // Use this for initialization
	void Start () {
		if (PersistentScript.PersistentScriptInitialized) {
			Check ();
		} else {
			// Retries only once: if PersistentScript is still not initialized after 0.1 s, Check
			// runs with whatever flags it has then.
			Invoke ("Check", 0.1f);
		}
	}
	
	void Check () {
		if (!MobilePlatform){
			// Re-reads the flag in case Awake ran before PersistentScript had set it.
			MobilePlatform = PersistentScript.MobilePlatform;
		}
		if (MobilePlatform) {
			if (OnlyForPhones) {
				if(!PersistentScript.Tablet){
					Scale ();
				}
			} else {
				Scale();
			}
		}
	}

	void Scale(){
		if (MobilePlatform) {
			// Sizes of 5 or less count as unset. For example, on a very small screen with
			// SizeVerySmallScreenSize 0 and NewSize 24, the text gets 24.
			if (PersistentScript.VerySmallScreen && SizeVerySmallScreenSize > 5) {
				Text textSettings = gameObject.GetComponent<Text>();	
				if(textSettings){
					textSettings.fontSize = SizeVerySmallScreenSize;
				}
			} else if (NewSize > 5) {
				Text textSettings = gameObject.GetComponent<Text>();	
				if(textSettings){
					textSettings.fontSize = NewSize;
				}
			}
		}
	}
}
