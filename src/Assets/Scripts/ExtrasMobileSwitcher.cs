using UnityEngine;
using UnityEngine.UI;

public class ExtrasMobileSwitcher : MonoBehaviour {

    public GameObject EnableOnMobile;
    public GameObject DisableOnMobile;
    public Text VersionText;
    public string vNo;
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

            if (!PersistentScript.AmazonKindle)
            {
                GameObject gcl = GameObject.Find("GameCenterLogo");
                if (gcl)
                {
                    gcl.SetActive(false);
                }

                GameObject bap = GameObject.Find("GameCircleLogo");
                if (bap)
                {
                    bap.SetActive(false);
                }
            }
            else
            {

                if (!GameCenterController.IsGameCenterActive())
                {
                    GameObject bap = GameObject.Find("GameCircleLogo");
                    if (bap)
                    {
                        bap.SetActive(false);
                    }
                }

                GameObject gcl = GameObject.Find("GameCenterLogo");
                if (gcl)
                {
                    gcl.SetActive(false);
                }

                GameObject gpv = GameObject.Find("GooglePlayGamesLogo");
                if (gpv)
                {
                    gpv.SetActive(false);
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
        if (PersistentScript.GetLoadedLevel() == 0)
        {
            clickCounter++;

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

    static int DoJump;

    public void SetNewLevel()
    {
        if (DoJump != 0)
        {
            int theJump = DoJump;

            int ToLevel = 0;

            if (theJump == 1)
            {
                ToLevel = 2;
            }
            else if (theJump == 2)
            {
                ToLevel = 6;
            }
            else if (theJump == 3)
            {
                ToLevel = 24;
            }
            else if (theJump == 4)
            {
                ToLevel = 30;
            }
            else if (theJump == 5)
            {
                ToLevel = 33;
            }

            if (ToLevel == 0) return;

            PersistentScript.ClearGameSettingsStatic();
            NCPlayerPrefs.PurgeActiveData();
            NCPlayerPrefs.SetInt("currentLevel", ToLevel);
        }
    }

    void Awake()
    {
        if (VersionText)
        {
            vNo = VersionText.text;
            VersionText.text = vNo + "0";
        }
    }
}
