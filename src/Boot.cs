/*
 * Stores an externally supplied auth code as the network access token, then loads the game scene.
 */
using Pelrevel.Roulette.Networking;
using Pelrevel.Roulette2D.Constants;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Boot : MonoBehaviour
{
    public void Authenticate(string authString)
    {
        NetworkHelper.LoginUsingAuthCode(authString);
        SceneManager.LoadScene(Scenes.GameScene);
    }
}
