/*
 * Shows a cell's staked total on a 2D label, turning its own GameObject on and off to show or hide
 * the chip.
 */
using Pelrevel.Utils.Logging;
using TMPro;
using UnityEngine;
using Logger = Pelrevel.Utils.Logging.Logger;

namespace Pelrevel.Roulette2D.Core
{
    public class PlacedBet2D : IPlacedBet
    {
        [SerializeField] private TMP_Text text;

        private void Awake()
        {
            if (text == null)
            {
                Logger.LogError(this, "text not set.");
            }
        }

        public override void UpdateValue(int value)
        {
            text.text = value.ToString();
        }

        public override void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        public override bool IsActive()
        {
            // activeInHierarchy is false whenever a parent is inactive, even after SetActive(true)
            // on this object.
            return gameObject.activeInHierarchy;
        }
    }
}
