// Lines of a data-table data block, written from the one method that builds them, the optimal-contribution
// lines of ProvisionAnalysisBasicDataBlock.OptimalContributionEstimation.cs: each typed line turns into a line of cell values in column order.
using System.Collections.Generic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.DataBlock
{
    internal class DataTableDataBlockLine(params object[] values)
    {
        public IReadOnlyList<object> Values { get; } = values;
    }

    internal class IntegerMoneyDateTableDataBlockLine(int number, decimal money, int date, int? count, decimal? amount)
    {
        public DataTableDataBlockLine ToIDataBlockLine() => new DataTableDataBlockLine(number, money, date, count, amount);
    }

    internal class IntegerDateTableDataBlockLine(int number, int date, int count)
    {
        public DataTableDataBlockLine ToIDataBlockLine() => new DataTableDataBlockLine(number, date, count);
    }
}
