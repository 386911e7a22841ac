/*
 * Places a fixed group of chips across several board cells with one action. Awake totals how many
 * chips a press costs, and PlaceBets lays them out cell by cell, so the two must count the same
 * way for the betting state's balance deduction to match the chips shown.
 */
using System;
using UnityEngine;

namespace Pelrevel.Roulette2D.Core
{
    public class AnnouncedBetCell:MonoBehaviour
    {
        public int NumberOfChips { get; private set; }

        [Serializable]
        public class AnnouncedBetCellData
        {
            public Cell[] cells;
            public int noOfBetsToPlace = 1;
        }

        public enum Types
        {
            JeuZero,
            Voisins,
            Orphelins,
            Tiers,
            Neighbours
        }
        
        public Types type = Types.JeuZero;
        
        public AnnouncedBetCellData[] cellsData;

        private void Awake()
        {
            NumberOfChips = 0;
            foreach (AnnouncedBetCellData data in cellsData)
            {
                // Example: one entry of three cells at one bet each and another of two cells at
                // two bets each give 3 + 4 = 7 chips.
                NumberOfChips += data.noOfBetsToPlace * data.cells.Length;
            }
        }

        public void PlaceBets(int betValue)
        {
            foreach (AnnouncedBetCellData data in cellsData)
            {
                foreach (Cell c in data.cells)
                {
                    for (int i = 0; i < data.noOfBetsToPlace; i++)
                    {
                        c.PlaceBet(betValue);
                    }
                }
            }
        }
    }
}
