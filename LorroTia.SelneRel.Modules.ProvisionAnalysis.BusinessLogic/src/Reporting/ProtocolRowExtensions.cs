using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting
{
    /// <summary>
    /// The short form of a row's column span the provision report sections use.
    /// </summary>
    internal static class ProtocolRowExtensions
    {
        /// <summary>
        /// Lets the row's first cell span the given number of columns; returns the row, so a span
        /// for a later cell can follow.
        /// </summary>
        public static ProtocolBlockTableRowColumnTableRow SetColSpan(this ProtocolBlockTableRowColumnTableRow row, int colSpan)
        {
            row.SetColSpan(colSpan, 0);
            return row;
        }
    }
}
