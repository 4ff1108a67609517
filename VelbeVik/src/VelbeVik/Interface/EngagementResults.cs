/*
 * Holds the totals of one engagement together with the per-performance results that make it up.
 * The totals are taken as given and are not derived from the list.
 */
using System.Collections.Generic;

namespace VelbeVik.Interface
{
    public class EngagementResults
    {
        public EngagementResults() { }

        public EngagementResults(decimal totalAmount, decimal totalTaxes, decimal totalAmountWithoutTaxes,
            IList<PerformanceResults> performancesResults) : this()
        {
            TotalAmount = totalAmount;
            TotalTaxes = totalTaxes;
            TotalAmountWithoutTaxes = totalAmountWithoutTaxes;
            PerformancesResults = performancesResults;
        }

        public decimal TotalAmount { get; set; }

        public decimal TotalTaxes { get; set; }

        public decimal TotalAmountWithoutTaxes { get; set; }

        /// <summary>
        /// Stores the list reference passed to the constructor and stays null after the
        /// parameterless constructor.
        /// </summary>
        public IList<PerformanceResults> PerformancesResults { get; set; }
    }
}
