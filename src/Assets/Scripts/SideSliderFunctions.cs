/*
 * Forwards pointer-direction calls to the Gui component on the object tagged PersistentTag. It
 * looks that object up once in Start.
 */
using UnityEngine;

public class SideSliderFunctions : MonoBehaviour {
	private GameObject persist;
	private Gui theGui;

	void Start () {
		if (persist == null) {
			persist = GameObject.FindGameObjectWithTag ("PersistentTag"); 
		}
		if (persist != null && theGui == null) {
			theGui = persist.GetComponent<Gui> ();
		}
	}

	public void PointerLeft () {
		// Each forwarder does nothing when no Gui was found.
		if (theGui) {
			theGui.SetPointerLeft ();
		}
	}

	public void PointerRight () {
		if (theGui) {
			theGui.SetPointerRight ();
		}
	}

	public void PointerNormal () {
		if (theGui) {
			theGui.ShowCursor ();
		}
	}
}
