/*
 * Fades this object's CanvasGroup from 0 to 1 over TimeToFadeIn, holds full alpha for TimeToStay,
 * then fades to 0 over TimeToDisappear, timed from Start; with no CanvasGroup it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeInAndOutObject : MonoBehaviour {

    public float TimeToFadeIn;
    public float TimeToStay;
    public float TimeToDisappear;

    float timer;

    CanvasGroup cg;

    void Start()
    {
        cg = gameObject.GetComponent<CanvasGroup>();
        if (cg)
        {
            timer = 0f;
            cg.alpha = 0f;
        }
    }

    void Update()
    {
        if (cg)
        {
            timer += Time.deltaTime;

            if (timer < TimeToFadeIn)
            {
                // With in=1, stay=2, out=1: at t=0.5 alpha is 0.5, at t=2 it is 1, at t=3.5 it is
                // 0.5 and from t=5 it is 0.
                cg.alpha = timer / TimeToFadeIn;
            }
            else if (timer - TimeToFadeIn >= TimeToStay)
            {
                // With a TimeToDisappear of 0, this test fails and alpha drops straight to 0.
                if (timer - TimeToFadeIn - TimeToStay < TimeToDisappear)
                {
                    cg.alpha = 1f - ((timer - TimeToFadeIn - TimeToStay) / TimeToDisappear);
                }
                else
                {
                    cg.alpha = 0f;
                }
            }
            else
            {
                cg.alpha = 1f;
            }
        }
    }
}
