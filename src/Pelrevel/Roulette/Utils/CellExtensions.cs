/*
 * Reinitialises every cell in a sequence by calling Init on each one in order.
 */
using System.Collections.Generic;
using Pelrevel.Roulette2D.Core;

namespace Pelrevel.Roulette.Utils
{
    public static class CellExtensions
    {
        public static void ResetCells(this IEnumerable<Cell> cells)
        {
            foreach (var cell in cells)
            {
                cell.Init();
            }
        }
    }
}
