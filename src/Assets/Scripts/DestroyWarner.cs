/*
 * Logs "destroy" when this object is destroyed.
 */
using UnityEngine;

public class DestroyWarner : MonoBehaviour {

    void OnDestroy()
    {
        Debug.Log("destroy");
    }
}
