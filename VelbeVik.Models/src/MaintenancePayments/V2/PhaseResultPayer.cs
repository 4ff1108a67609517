namespace VelbeVik.Models.MaintenancePayments.V2
{
    /// <summary>
    /// Payer's monthly budget in one phase; the payment shown is the total for all recipients.
    /// </summary>
    public class PhaseResultPayer
    {
        public int PhaseId { get; set; } // Id of the corresponding phase entered by the user

        // Incomes and Expenses
        public LivingCostsAdultResult LivingCostsMonthly { get; set; }
        public decimal TaxesMonthly { get; set; }
        public decimal TotalIncomeMonthly { get; set; }
        public decimal TotalLivingCostsMonthly { get; set; }

        // Results
        public decimal OverplusMonthly { get; set; }
        public decimal NeedMonthly { get; set; } // decimal that is always zero or positive (if it were negative, the value has changed to positive outside the Result-class)

        // Allocation
        public decimal IncomeAfterMaintenancePaymentMonthly { get; set; }
        public decimal IncomeAfterMaintenancePaymentYearly { get; set; }
        /// <summary>
        /// Actually contribution not before maintenance payment, but the monthly maintenance payment
        /// </summary>
        public decimal MaintenancePaymentTotalMonthly { get; set; }
    }
}
