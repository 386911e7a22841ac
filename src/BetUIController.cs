/*
 * Highlights one bet image in a row and forwards that image's Bet component through the shared
 * MouseActions onBetSelectedEvent, the same event raised when a Bet is clicked in the world.
 */
using Pelrevel.Roulette2D.Actions;
using Pelrevel.Roulette2D.Core;
using UnityEngine;
using UnityEngine.UI;
using Logger = Pelrevel.Utils.Logging.Logger;

public class BetUIController : MonoBehaviour
{
    [SerializeField]
    private Image[] images;

    private MouseActions _actionContainer;

    private void Awake()
    {
        if (images == null || images.Length == 0)
        {
            Logger.LogError(this, "Images not set.");
        }

        _actionContainer = FindObjectOfType<MouseActions>();
        if (_actionContainer == null)
        {
            Logger.LogError(this, "No MouseActions found.");
        }
    }

    public void OnImageSelected(int index)
    {
        // Out-of-range indexes are ignored, leaving the current highlight unchanged.
        if (index < 0 || index >= images.Length)
        {
            return;
        }

        // Every image goes back to scale one first, so only the newly selected image stays
        // enlarged at 1.5.
        ResetScales();

        images[index].rectTransform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
        _actionContainer.onBetSelectedEvent.Invoke(images[index].GetComponent<Bet>());
    }


    private void ResetScales()
    {
        foreach (var image in images)
        {
            image.rectTransform.localScale = Vector3.one;
        }
    }
}
