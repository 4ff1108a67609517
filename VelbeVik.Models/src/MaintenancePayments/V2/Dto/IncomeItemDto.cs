/*
 * One income entry: an income category paired with its decimal amount, with no Id.
 */
using VelbeVik.Models.MaintenancePayments.V2.Enums;

namespace VelbeVik.Models.MaintenancePayments.V2.Dto
{
    public class IncomeItemDto
    {
        public MaintenancePaymentIncomeType IncomeType { get; set; }
        public decimal Amount { get; set; }
    }
}
