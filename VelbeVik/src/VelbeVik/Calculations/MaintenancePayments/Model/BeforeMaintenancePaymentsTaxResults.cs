/*
 * Pairs the per-adult tax results before maintenance payments, one for the leading adult and one
 * for the second, so that both travel together as one object. The properties wrap their fields
 * with no logic, and either result stays null until it is assigned.
 */
using VelbeVik.Models.MaintenancePayments.V2;

namespace VelbeVik.Calculations.MaintenancePayments.Model
{
    public class BeforeMaintenancePaymentsTaxResults
    {
        private BeforeMaintenancePaymentsAdultTaxResults _beforeMaintenancePaymentsTaxResultsLeading;
        private BeforeMaintenancePaymentsAdultTaxResults _beforeMaintenancePaymentsTaxResultsSecond;

        public BeforeMaintenancePaymentsAdultTaxResults BeforeMaintenancePaymentsTaxResultsLeading
        {
            get => _beforeMaintenancePaymentsTaxResultsLeading;
            set => _beforeMaintenancePaymentsTaxResultsLeading = value;
        }

        public BeforeMaintenancePaymentsAdultTaxResults BeforeMaintenancePaymentsTaxResultsSecond
        {
            get => _beforeMaintenancePaymentsTaxResultsSecond;
            set => _beforeMaintenancePaymentsTaxResultsSecond = value;
        }
    }
}
