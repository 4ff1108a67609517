/*
 * One debt entry in maintenance-payment input: a debt category and its amount.
 */
using VelbeVik.Models.MaintenancePayments.V2.Enums;

namespace VelbeVik.Models.MaintenancePayments.V2.Dto
{
    public class DebtItemDto
    {
        public MaintenancePaymentDebtType DebtType { get; set; }
        public decimal Amount { get; set; }
    }
}
