using UnityEngine;

public class FunctionCalls : MonoBehaviour {
	public static bool TouchEventsBlocked;

	public GameObject FindBackgroundObject () {
		return GameObject.Find ("Background");
	}

	public BackgroundClassInteractive FindBackgroundClassInteractive () {
		GameObject background = FindBackgroundObject ();
		if (background) {
			return background.GetComponent<BackgroundClassInteractive> ();
		}
		return null;
	}

	public GameObject FindProtagonist () {
		return GameObject.Find ("Nelly");
	}

	public GameObject GameObjectFind (string name) {
		return GameObject.Find (name);
	}

	public void BlockTouchEvents () {
		TouchEventsBlocked = true;
	}

	public void UnblockTouchEvents () {
		TouchEventsBlocked = false;
	}

	// Nelly stops where she is and the queued steps are dropped: they are destroyed and a fresh queue
	// takes over, so that no wait of a dropped step holds up the steps queued next
	public void ClearPathAndAnimations () {
		GameObject nelly = FindProtagonist ();
		if (nelly) {
			nelly.GetComponent<MoveObject> ().Stop ();
		}
		foreach (AnimationStep step in GetComponents<AnimationStep> ()) {
			if (!(step is MoveObject)) {
				DestroyImmediate (step);
			}
		}
		DestroyImmediate (GetComponent<GeneralGameQueue> ());
		gameObject.AddComponent<GeneralGameQueue> ();
	}
}
