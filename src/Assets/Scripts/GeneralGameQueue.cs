using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneralGameQueue : MonoBehaviour {
	Queue<AnimationStep> theQueue;
	float timerForQueue;
	AnimationStep objectInQueue;
	bool queueDirty;

	// Use this for initialization
	void Awake () {
		theQueue = new Queue<AnimationStep>();
	}

	// this is where objects can add to the queue
	public void AddToQueue(AnimationStep toAdd) {
		theQueue.Enqueue (toAdd);
		queueDirty = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (queueDirty) {
			if (timerForQueue > 0.001f) {
				timerForQueue -= Time.deltaTime;
			} else {
				int queueSize = theQueue.Count;
				if (objectInQueue != null) {
					if (objectInQueue != null) {
						objectInQueue.Unsuspend ();
					}
					if (objectInQueue != null) {
						timerForQueue = objectInQueue.TimeAfterStart;
					}
					objectInQueue = null;
				}

				queueSize = theQueue.Count;
				if (queueSize > 0) {
					objectInQueue = theQueue.Dequeue ();
					queueSize--;
					timerForQueue += objectInQueue.TimeBeforeStart;
					// this is mostly here so that we can force objects to happen immediately
					while ((timerForQueue <= 0.0f) && objectInQueue != null) {
						if (objectInQueue != null){
							objectInQueue.Unsuspend ();
							timerForQueue = objectInQueue.TimeAfterStart;
						}
						if (queueSize > 0) {
							objectInQueue = theQueue.Dequeue ();
							queueSize--;
							timerForQueue += objectInQueue.TimeBeforeStart;
						} else {
							objectInQueue = null;
						}
					}
				}
			}
		}

		// if it's all done, then don't do queue checks anymore
		if (objectInQueue == null && theQueue != null && theQueue.Count == 0 && timerForQueue <= 0.0f) {
			queueDirty = false;
		}
	}
}
