/*
 * Gives this object focus in the current EventSystem at Start and on every enable. With
 * CheckForJoysticks set, focus is given only when a joystick is found.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MakeButtonActive : MonoBehaviour
{
    public bool CheckForJoysticks;

    void Start()
    {
        if (CheckForJoysticks)
        {
            if (NCConsoleInputModule.JoysticksFound())
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    /// <summary>
    /// On first activation OnEnable runs before Start, so focus is set twice then.
    /// </summary>
    public void OnEnable()
    {
        if (CheckForJoysticks) {
            if (NCConsoleInputModule.JoysticksFound())
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
}
