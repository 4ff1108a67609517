/*
 * Holds the totals for one performance and the results of each of its person groups. It is the
 * element type listed by EngagementResults.
 */
using System.Collections.Generic;

namespace VelbeVik.Interface
{
    public class PerformanceResults
    {
        public PerformanceResults() { }

        /// <summary>
        /// Chains to the empty parameterless constructor and then copies the arguments;
        /// personGroups is stored in PersonGroupsResults.
        /// </summary>
        public PerformanceResults(int performanceId, decimal totalAmount, decimal totalTaxes, decimal totalAmountWithoutTaxes, IList<PersonGroupResults> personGroups) : this()
        {
            PerformanceId = performanceId;
            TotalAmount = totalAmount;
            TotalTaxes = totalTaxes;
            TotalAmountWithoutTaxes = totalAmountWithoutTaxes;
            PersonGroupsResults = personGroups;
        }

        public int PerformanceId { get; set; }

        public decimal TotalAmount { get; set; }

        public decimal TotalTaxes { get; set; }

        public decimal TotalAmountWithoutTaxes { get; set; }

        public IList<PersonGroupResults> PersonGroupsResults { get; set; }
    }
}
