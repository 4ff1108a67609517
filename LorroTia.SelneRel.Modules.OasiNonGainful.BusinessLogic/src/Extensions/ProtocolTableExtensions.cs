using System.Collections.Generic;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Extensions
{
    /// <summary>
    /// The short form of a table's head row the non-gainful report uses for its blocks.
    /// </summary>
    public static class ProtocolTableExtensions
    {
        /// <summary>
        /// Adds the head row of a table: its cells get the ids of their columns.
        /// </summary>
        public static ProtocolBlockTableRowColumnTableRow AddRow(this ProtocolBlockTableRowColumnTable table, List<ProtocolCell> headCells)
        {
            return table.AddRow(headCells, true);
        }
    }
}
