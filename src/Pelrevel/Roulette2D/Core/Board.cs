/*
 * Holds every betting cell on the table, grouped by kind, resets them all between rounds, and
 * collects every cell that covers a given number. Lookups start from the straight-number cell. Its
 * neighbours are added, then the street, six-line, range and row cells that contain the number,
 * and then the odd/even and red/black cells.
 */
using System.Linq;
using Pelrevel.Roulette.Utils;
using Pelrevel.Utils.Logging;
using UnityEngine;
using Logger = Pelrevel.Utils.Logging.Logger;

namespace Pelrevel.Roulette2D.Core
{
    public class Board : MonoBehaviour
    {
        [SerializeField] private Cell[] straightCells;
        [SerializeField] private Cell[] edgeCells;
        [SerializeField] private Cell[] streetCells;
        [SerializeField] private Cell[] sixLaneCells;
        [SerializeField] private Cell[] rangeCells;
        
        [SerializeField] private Cell oddCell;
        [SerializeField] private Cell evenCell;
        [SerializeField] private Cell redCell;
        [SerializeField] private Cell blackCell;

        [SerializeField] private Cell[] rowCells;
        
        
        private void Awake()
        {
            // This is only logged, so a board with no straight cells still runs but every lookup
            // returns null.
            if (straightCells == null || straightCells.Length == 0)
            {
                Logger.LogError(this, "no straightCells added.");
            }
        }

        public void Init()
        {
            // The null-conditional calls skip unassigned arrays, while the four single cells are
            // called directly.
            straightCells?.ResetCells();
            edgeCells?.ResetCells();
            streetCells?.ResetCells();
            sixLaneCells?.ResetCells();
            rangeCells?.ResetCells();
            
            oddCell.Init();
            evenCell.Init();
            redCell.Init();
            blackCell.Init();

            rowCells?.ResetCells();
        }
        
        public Cell GetCellWithValue(int value)
        {
            if (straightCells == null || straightCells.Length==0)
            {
                return null;
            }
            
            // If several straight cells share a value, the first in array order is returned.
            var cells = straightCells.Where(x => x.Value == value).ToArray();
            
            return !cells.Any() ? null : cells.First();
        }
        
        public Cell[] GetCellsWithValue(int value)
        {
            if (straightCells == null)
            {
                return null;
            }

            // This also covers an empty straight array, which GetCellWithValue answers with null.
            Cell main = GetCellWithValue(value);

            if (main==null)
            {
                return null;
            }

            // The straight cell comes first, followed by its own neighbours list.
            var cells = new System.Collections.Generic.List<Cell> {main};
            cells.AddRange(main.Neighbours);

            var boardStreetCells = streetCells?
                .Where(x => x.StreetValues.Contains(value))
                .ToList();

            var boardSixLaneCells = sixLaneCells?
                .Where(x => x.StreetValues.Contains(value))
                .ToList();
            
            var boardRangeCells = rangeCells?
                .Where(x => x.MinValue<=value && x.MaxValue>=value)
                .ToList();

            var boardRowCells = rowCells?
                .Where(x => x.StreetValues.Contains(value))
                .ToList();
            
            if (boardStreetCells != null)
            {
                cells.AddRange(boardStreetCells);
            }
            
            if (boardSixLaneCells != null)
            {
                cells.AddRange(boardSixLaneCells);
            }
            
            if (boardRangeCells != null)
            {
                cells.AddRange(boardRangeCells);
            }

            // 0 is neither odd nor even, red nor black.
            if (value != 0)
            {
                // Example: 7 adds the odd cell, and the red or black cell is picked from the
                // straight cell's own flag rather than from the number.
                cells.Add(value%2==0?evenCell:oddCell);
                cells.Add(main.RedBlackFlag?redCell:blackCell);
            }

            if (boardRowCells != null)
            {
                cells.AddRange(boardRowCells);
            }

            return cells.ToArray();
        }
    }
}
