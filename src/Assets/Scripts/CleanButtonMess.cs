/*
 * Makes this object's Button act as if the pointer had left it.
 */
using UnityEngine;

public class CleanButtonMess : MonoBehaviour
{

    public void Clean()
    {
        UnityEngine.UI.Button wButton = gameObject.GetComponent<UnityEngine.UI.Button>();
        if (wButton)
        {
            // The synthetic pointer-exit event, built on the current EventSystem, resets the hover
            // state the button keeps from pointer-enter.
            UnityEngine.EventSystems.PointerEventData pEexit = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            wButton.OnPointerExit(pEexit);
        }

    }
}
