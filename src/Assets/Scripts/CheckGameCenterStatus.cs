/*
 * Dims the Image ToEnOrDisable to half alpha when GameCenterController reports Game Center
 * inactive at Start, then rechecks every 20th frame from Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckGameCenterStatus : MonoBehaviour
{
    public float Delay = 10f;
    public Image ToEnOrDisable;

    private bool isEnabled;
    private int twenCounter;

    void Start()
    {
        if (ToEnOrDisable)
        {
            if (!GameCenterController.IsGameCenterActive())
            {
                // isEnabled is set only here, so Check keeps choosing its branch from the state
                // seen at Start.
                isEnabled = false;

                Color tempc = ToEnOrDisable.color;
                tempc.a = 0.5f;
                ToEnOrDisable.color = tempc;
            }
            else
            {
                isEnabled = true;
            }
        }
    }

    void Check()
    {
        if (isEnabled)
        {
            // The image is dimmed only while Game Center reads inactive and
            // GameCenterStillActiveStatic is true at the same time.
            if (!GameCenterController.IsGameCenterActive() && GameCenterController.GameCenterStillActiveStatic())
            {
                Color tempc = ToEnOrDisable.color;
                tempc.a = 0.5f;
                ToEnOrDisable.color = tempc;
            }
        }
        else
        {
            // When Game Center was inactive at Start, every check sets alpha back to 1.
            Color tempc = ToEnOrDisable.color;
            tempc.a = 1f;
            ToEnOrDisable.color = tempc;
        }
    }

    void Update()
    {
        if (ToEnOrDisable)
        {
            twenCounter++;
            // At 60 frames per second this runs Check about three times a second.
            if (twenCounter % 20 == 0)
            {
                Check();
            }
        }
    }
}
