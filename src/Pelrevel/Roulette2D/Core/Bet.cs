/*
 * A selectable chip value: its serialized value is written to its label whenever it is enabled,
 * and it is read as the stake when a cell is bet on.
 */
using Pelrevel.Utils.Logging;
using TMPro;
using UnityEngine;
using Logger = Pelrevel.Utils.Logging.Logger;

namespace Pelrevel.Roulette2D.Core
{
    public class Bet : MonoBehaviour
    {
        [SerializeField] private int value;

        [SerializeField] private TMP_Text text;

        public int Value => value;

        private void OnEnable()
        {
            if (text == null)
            {
                Logger.LogError(this, "text not set.");
            }
            
            text.text = value.ToString();
        }
    }
}
