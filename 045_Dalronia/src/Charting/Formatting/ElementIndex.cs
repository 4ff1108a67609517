using System.Collections.Generic;

namespace Dalronia.Charting.Formatting
{
    /// <summary>
    /// Indexes the formula cells of a single row.
    /// </summary>
    class ElementIndex
    {
        #region Public Methods

        /// <summary>
        /// Returns a dictionary containing the formula cells of the row: the key is the sequence number
        /// of the formula cell; the value is the cell element.
        /// </summary>
        public Dictionary<int, SheetElementCast> IndexElements(SheetElementCast row)
        {
            // Keys run 0..n-1 in the order formula cells appear. Other cells are skipped, so a key
            // is not a column index.
            Dictionary<int, SheetElementCast> result = new Dictionary<int, SheetElementCast>();
            int count = 0;

            // Cycle through each CELL object in the current ROW
            foreach (SheetElementCast cell in row.Children3)
            {
                // If the CELL is a formula cell then
                if (cell.NameId == 4877)
                {
                    // Store in our dictionary the CELL object and the current count of formula cells
                    result.Add(count, cell);
                    // The count advances only for matching cells, which keeps the keys contiguous.
                    count++;
                }
            }
            return result;
        }

        #endregion Public Methods
    }
}
