/*
 * Spins an Image around the z axis at 40 degrees per second while it is enabled and active.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnerScript : MonoBehaviour {

	private float timer;
	private Vector3 turner = Vector3.zero;
	private Image ti;
	/// <summary>
	/// Static, so it is shared by all instances, and the last Start to run decides visibility for
	/// every spinner.
	/// </summary>
	private static bool visible;

	void Start () {
		// The angle starts at Time.time degrees, so spinners created at different times start at
		// different angles.
		timer = Time.time;
		ti = gameObject.GetComponent<Image>();
		if(ti && ti.enabled){
			visible = true;
		} else {
			visible = false;
		}
	}

  void FixedUpdate () {
  	if (ti && visible && gameObject.activeSelf && ti.enabled) {
    	// Inside FixedUpdate, Time.deltaTime is the fixed step, so the angle grows by 40 degrees
    	// per second of game time.
    	timer += Time.deltaTime * 40;
      	turner.z = timer;
      	ti.transform.rotation = Quaternion.Euler(turner);    
  	}
  }
  private static void StartIt() {
  	visible = true;
  }
}
