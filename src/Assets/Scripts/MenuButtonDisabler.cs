/*
 * Each frame, keeps this Button's interactable flag matching whether BackgroundEventsClass reports
 * that anything is blocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonDisabler : MonoBehaviour
{

    Button theB;

    void Start()
    {
        theB = gameObject.GetComponent<Button>();
    }

    void Update()
    {
        if (theB)
        {
            bool anyProblems = BackgroundEventsClass.AnythingIsBlocked();

            bool isInteractable = false;

            // IsInteractable also takes parent CanvasGroups into account, so under a
            // non-interactable group this writes true on every unblocked frame.
            if (theB.IsInteractable()) isInteractable = true;

            // The flag is written only when it has to change.
            if (isInteractable && anyProblems)
            {
                theB.interactable = false;
            }
            else if (!isInteractable && !anyProblems)
            {
                theB.interactable = true;
            }
        }

    }

}
