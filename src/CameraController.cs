/*
 * Switches among three camera objects so that exactly one is active, starting on the main camera.
 * Each Switch method first deactivates all three and then activates its own.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private GameObject mainCamera;

    [SerializeField]
    private GameObject bettingCamera;

    [SerializeField]
    private GameObject wheelCamera;
    
    // Start is called before the first frame update
    void Start()
    {
        SwitchToMain();
    }

    public void SwitchToMain()
    {
        DisableAll();
        mainCamera.SetActive(true);
    }

    public void SwitchToBetting()
    {
        DisableAll();
        bettingCamera.SetActive(true);
    }

    public void SwitchToWheel()
    {
        DisableAll();
        wheelCamera.SetActive(true);
    }

    private void DisableAll()
    {
        mainCamera.SetActive(false);
        bettingCamera.SetActive(false);
        wheelCamera.SetActive(false);
    }
}
