/*
 * Shows an integer amount with a rupee sign in the Text component on the same object, which Awake
 * caches.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Logger = Pelrevel.Utils.Logging.Logger;

namespace Pelrevel.Roulette.UI
{
    [RequireComponent(typeof(Text))]
    public class WealthUIController : MonoBehaviour
    {
        private Text _text;

        private void Awake()
        {
            _text = GetComponent<Text>();
        }

        public void UpdateText(int value)
        {
            Logger.Log(this, $"₹ {value}");
            _text.text = $"₹ {value}";
        }
    }
}
