/*
 * Collects a username and password from two input fields and raises onLoginEvent with them when
 * Login is called; Awake only logs missing field references.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using TMPro;
using Logger = Pelrevel.Utils.Logging.Logger;

[System.Serializable]
public class LoginEvent : UnityEvent<string, string>
{
}

public class LoginController : MonoBehaviour
{
    [FormerlySerializedAs("OnLoginEvent")]
    public LoginEvent onLoginEvent = new LoginEvent();

    [SerializeField]
    private TMP_InputField username;

    [SerializeField]
    private TMP_InputField password;

    private void Awake()
    {
        if (username == null)
        {
            Logger.LogError(this, "username not set!");
        }

        if (password == null)
        {
            Logger.LogError(this, "password not set!");
        }
    }

    public void Login()
    {
        // Only the username is logged; the password goes solely to event listeners.
        Logger.Log(this, " Login using username: " + username.text);
        onLoginEvent.Invoke(username.text, password.text);
    }
}
