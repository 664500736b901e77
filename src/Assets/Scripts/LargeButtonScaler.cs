/*
 * Multiplies this object's base scale by Factor while LargeButtons is on and restores the base
 * scale otherwise. It reapplies in Awake, on enable, and when RecheckFrameScaler is raised.
 */
using UnityEngine;

public class LargeButtonScaler : MonoBehaviour {

    public float Factor;
    public Vector3 currentSize;
    void Awake()
    {
        // A zero vector counts as unset; a serialized size is kept as the base.
        if (currentSize == Vector3.zero)
        {
            currentSize = gameObject.transform.localScale;
        }

        Initialize();
    }

    void OnEnable()
    {
        Initialize();
    }

    void Initialize()
    {
        // At a Factor of 0.1 or less the scale isn't touched. With Factor 1.2, a base of (1,1,1)
        // becomes (1.2,1.2,1.2).
        if (Factor > 0.1f)
        {
            if (PersistentScript.LargeButtons)
            {
                gameObject.transform.localScale = new Vector3(Factor * currentSize.x, Factor * currentSize.y, Factor * currentSize.z);
            }
            else
            {
                gameObject.transform.localScale = currentSize;
            }
        }
    }
    bool resetFrameScalerCheck;

    void Update()
    {
        // Same one-frame handshake as FrameScaler: the global flag is cleared on the frame after
        // it is seen.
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
