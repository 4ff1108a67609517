using System.Collections.Generic;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Extensions
{
    /// <summary>
    /// Short forms of the protocol table calls the non-gainful report makes for its blocks.
    /// </summary>
    public static class ProtocolTableExtensions
    {
        /// <summary>
        /// Adds a block's table; each of the report's tables opens with a head row.
        /// </summary>
        public static ProtocolBlockTableRowColumnTable AddTable(this ProtocolBlockTableRow row, TableStyleType tableStyleType)
        {
            return row.AddTable(tableStyleType, true);
        }

        /// <summary>
        /// Adds the head row of a table: its cells get the ids of their columns.
        /// </summary>
        public static ProtocolBlockTableRowColumnTableRow AddRow(this ProtocolBlockTableRowColumnTable table, List<ProtocolCell> headCells)
        {
            return table.AddRow(headCells, true);
        }
    }
}
