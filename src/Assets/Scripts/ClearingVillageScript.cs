using UnityEngine;

// the village of the snowy clearing (scene 32)
public class ClearingVillageScript : ObjectInteractive {
	public override void Interact (RaycastHit hit, PositionAndNameEventArgs args) {
		MoveNellyToPosition (transform.position, true);
		QueueUnblockTouchEvent ();
	}
}
