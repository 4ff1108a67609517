/*
 * Pairs a deduction type with its result as a CantonFederal value; DeductionResult starts as a new
 * instance, so it is not null by default.
 */
using VelbeVik.Models.Common;
using VelbeVik.Models.MaintenancePayments.V2.Enums;

namespace VelbeVik.Models.MaintenancePayments.V2
{
    public class IncomeDeductionResult
    {
        public MaintenancePaymentDeductionType DeductionType { get; set; }
        public CantonFederal DeductionResult { get; set; } = new CantonFederal();
    }
}
