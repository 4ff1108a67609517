using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;

namespace Providence.Calculation.Logic.Logic
{
    /// <summary>
    /// PeriodNumber is the index that LimitTables is looked up by.
    /// </summary>
    public class NumberedPeriod : PeriodBase
    {
        /// <summary>
        /// The chronological number of this period in the sequence of all periods
        /// </summary>
        public int PeriodNumber { get; set; }
    }
}
