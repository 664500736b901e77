using UnityEngine;

// the level's background: a click sends Nelly there
public class BackgroundClassInteractive : ObjectInteractive {
	public Behaviour vignette, bloom;

	// a level starts: its effects as the quality chose them, and the level-change mix ends
	protected override void Start () {
		base.Start ();
		SetEffects ();
		theAppInfos.EndLevelChangeSound ();
	}

	public override void Interact (RaycastHit hit, PositionAndNameEventArgs args) {
		MoveNellyToPosition (hit.point, true);
		QueueUnblockTouchEvent ();
	}

	public override void Examine (RaycastHit hit, PositionAndNameEventArgs args) {
		Interact (hit, args);
	}

	public void SetEffects () {
		if (vignette) {
			vignette.enabled = PersistentScript.UseVignette;
		}
		if (bloom) {
			bloom.enabled = PersistentScript.UseBloom;
		}
	}
}
