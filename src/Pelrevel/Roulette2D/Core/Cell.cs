/*
 * Represents one betting spot: it accumulates the chips placed on it, mirrors the running total on
 * its IPlacedBet display and reports the payout for that total. Which inspector fields apply
 * depends on payoutType, and Board reads the number, neighbour, street, range and colour data to
 * collect the cells covering a number.
 */
using System;
using Pelrevel.Utils.Logging;
using MyBox;
using UnityEngine;
using Logger = Pelrevel.Utils.Logging.Logger;

namespace Pelrevel.Roulette2D.Core
{
    [Serializable] public class CellCollection : CollectionWrapper<Cell> { }
    [Serializable] public class IntCollection : CollectionWrapper<int> { }
    public class Cell : MonoBehaviour
    {
        [SerializeField] private int value;

        [SerializeField] private PayoutTypes payoutType;

        [SerializeField] private IPlacedBet placedBet;

        /// <summary>
        /// The ConditionalField attributes only control which fields the inspector shows for the
        /// chosen payout type; the getters below read the fields whatever the type.
        /// </summary>
        [ConditionalField(nameof(payoutType),false, PayoutTypes.Straight)]
        [SerializeField] private CellCollection neighbours;

        [ConditionalField(nameof(payoutType),false, PayoutTypes.Street, PayoutTypes.SixLane, PayoutTypes.Basket, PayoutTypes.Columns)]
        [SerializeField] private IntCollection streetValues;
        
        [ConditionalField(nameof(payoutType), false, PayoutTypes.Dozens, PayoutTypes.LowHig)]
        [SerializeField] private int minValue;

        [ConditionalField(nameof(payoutType), false, PayoutTypes.Dozens, PayoutTypes.LowHig)]
        [SerializeField] private int maxValue;

        [ConditionalField(nameof(payoutType),false, PayoutTypes.OddEven, PayoutTypes.RedBlack)]
        [SerializeField] private bool flag;

        /// <summary>
        /// Total staked on this cell in the current round; Init zeroes it and PlaceBet adds to it.
        /// </summary>
        private int _betValue;

        public Cell()
        {
            placedBet = null;
            streetValues = null;
        }

        public Cell[] Neighbours => neighbours.Value;

        public int[] StreetValues => streetValues.Value;

        public int Value => value;

        /// <summary>
        /// Recomputed on every read from the current stake, so an empty cell pays 0.
        /// </summary>
        public int PayoutValue => CalculatePayout(payoutType, _betValue);

        public int MinValue => minValue;

        public int MaxValue => maxValue;

        public bool RedBlackFlag => flag;

        private void Awake()
        {
            if (placedBet == null)
            {
                Logger.LogError(this, "placedBet not set.");
            }

            if (payoutType == PayoutTypes.Straight)
            {
                // Straight cells take their number from the object name by dropping the first six
                // characters and the last one, e.g. a nine-character name yields Substring(6, 2).
                // int.Parse throws if what remains is not an integer, and a name shorter than
                // seven characters makes Substring throw.
                string name = gameObject.name.Substring(6, gameObject.name.Length - 7);
                value = int.Parse(name);   
            }
        }

        private void Start()
        {
            Init();
        }

        public void Init()
        {
            _betValue = 0;

            placedBet.SetActive(false);
        }

        /// <summary>
        /// Stakes add up, so two chips of 10 show 20 and pay on 20.
        /// </summary>
        public void PlaceBet(int betValue)
        {
            _betValue += betValue;

            if (!placedBet.IsActive())
            {
                placedBet.SetActive(true);
            }

            placedBet.UpdateValue(_betValue);
        }

        /// <summary>
        /// Returns winnings with the stake, which betting took off the balance, e.g. 10 on a straight
        /// gives 360. Even-money types return the stake twice.
        /// </summary>
        private static int CalculatePayout(PayoutTypes type, int betPlacedValue)
        {
            int payout = betPlacedValue;
            switch (type)
            {
                case PayoutTypes.Straight:
                    payout *= 35;
                    break;
                case PayoutTypes.Split:
                    payout *= 17;
                    break;
                case PayoutTypes.Street:
                case PayoutTypes.Trio:
                    payout *= 11;
                    break;
                case PayoutTypes.SixLane:
                    payout *= 5;
                    break;
                case PayoutTypes.Corner:
                    payout *= 8;
                    break;
                case PayoutTypes.Basket:
                    payout *= 6;
                    break;
                case PayoutTypes.Columns:
                case PayoutTypes.Dozens:
                    // Example: 10 on a dozen gives 20 plus the stake, 30.
                    payout *= 2;
                    break;
                case PayoutTypes.RedBlack:
                case PayoutTypes.OddEven:
                case PayoutTypes.LowHig:
                    break;
                default:
                    // Any payout type without a case here throws rather than paying the bare
                    // stake.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            return payout + betPlacedValue;
        }
    }
}
