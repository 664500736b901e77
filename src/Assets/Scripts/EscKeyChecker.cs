/*
 * On keyboard platforms, the first Escape press activates this object as if it were clicked,
 * through its Button or, with no Button, its ObjectInteractive.
 */
using UnityEngine;

public class EscKeyChecker : MonoBehaviour
{
    /// <summary>
    /// This private field, not the component's enabled property, is what Update tests.
    /// </summary>
    bool enabled;
    bool caught;

    void Start()
    {
        if (PersistentScript.KeyboardPlatform)
        {
            enabled = true;
        }
    }

    void Update()
    {
        if (enabled && !caught)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // caught makes Escape fire once per component lifetime.
                caught = true;

                UnityEngine.UI.Button thisButton = gameObject.GetComponent<UnityEngine.UI.Button>();
                if (thisButton)
                {
                    thisButton.onClick.Invoke();
                }
                else
                {

                    ObjectInteractive thisObj = gameObject.GetComponent<ObjectInteractive>();
                    if (thisObj)
                    {
                        // The event args and a hit at the object's own position copy a pressed
                        // touch on this object.
                        PositionAndNameEventArgs resultParam = new PositionAndNameEventArgs();
                        resultParam.Name = gameObject.name;
                        resultParam.ButtonPressed = true;
                        resultParam.ContinuousCoordinates = true;

                        RaycastHit hit = new RaycastHit();
                        hit.point = gameObject.transform.position;

                        thisObj.Touched(hit, resultParam);
                    }
                }
            }
        }
    }

}
