/*
 * Ends editing of the InputField on this object whenever the Submit button is released.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldHelperScript : MonoBehaviour {

    InputField _inputField;

    void Start()
    {
        _inputField = GetComponent<InputField>();
    }

    void Update()
    {
        // This is checked every frame, whether or not the field has focus.
        if (Input.GetButtonUp("Submit"))
        {
            _inputField.DeactivateInputField();
        }
    }
}
