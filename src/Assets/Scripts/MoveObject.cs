/*
 * Moves Nelly by a linear blend. Callers set a target position, size or duration, which stays
 * pending. Unsuspend takes the current transform as the start, fills any unset target with it and
 * starts the blend, and Update lerps position and scale until the move time runs out.
 */
using UnityEngine;

// moves its object (Nelly) to a target position and size
public class MoveObject : AnimationStep {
	Vector3 targetPosition, targetSize, fromPosition, fromSize;
	bool newPosition, newSize, moving;
	float duration, moveTime, elapsed;

	public Vector3 GetPosition () {
		return transform.position;
	}

	public Vector3 GetSize () {
		return transform.localScale;
	}

	public void SetTargetPosition (Vector3 position, bool immediately) {
		if (immediately) {
			transform.position = position;
		} else {
			targetPosition = position;
			newPosition = true;
		}
	}

	public void SetTargetSize (Vector3 size, bool immediately) {
		if (immediately) {
			transform.localScale = size;
		} else {
			targetSize = size;
			newSize = true;
		}
	}

	// the pending move takes this long instead of walking at Nelly's speed
	public void SetDuration (float seconds) {
		duration = seconds;
	}

	// how long the pending move will take
	public float GetMoveTime () {
		if (duration > 0f) {
			return duration;
		}
		if (!newPosition) {
			return 0f;
		}
		float speed = GameObject.Find ("PersistentSettings").GetComponent<PersistentScript> ().UnitsPerSecond;
		// Without a set duration the time is distance over speed: 6 units at the 3 units per
		// second given to PersistentSettings take 2 seconds.
		return Vector3.Distance (transform.position, targetPosition) / speed;
	}

	// starts the pending move
	public override void Unsuspend () {
		// Unlike the base step, this override does not destroy the component, so Nelly's mover
		// stays for the next move.
		fromPosition = transform.position;
		fromSize = transform.localScale;
		if (!newPosition) {
			targetPosition = fromPosition;
		}
		if (!newSize) {
			targetSize = fromSize;
		}
		moveTime = GetMoveTime ();
		elapsed = 0f;
		moving = true;
		// The pending targets and duration are cleared once taken, so the next move starts from
		// none.
		Forget ();
	}

	// stays where it is
	public void Stop () {
		moving = false;
		Forget ();
	}

	void Forget () {
		newPosition = newSize = false;
		duration = 0f;
	}

	void Update () {
		if (moving) {
			elapsed += Time.deltaTime;
			// A move time of zero, as when only the size is set with no duration, skips the blend
			// and jumps to the target on the first frame.
			if (elapsed < moveTime) {
				float t = elapsed / moveTime;
				transform.position = Vector3.Lerp (fromPosition, targetPosition, t);
				transform.localScale = Vector3.Lerp (fromSize, targetSize, t);
			} else {
				transform.position = targetPosition;
				transform.localScale = targetSize;
				moving = false;
			}
		}
	}
}
