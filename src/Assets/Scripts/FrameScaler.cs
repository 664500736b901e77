/*
 * On mobile platforms, scales this RectTransform uniformly and shifts it right from its Awake
 * position. Separate factor and shift values apply when LargeButtons is on, and the change can be
 * limited to very small screens or to phones. Initialize runs in Awake and on every OnEnable, and
 * again when PersistentScript.RecheckFrameScaler is raised.
 */
using UnityEngine;

public class FrameScaler : MonoBehaviour {

    public float Factor;
    public bool onlyOnVerySmall;
    public bool onlyOnPhones;
    public float ChangeXPos;

    public float FactorOnEnableLargeButtons;
    public int ChangeXPosOnLargeButtons;

    Vector3 initialPosition;

    void Awake()
    {
        // The start position is recorded once, so each shift is measured from it and repeated
        // calls don't add up.
        initialPosition = GetComponent<RectTransform>().position;
        Initialize();
    }

    void OnEnable()
    {
        Initialize();
    }

    void Initialize()
    {
        if (PersistentScript.MobilePlatform)
        {
            float newFactor = Factor;
            float newXChange = ChangeXPos;
            // The large-button factor applies only when it is above 0.05, and its X shift only
            // when it is above 0; otherwise the ordinary values stay.
            if (PersistentScript.LargeButtons && FactorOnEnableLargeButtons > 0.05f)
            {
                newFactor = FactorOnEnableLargeButtons;

                if (ChangeXPosOnLargeButtons > 0)
                {
                    newXChange = ChangeXPosOnLargeButtons;
                }
            }
            else
            {
                newFactor = Factor;
                newXChange = ChangeXPos;
            }

            // A factor of 1, or one at or below 0.01, leaves the scale alone.
            if (newFactor > 0.01f && newFactor != 1)
            {
                // With both flags set, the change applies on a very small screen or on any phone;
                // with neither set, it always applies.
                if (onlyOnVerySmall && PersistentScript.VerySmallScreen)
                {
                    GetComponent<RectTransform>().localScale = new Vector3(newFactor, newFactor, 1f);
                }
                else if (onlyOnPhones && !PersistentScript.Tablet)
                {
                    GetComponent<RectTransform>().localScale = new Vector3(newFactor, newFactor, 1f);
                }
                else if (!onlyOnPhones && !onlyOnVerySmall)
                {
                    GetComponent<RectTransform>().localScale = new Vector3(newFactor, newFactor, 1f);
                }
            }

            // A shift of 0.01 or less leaves the position untouched, so it isn't reset to
            // initialPosition.
            if (newXChange > 0.01f)
            {
                if (onlyOnVerySmall && PersistentScript.VerySmallScreen)
                {
                    Vector3 newPosition = initialPosition;
                    newPosition.x += newXChange;
                    GetComponent<RectTransform>().position = newPosition;
                }
                else if (onlyOnPhones && !PersistentScript.Tablet)
                {
                    Vector3 newPosition = initialPosition;
                    newPosition.x += newXChange;
                    GetComponent<RectTransform>().position = newPosition;
                }
                else if (!onlyOnPhones && !onlyOnVerySmall)
                {
                    Vector3 newPosition = initialPosition;
                    newPosition.x += newXChange;
                    GetComponent<RectTransform>().position = newPosition;
                }
            }
        }
    }

    bool resetFrameScalerCheck;

    void Update()
    {
        // The global flag is cleared a frame after it is seen, so other instances that run Update
        // in that frame also re-initialize. LargeButtonScaler uses the same flag.
        if (resetFrameScalerCheck)
        {
            resetFrameScalerCheck = false;
            PersistentScript.RecheckFrameScaler = false;
        }

        if (PersistentScript.RecheckFrameScaler)
        {
            resetFrameScalerCheck = true;
            Initialize();
        }
    }
}
