/*
 * Groups one adult's tax results, identified by PersonId: a single result before maintenance
 * payments and a list of results after them, one per tax year.
 */
using System.Collections.Generic;

namespace VelbeVik.Models.MaintenancePayments.V2
{
    public class AdultTaxesResults
    {
        public int PersonId { get; set; }

        public BeforeMaintenancePaymentsAdultTaxResults BeforeMaintenancePaymentsTaxResults { get; set; }
        public List<AfterMaintenancePaymentsAdultTaxYearResult> AfterMaintenancePaymentsTaxOverviewResults { get; set; } // One entry in the collection per year
    }
}
