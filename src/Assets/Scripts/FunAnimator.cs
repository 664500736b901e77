using UnityEngine;

// makes its object bounce
public class FunAnimator : MonoBehaviour {
	public float amplitude = 0.1f;
	Vector3 start;
	bool bouncing;
	float bounceTime;

	// sets the object bouncing again and again
	public void RepeatRepeatMove () {
		if (!bouncing) {
			start = transform.localPosition;
		}
		bouncing = true;
		bounceTime = 0f;
	}

	void Update () {
		if (bouncing) {
			bounceTime += Time.deltaTime;
			transform.localPosition = start + Vector3.up * amplitude * Mathf.Abs (Mathf.Sin (2f * Mathf.PI * bounceTime));
		}
	}
}
