/*
 * Shows the login, home or register panel and routes login and registration requests to
 * NetworkHelper. Start reads a stored IsLoggedIn flag to choose between the login and home panels.
 * A successful login switches to the home panel. A successful registration immediately logs in
 * with the new email and password.
 */
using Pelrevel.Roulette.Networking;
using Pelrevel.Roulette2D.Constants;
using UnityEngine;
using UnityEngine.SceneManagement;
using Logger = Pelrevel.Utils.Logging.Logger;

public class MainMenuController : MonoBehaviour
{
    [SerializeField]
    private GameObject loginPanel;

    [SerializeField]
    private GameObject homePanel;

    [SerializeField]
    private GameObject registerPanel;

    private bool _isLoggedIn;

    private void Start()
    {
        // Any nonzero stored value counts as logged in; a missing key defaults to 0, which shows
        // the login panel.
        _isLoggedIn = PlayerPrefs.GetInt("IsLoggedIn", 0) != 0;
        Init();
    }

    private void Init()
    {
        HideAllPanels();
        if (!_isLoggedIn)
        {
            loginPanel.SetActive(true);
            return;
        }

        homePanel.SetActive(true);
    }

    private void OnLoginFailed()
    {
        // Leaves the visible panels unchanged.
        _isLoggedIn = false;
    }

    private void OnLoginSucceeded()
    {
        HideAllPanels();
        homePanel.SetActive(true);
        _isLoggedIn = true;
    }

    private void OnRegisterUserFailed()
    {
        Logger.Log(this, "User could not be created.");
    }

    private void OnRegisterUserSucceeded(string email, string password)
    {
        Logger.Log(this, "User created successfully.");
        // The email doubles as the username for the login request.
        OnLogin(email, password);
    }

    public void HideAllPanels()
    {
        loginPanel.SetActive(false);
        homePanel.SetActive(false);
        registerPanel.SetActive(false);
    }

    public void OnLogin(string username, string password)
    {
        Logger.Log(this, "username:\"" + username + "\"");
        NetworkHelper.LoginUser(username, password)
            .Then(_ => OnLoginSucceeded())
            .Catch(_ => OnLoginFailed());
    }

    public void OnRegisterUser(string email, string displayName, string password)
    {
        // NetworkHelper takes the display name first, so the arguments are reordered here.
        NetworkHelper.RegisterUser(displayName, email, password)
            .Then(_ => OnRegisterUserSucceeded(email, password))
            .Catch(_ => OnRegisterUserFailed());
    }

    public void OnPlayGame()
    {
        SceneManager.LoadScene(Scenes.GameScene);
    }
}
