/*
 * On touch platforms, sets this object's X and Y scale to NewScale once at Start, optionally on
 * phones only.
 */
using UnityEngine;

public class MobileButtonScaler : MonoBehaviour {

    public float NewScale;
    public bool OnlyForPhones;

    void Start()
    {
        if (PersistentScript.TouchPlatform)
        {
            if (OnlyForPhones)
            {
                if (!PersistentScript.Tablet)
                {
                    Scale();
                }
            }
            else
            {
                Scale();
            }

        }
    }

    void Scale()
    {
        // A NewScale of 0 or less counts as unset; Z is always set to 1.
        if (NewScale > 0f)
        {
            GameObject optBut = gameObject;
            if (optBut)
            {
                optBut.transform.localScale = new Vector3(NewScale, NewScale, 1f);
            }

        }
    }


}
