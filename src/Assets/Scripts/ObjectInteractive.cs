/*
 * Base of the clickable objects. Start takes the PersistentScript, Gui and FunctionCalls from the
 * object named PersistentSettings. Touched sends a click to InteractInventory while an inventory
 * item is active, otherwise to Examine on a right click or to Interact. The protected Queue
 * helpers add AnimationStep components to that object and hand them to its GeneralGameQueue.
 */
using UnityEngine;

// a clickable object; objects override Examine, Interact and InteractInventory
public class ObjectInteractive : MonoBehaviour {
	protected PersistentScript theAppInfos;
	protected Gui theGui;
	protected FunctionCalls theCalls;

	protected virtual void Start () {
		GameObject settings = GameObject.Find ("PersistentSettings");
		theAppInfos = settings.GetComponent<PersistentScript> ();
		theGui = settings.GetComponent<Gui> ();
		theCalls = settings.GetComponent<FunctionCalls> ();
	}

	public void Touched (RaycastHit hit, PositionAndNameEventArgs args) {
		// While touches are blocked a click does nothing at all; a queued QueueUnblockTouchEvent
		// step lifts the block.
		if (FunctionCalls.TouchEventsBlocked) {
			return;
		}
		string item = theAppInfos.GetActiveInventory ();
		if (!string.IsNullOrEmpty (item)) {
			InteractInventory (hit, args, item);
		} else if (args.RightClick) {
			Examine (hit, args);
		} else {
			Interact (hit, args);
		}
	}

	public virtual void Examine (RaycastHit hit, PositionAndNameEventArgs args) {
	}

	public virtual void Interact (RaycastHit hit, PositionAndNameEventArgs args) {
	}

	public virtual void InteractInventory (RaycastHit hit, PositionAndNameEventArgs args, string activeInventory) {
	}

	protected bool GetFlag (string name) {
		return theAppInfos.Get (name);
	}

	protected void QDisplayString (int n) {
		theGui.DisplayString (FileLoader.GetLineContent (n));
	}

	// the queue steps below run one after another through the GeneralGameQueue of PersistentSettings

	protected void MoveNellyToPosition (Vector3 position, bool waitForArrival) {
		AnimationStep step = null;
		// step is assigned before the action runs, so the closure can set its own step's
		// TimeAfterStart to the walk's time. That time is read before Unsuspend, which clears the
		// pending target that GetMoveTime needs.
		step = QueueStep (() => {
			MoveObject nelly = NellysMover ();
			nelly.SetTargetPosition (position, false);
			if (waitForArrival) {
				step.TimeAfterStart = nelly.GetMoveTime ();
			}
			nelly.Unsuspend ();
		});
	}

	protected void QueueWait (float seconds) {
		QueueStep (null).TimeAfterStart = seconds;
	}

	protected void QueueAnimationForProtagonist (string name) {
		QueueStep (() => theCalls.FindProtagonist ().GetComponent<Animator> ().Play (name));
	}

	protected void QueueDoStepBackwardsToPositionWithSize (Vector3 position, float size, float seconds) {
		QueueStep (() => {
			MoveObject nelly = NellysMover ();
			nelly.SetTargetPosition (position, false);
			nelly.SetTargetSize (new Vector3 (size, size, 1f), false);
			nelly.SetDuration (seconds);
			// The step waits the same seconds that the move is set to take.
			nelly.Unsuspend ();
		}).TimeAfterStart = seconds;
	}

	protected void QueueDisplayStringWithNumber (int n) {
		QueueStep (() => QDisplayString (n));
	}

	protected void QueueUnblockTouchEvent () {
		QueueStep (theCalls.UnblockTouchEvents);
	}

	AnimationStep QueueStep (System.Action action) {
		// Each step is a new component on PersistentSettings, not on the clicked object. The base
		// step destroys itself once it has run.
		AnimationStep step = theAppInfos.gameObject.AddComponent<AnimationStep> ();
		step.action = action;
		theAppInfos.GetComponent<GeneralGameQueue> ().AddToQueue (step);
		return step;
	}

	MoveObject NellysMover () {
		return theCalls.FindProtagonist ().GetComponent<MoveObject> ();
	}
}
