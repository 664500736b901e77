/*
 * Marks a point that lists the objects it may connect to.
 */
using UnityEngine;

public class ControllerPointScript : MonoBehaviour {
	public GameObject[] possibleConnections;
}
