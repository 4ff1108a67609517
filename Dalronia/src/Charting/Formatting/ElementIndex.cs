using System.Collections.Generic;
using Dalronia.Publishing;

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
        public Dictionary<int, DocumentElement2> IndexElements(DocumentElement2 row)
        {
            // Keys run 0..n-1 in the order formula cells appear. Other cells are skipped, so a key
            // is not a column index.
            Dictionary<int, DocumentElement2> result = new Dictionary<int, DocumentElement2>();
            int count = 0;

            // Cycle through each CELL object in the current ROW
            foreach (DocumentElement2 cell in row.Children3)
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
