/*
 * Holds one tax year's figures for an adult after maintenance payments, splitting the payments by
 * tax relevance and the total tax by children's share.
 */
namespace VelbeVik.Models.MaintenancePayments.V2
{
    public class AfterMaintenancePaymentsAdultTaxYearResult
    {
        public int TaxYear { get; set; }

        public decimal PaymentsTaxRelevant { get; set; }
        public decimal PaymentsNonTaxRelevant { get; set; }

        public decimal TotalTax { get; set; }
        public decimal TaxShareChildren { get; set; }
        public decimal TaxWithoutChildrenShare { get; set; }
    }
}
