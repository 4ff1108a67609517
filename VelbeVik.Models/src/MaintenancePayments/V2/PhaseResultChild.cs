namespace VelbeVik.Models.MaintenancePayments.V2
{
    /// <summary>
    /// Needs and maintenance of one child in one phase.
    /// </summary>
    public class PhaseResultChild
    {
        public int PhaseId { get; set; } // Id of the corresponding phase entered by the user
        public int ChildId { get; set; }

        // Income
        public decimal ChildAllowance { get; set; }

        // Expenses
        public LivingCostsChildResult LivingCostsMonthlyLeading { get; set; }
        public LivingCostsChildResult LivingCostsMonthlySecond { get; set; }

        /// <summary>
        /// Part of the receiver's taxes put on this child.
        /// </summary>
        public decimal TaxesReceiverMonthly { get; set; }
        public decimal TotalLivingCostsLeadingMonthly { get; set; }
        public decimal TotalLivingCostsSecondMonthly { get; set; }
        /// <summary>
        /// Sum of the leading and second totals.
        /// </summary>
        public decimal TotalLivingCostsLeadingAndSecondMonthly { get; set; }

        public decimal OverplusMonthly { get; set; }
        public decimal NeedMonthly { get; set; }
        /// <summary>
        /// Part of the need that the receiver carries.
        /// </summary>
        public decimal NeedReceiverMonthly { get; set; }

        // Allocation
        /// <summary>
        /// Actually contribution not before maintenance payment, but the monthly maintenance payment
        /// </summary>
        public decimal MaintenancePaymentMonthly { get; set; }

        public decimal IncomeAfterMaintenancePaymentMonthly { get; set; }
        public decimal IncomeAfterMaintenancePaymentYearly { get; set; }

    }
}
