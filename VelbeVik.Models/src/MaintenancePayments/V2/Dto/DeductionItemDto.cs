/*
 * One deduction entry: a deduction category paired with its decimal amount, with no Id.
 */
using VelbeVik.Models.MaintenancePayments.V2.Enums;

namespace VelbeVik.Models.MaintenancePayments.V2.Dto
{
    public class DeductionItemDto
    {
        public MaintenancePaymentDeductionType DeductionType { get; set; }
        public decimal Amount { get; set; }
    }
}
