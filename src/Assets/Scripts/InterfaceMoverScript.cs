/*
 * Once at Start, adjusts this object's layout on 16:10 screens, either by moving it by 5% of the
 * screen height or by setting its RectTransform pivot.
 */
using UnityEngine;

public class InterfaceMoverScript : MonoBehaviour
{

    private const float sixteenByTen = 8.0f / 5.0f;
    public bool usePivot;
    public bool upward;

    void Start()
    {

        float f = Screen.height;

        // 1920×1200 gives 1.6 and matches; 1920×1080 gives about 1.78 and doesn't.
        if (Mathf.Abs((Screen.width / f) - sixteenByTen) < 0.05f)
        {
            if (!usePivot)
            {
                // At 1200 pixels high this moves the object by 60 units, down by default or up
                // when upward is set.
                float moveDown = 0.05f * f;
                if (!upward)
                {
                    gameObject.transform.position = gameObject.transform.position - new Vector3(0f, moveDown, 0f);
                }
                else
                {
                    gameObject.transform.position = gameObject.transform.position + new Vector3(0f, moveDown, 0f);
                }
            }
            else
            {
                RectTransform tempRect = gameObject.GetComponent<RectTransform>();
                tempRect.pivot = new Vector2(0.5f, 0.59f);
            }
        }

    }
}
