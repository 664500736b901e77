/*
 * Hides this object at Start on mobile platforms.
 */
using UnityEngine;

public class DeactivateOnMobile : MonoBehaviour {

    void Start()
    {
        bool isMobile = PersistentScript.MobilePlatform;
        if (isMobile)
        {
            gameObject.SetActive(false);
        }
    }

}
