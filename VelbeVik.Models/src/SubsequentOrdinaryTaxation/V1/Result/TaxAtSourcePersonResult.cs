using System.Collections.Generic;

namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result
{
    /// <summary>
    /// Tax at source for one person over the year, with a monthly breakdown where one was
    /// calculated.
    /// </summary>
    public class TaxAtSourcePersonResult
    {
        public decimal Taxes { get; set; }
        public bool? HasThirteenthMonthsWages { get; set; } // not mandatory
        public decimal? GrossWagesYearly { get; set; }  // not mandatory, if calculated based off a single month instead
        public string Tariff { get; set; }

        /// <summary>
        /// Filled only when the calculation was done month by month.
        /// </summary>
        public List<TaxAtSourceMonthResult> TaxAtSourceMonthResults { get; set; }
    }
}
