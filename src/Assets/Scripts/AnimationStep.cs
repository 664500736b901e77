using UnityEngine;

// a step of the GeneralGameQueue
public class AnimationStep : MonoBehaviour {
	public float TimeBeforeStart, TimeAfterStart;
	public System.Action action;

	// runs the step; a one-off step is gone afterwards
	public virtual void Unsuspend () {
		if (action != null) {
			action ();
		}
		Destroy (this);
	}
}
