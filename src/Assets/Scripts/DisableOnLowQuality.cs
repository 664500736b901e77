/*
 * Deactivates this object in Awake on devices flagged LowQualityDevice.
 */
using UnityEngine;

public class DisableOnLowQuality : MonoBehaviour {

    void Awake()
    {
        // Only an object that is active itself is switched off.
        if (gameObject.activeSelf)
        {
            if (PersistentScript.LowQualityDevice) {
                gameObject.SetActive(false);
            }
        }
        
    }

}
