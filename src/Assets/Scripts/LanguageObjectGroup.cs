/*
 * At Start, activates the objects listed for the device's system language and deactivates those
 * listed for any other language, then removes this component.
 */
using UnityEngine;

public class LanguageObjectGroup : MonoBehaviour {
    
    [System.Serializable]
    public struct GameObjectLanguageSet
    {
        public SystemLanguage Setting;
        public GameObject[] Targets;
    }

    public GameObjectLanguageSet[] Configurations;

    void Start()
    {
        SystemLanguage thisSystemLanguage = Application.systemLanguage;

        bool success = false;

        // Entries are handled in order, so an object listed under both a matching and a later
        // non-matching language ends up inactive.
        foreach (GameObjectLanguageSet gls in Configurations)
        {
            if (gls.Setting == thisSystemLanguage)
            {
                if (gls.Targets != null)
                {
                    foreach (GameObject item in gls.Targets)
                    {
                        item.SetActive(true);
                        success = true;
                    }
                }
            }
            else 
            {
                if (gls.Targets != null)
                {
                    foreach (GameObject item in gls.Targets)
                    {
                        item.SetActive(false);
                    }
                }
            }
        }

        // If nothing was switched on (no language matched, or the match listed no objects), the
        // first entry's objects are used as the default.
        if (!success && Configurations.Length > 0 && Configurations[0].Targets != null)
        {
            foreach (GameObject item in Configurations[0].Targets)
            {
                item.SetActive(true);
                success = true;
            }
        }

        // Only this component is destroyed; the GameObject and its targets stay.
        Destroy(this);
    }
}
