namespace VelbeVik.Models.MaintenancePayments.V2
{
    /// <summary>
    /// Receiver's budget in one phase, including the maintenance received.
    /// </summary>
    public class PhaseResultReceiver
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
        public decimal MaintenancePaymentMonthly { get; set; }

        public decimal IncomeAfterMaintenancePaymentMonthly { get; set; }
        /// <summary>
        /// Yearly value derived from the monthly one.
        /// </summary>
        public decimal IncomeAfterMaintenancePaymentYearly { get; set; }
    }
}
