/*
 * Groups the family phase intermediate results with two adults' after-maintenance tax year
 * results, one held in the Leading property and one in the Second.
 */
namespace VelbeVik.Calculations.MaintenancePayments.Model
{
    using System.Collections.Generic;
    using global::VelbeVik.Models.MaintenancePayments.V2;

    public class TaxYearResult
    {
        public List<FamilyPhaseIntermediateResult> FamilyPhaseResults { get; set; }

        public AfterMaintenancePaymentsAdultTaxYearResult AfterMaintenancePaymentsTaxYearResultLeading { get; set; }

        public AfterMaintenancePaymentsAdultTaxYearResult AfterMaintenancePaymentsTaxYearResultSecond { get; set; }
    }
}
