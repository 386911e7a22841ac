using Pelrevel.Roulette.Networking;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Boot : MonoBehaviour
{
    public void Authenticate(string authString)
    {
        NetworkHelper.LoginUsingAuthCode(authString);
        SceneManager.LoadScene("GameScene");
    }
}
