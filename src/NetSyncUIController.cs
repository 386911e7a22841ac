/*
 * Shows a panel while a NetworkHelper request is in flight and hides it when the request ends or
 * fails.
 */
using Pelrevel.Roulette.Networking;
using UnityEngine;

public class NetSyncUIController : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;

    private void Awake()
    {
        if (panel == null)
        {
            Pelrevel.Utils.Logging.Logger.LogError(this, "panel should not be null.");
        }

        // Kept across scene loads so the panel keeps reacting to requests made from later scenes.
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        panel.SetActive(false);
        NetworkHelper.OnRequestStartedEvent.AddListener(() => panel.SetActive(true));
        NetworkHelper.OnRequestEndedEvent.AddListener(() => panel.SetActive(false));
    }
}
