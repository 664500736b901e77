/*
 * Swaps this Text's font between its regular font and up to three replacement fonts, following the
 * global PersistentScript.UseReplacementFont setting. The swap runs in Awake, on every OnEnable,
 * and once more shortly after a level loads. Awake first records the regular font and size and, on
 * touch phones, enlarges the size by one point once.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontChangerScript : MonoBehaviour
{

    private UnityEngine.UI.Text tt;
    public Font replacementFontDys;
    public Font replacementFontAlternate;
    public Font replacementFontAlternate2;
    public Font regularFont;

    public int previousSetting;
    public int useReplacementFont;
    public float regularFontSize;
    public bool increasedAlready;
    public bool checkAgainLater;
    public bool changedIt;

    void Awake()
    {

        tt = gameObject.GetComponent<UnityEngine.UI.Text>();
        if (tt)
        {

            // A font whose name contains "ysl" is never taken as the regular font, so the regular
            // font is captured only from another font.
            if (!regularFont && !tt.font.name.Contains("ysl"))
            {
                regularFont = tt.font;
            }

            // A size below 0.1 counts as unset, so a size already serialized is kept.
            if (regularFontSize < 0.1f)
            {
                regularFontSize = tt.fontSize;
            }

            bool isMobile = PersistentScript.TouchPlatform;
            // increasedAlready is serialized, so the one-point increase isn't repeated when it is
            // already set.
            if (isMobile && !increasedAlready && !PersistentScript.Tablet)
            {
                regularFontSize += 1f;
                tt.fontSize = (int)regularFontSize;
                increasedAlready = true;
            }
        }

        ChangeNow();
    }

    public void ChangeNow()
    {
        useReplacementFont = PersistentScript.UseReplacementFont;
        // Setting 0 restores the regular font only when the current font's name contains "ysl" and
        // the regular font's name doesn't.
        if (tt && regularFont && useReplacementFont == 0 && !regularFont.name.Contains("ysl") && tt.font.name.Contains("ysl"))
        {
            tt.font = regularFont;
            tt.fontSize = (int)regularFontSize;
        }
        else if (tt && useReplacementFont > 0)
        {
                if (useReplacementFont == 1 && replacementFontDys != null)
                {
                    tt.font = replacementFontDys;
                    // Replacement 1 is drawn at 80% size, truncated: 20 gives 16, 17 gives 13.
                    tt.fontSize = (int)(regularFontSize * 0.8f);
                    previousSetting = useReplacementFont;
                }
                else if (useReplacementFont == 2 && replacementFontAlternate != null)
                {
                    tt.font = replacementFontAlternate;
                    tt.fontSize = (int)regularFontSize;
                    previousSetting = useReplacementFont;
                }
                else if (useReplacementFont == 3 && replacementFontAlternate2 != null)
                {
                    tt.font = replacementFontAlternate2;
                    tt.fontSize = (int)regularFontSize;
                    previousSetting = useReplacementFont;
                }
        }

        if (useReplacementFont == 0)
        {
            // With setting 0 within 0.1 s of a level load, ChangeNow runs again after 0.15 s. By
            // then the load is over, so that call doesn't schedule another.
            if (Time.timeSinceLevelLoad < 0.1f)
            {
                Invoke("ChangeNow", 0.15f);
            }
        }
    }

    void OnEnable()
    {
        ChangeNow();
    }
}
