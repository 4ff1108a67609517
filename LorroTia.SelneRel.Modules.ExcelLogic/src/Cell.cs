using System;

namespace LorroTia.SelneRel.Modules.ExcelLogic
{
    /// <summary>
    /// One value of a <see cref="NamedRange"/>. Row and column count from the range's top left cell; a cell
    /// without both holds the value for every cell of the range that has none of its own.
    /// </summary>
    [Serializable]
    public class Cell
    {
        public Cell(object value, int? rowIndex = null, int? columnIndex = null)
        {
            Value = value;
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public object Value { get; set; }

        public int? RowIndex { get; set; }

        public int? ColumnIndex { get; set; }
    }
}
