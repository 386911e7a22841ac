/*
 * Keeps the player's balance and raises an event whenever it changes. Each round it also records
 * the opening balance and draws the winning number.
 */
using System;
using Pelrevel.Utils.Maths;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Pelrevel.Roulette2D.Core
{
    [Serializable]
    public class TotalWealthUpdatedEvent : UnityEvent<int>
    {
    }
    public class GameDataManager : MonoBehaviour
    {
        private int _totalWealth;

        public int WinningNumber { get; private set; }

        public int WealthAtSessionStart { get; private set; }

        [FormerlySerializedAs("OnTotalWealthUpdatedEvent")]
        public TotalWealthUpdatedEvent onTotalWealthUpdatedEvent = new TotalWealthUpdatedEvent();

        public int TotalWealth
        {
            get => _totalWealth;
            set
            {
                // Assigning the current value raises nothing, e.g. a starting wealth of 0 assigned
                // over the initial 0 never notifies listeners.
                if (_totalWealth == value)
                {
                    return;
                }

                _totalWealth = value;

                onTotalWealthUpdatedEvent.Invoke(value);
            }
        }

        public void Init()
        {
            // This snapshot is taken before any bets are deducted, since Init runs from the idle
            // state.
            WealthAtSessionStart = TotalWealth;
            // Drawn once per round during Init, 0 to 36: the upper bound is exclusive.
            WinningNumber = RandomNumbers.GenerateRandomInt(0, 37);
        }
    }
}
