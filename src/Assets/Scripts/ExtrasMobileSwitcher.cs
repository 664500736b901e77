/*
 * Sets up the extras menu: on banner platforms it swaps EnableOnMobile and DisableOnMobile and
 * hides the service logos that don't apply, and on news platforms it shows and animates StarImage
 * when there is unread news. The version label also works as a hidden counter:
 * VersionButtonClicked turns repeated clicks into the static DoJump, and SetNewLevel then maps
 * DoJump to a stored "currentLevel". Awake runs first and captures the label text the counter
 * appends to.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtrasMobileSwitcher : MonoBehaviour {

    public GameObject EnableOnMobile;
    public GameObject DisableOnMobile;
    public Text VersionText;
    public string vNo;
    /// <summary>
    /// Static, so the click count is shared across instances and kept over scene loads.
    /// </summary>
    private static int clickCounter = 0;

    void Start()
    {
        if (PersistentScript.BannerPlatform)
        {
            if (EnableOnMobile != null)
            {
                EnableOnMobile.SetActive(true);
            }

            if (DisableOnMobile != null)
            {
                DisableOnMobile.SetActive(false);
            }

            // Without AmazonKindle both the GameCenterLogo and GameCircleLogo objects are hidden.
            // With it, GameCenterLogo and GooglePlayGamesLogo are always hidden, and
            // GameCircleLogo only when Game Center is inactive.
            if (!PersistentScript.AmazonKindle)
            {
                GameObject gcl = GameObject.Find("GameCenterLogo");
                if (gcl)
                {
                    gcl.SetActive(false);
                }

                GameObject gameCircleLogo = GameObject.Find("GameCircleLogo");
                if (gameCircleLogo)
                {
                    gameCircleLogo.SetActive(false);
                }
            }
            else
            {

                if (!GameCenterController.IsGameCenterActive())
                {
                    GameObject gameCircleLogo = GameObject.Find("GameCircleLogo");
                    if (gameCircleLogo)
                    {
                        gameCircleLogo.SetActive(false);
                    }
                }

                GameObject gcl = GameObject.Find("GameCenterLogo");
                if (gcl)
                {
                    gcl.SetActive(false);
                }

                GameObject googlePlayGamesLogo = GameObject.Find("GooglePlayGamesLogo");
                if (googlePlayGamesLogo)
                {
                    googlePlayGamesLogo.SetActive(false);
                }
            }
        }

        if (PersistentScript.NewsPlatform)
        {
            GameObject tempImage = GameObject.Find("StarImage");
            if (tempImage)
            {
                int cNewsC = PersistentScript.GetCurrentNewsCounter();
                int pNewsC = PersistentScript.GetPreviousNewsCounter();

                // The star shows only while the current news counter is above the previous one.
                if (cNewsC > pNewsC)
                {
                    tempImage.GetComponent<Image>().enabled = true;

                    FunAnimator thisAnim = tempImage.GetComponent<FunAnimator>();
                    if (thisAnim)
                    {
                        thisAnim.RepeatRepeatMove();
                    }
                }
            }
        }

    }

    public void VersionButtonClicked()
    {
        // Clicks count only while the loaded level is 0.
        if (PersistentScript.GetLoadedLevel() == 0)
        {
            clickCounter++;

            // The first 11 clicks change nothing. The 12th shows 1 and the 16th shows 5. The 17th
            // gives 6, which resets the label to "0" and the counter to 0. A reset leaves DoJump
            // at its last value.
            if (clickCounter >= 12)
            {
                int NoOfClicks = clickCounter - 11;

                VersionText.text = vNo + PersistentScript.IntToString(NoOfClicks);
                if (NoOfClicks > 5)
                {
                    VersionText.text = vNo + "0";
                    clickCounter = 0;
                    NoOfClicks = 0;
                }

                if (NoOfClicks != 0)
                {
                    DoJump = NoOfClicks;
                }
            }

        }
    }

    /// <summary>
    /// Holds the last non-zero click stage from 1 to 5. It is static and is never cleared here, so
    /// it outlives the menu that set it.
    /// </summary>
    static int DoJump;

    public void SetNewLevel()
    {
        if (DoJump != 0)
        {
            int ToLevel = 0;

            // Maps stages 1–5 to levels 2, 6, 24, 30 and 33; any other value sets nothing.
            if (DoJump == 1)
            {
                ToLevel = 2;
            }
            else if (DoJump == 2)
            {
                ToLevel = 6;
            }
            else if (DoJump == 3)
            {
                ToLevel = 24;
            }
            else if (DoJump == 4)
            {
                ToLevel = 30;
            }
            else if (DoJump == 5)
            {
                ToLevel = 33;
            }

            if (ToLevel == 0) return;

            // Game settings and active saved data are cleared before "currentLevel" is written, so
            // the jump starts from a clean state.
            PersistentScript.ClearGameSettingsStatic();
            NCPlayerPrefs.PurgeActiveData();
            NCPlayerPrefs.SetInt("currentLevel", ToLevel);
        }
    }

    void Awake()
    {
        if (VersionText)
        {
            // Awake runs before any click, so vNo keeps the label's authored text as the prefix
            // for the counter.
            vNo = VersionText.text;
            VersionText.text = vNo + "0";
        }
    }
}
