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

            bool alreadyDisabled2 = false;

            if (theB.IsInteractable()) alreadyDisabled2 = true;

            if (alreadyDisabled2 && anyProblems)
            {
                theB.interactable = false;
            }
            else if (!alreadyDisabled2 && !anyProblems)
            {
                theB.interactable = true;
            }
        }

    }

}
