/*
 * Holds an adult's totals before maintenance payments; Taxes starts as a new TaxDataResult, so it
 * is not null unless a caller sets it so.
 */
namespace VelbeVik.Models.MaintenancePayments.V2
{
    public class BeforeMaintenancePaymentsAdultTaxResults
    {
        public decimal TotalAssets { get; set; }
        public decimal TotalIncomes { get; set; }
        public decimal TotalDeductions { get; set; }
        public decimal TotalDebts { get; set; }

        public TaxDataResult Taxes { get; set; } = new TaxDataResult();
    }
}
