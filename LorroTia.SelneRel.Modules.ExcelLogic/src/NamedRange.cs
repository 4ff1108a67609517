using System;
using System.Collections.Generic;

namespace LorroTia.SelneRel.Modules.ExcelLogic
{
    /// <summary>
    /// The values of one named range of a workbook, as the main program and the add-in exchange them
    /// (binary serialized): the name, the sheet it is scoped to, and its cells.
    /// </summary>
    [Serializable]
    public class NamedRange
    {
        public NamedRange(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        /// <summary>The code name of the worksheet the name belongs to; null for a workbook name.</summary>
        public string Scope { get; set; }

        /// <summary>When set, the values go only to the name on the sheet given by <see cref="Scope"/>.</summary>
        public bool UseScope { get; set; }

        /// <summary>The cells, relative to the top left cell of the range.</summary>
        public List<Cell> Cells { get; } = new List<Cell>();
    }
}
