/*
 * Collects an email, display name and password from three input fields and raises
 * onRegisterUserEvent with them when OnRegisterUser is called; Awake only logs which field
 * references are missing.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Logger = Pelrevel.Utils.Logging.Logger;

[System.Serializable]
public class RegisterUserEvent : UnityEvent<string, string, string>
{
}

public class RegisterUIController : MonoBehaviour
{
    [FormerlySerializedAs("OnRegisterUserEvent")]
    public RegisterUserEvent onRegisterUserEvent = new RegisterUserEvent();

    [SerializeField]
    private TMP_InputField emailField;

    [SerializeField]
    private TMP_InputField displayNameField;

    [SerializeField]
    private TMP_InputField passwordField;

    private void Awake()
    {
        if (emailField == null)
        {
            Logger.LogError(this, "emailField not set!");
        }

        if (displayNameField == null)
        {
            Logger.LogError(this, "displayNameField not set!");
        }

        if (passwordField == null)
        {
            Logger.LogError(this, "passwordField not set!");
        }
    }

    public void OnRegisterUser()
    {
        // The argument order is email, display name, password, matching
        // MainMenuController.OnRegisterUser.
        onRegisterUserEvent.Invoke(emailField.text, displayNameField.text, passwordField.text);
    }
}
