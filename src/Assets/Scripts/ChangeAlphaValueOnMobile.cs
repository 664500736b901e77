/*
 * On platforms flagged NonLinearGammaPlatform, overwrites the alpha of this object's
 * SpriteRenderer colour, or, with no SpriteRenderer, the alpha of its Renderer's material colour,
 * once at Start.
 */
using UnityEngine;

public class ChangeAlphaValueOnMobile : MonoBehaviour {

    public float ValueToChangeTo;

    void Start()
    {
        if (PersistentScript.NonLinearGammaPlatform)
        {
            // Alpha is a 0–255 byte here, so a value under 0.5 is taken as unset and becomes 180
            // (about 71% opacity); casting a value above 255 wraps, e.g. 256 gives 0.
            if (ValueToChangeTo < 0.5f)
                ValueToChangeTo = 180f;

            SpriteRenderer thisRend = gameObject.GetComponent<SpriteRenderer>();
            if (thisRend)
            {
                Color32 thisCol = thisRend.color;
                thisCol.a = (byte)ValueToChangeTo;
                thisRend.color = thisCol;
            }
            else
            {
                Renderer thisRend2 = gameObject.GetComponent<Renderer>();
                if (thisRend2)
                {
                    Color32 thisCol = thisRend2.material.color;
                    thisCol.a = (byte)ValueToChangeTo;
                    thisRend2.material.color = thisCol;
                }
            }
        }
    }
}
