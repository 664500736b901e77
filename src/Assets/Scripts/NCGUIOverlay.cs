using UnityEngine;

// the root of an overlay shown by NCGUI
public class NCGUIOverlay : MonoBehaviour {
	public void TryPopOverlay () {
		NCGUI.CloseOverlay (gameObject);
	}

	// before the extras menu is left: its banners don't stop downloading by themselves
	public void AndroidExitExtras () {
		DownloadStopper stopper = GetComponent<DownloadStopper> ();
		if (stopper) {
			stopper.StopDownloads ();
		}
	}
}
