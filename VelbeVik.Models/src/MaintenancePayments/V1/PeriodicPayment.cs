using System;
using VelbeVik.Models.MaintenancePayments.V1.Dto;

namespace VelbeVik.Models.MaintenancePayments.V1
{
    /// <summary>
    /// The part of a maintenance payment that falls into one tax year.
    /// </summary>
    public class PeriodicPayment
    {
        public PeriodicPayment(DateTime periodStartDate, DateTime periodEndDate, decimal periodTotalAmount)
        {
            PeriodStartDate = periodStartDate;
            PeriodEndDate = periodEndDate;
            PeriodTotalAmount = periodTotalAmount;
        }

        /// <summary>
        /// Get-only: set once in the constructor, so a part's period and total never change after
        /// creation.
        /// </summary>
        public DateTime PeriodStartDate { get; }
        public DateTime PeriodEndDate { get; }
        public decimal PeriodTotalAmount { get; }
    }

    /// <summary>
    /// The part of an adult's maintenance payment in one tax year, with the receiver's other net
    /// income over the same part.
    /// </summary>
    public class PeriodicPaymentPerson : PeriodicPayment
    {
        public PeriodicPaymentPerson(MaintenancePaymentPersonDto maintenancePayment, DateTime periodStartDate, DateTime periodEndDate, decimal periodTotalAmount, decimal periodTotalAdditionalNetIncome)
            : base(periodStartDate, periodEndDate, periodTotalAmount)
        {
            MaintenancePayment = maintenancePayment;
            PeriodTotalAdditionalNetIncome = periodTotalAdditionalNetIncome;
        }

        /// <summary>
        /// Refers to the same DTO object that was passed in, so changes made to that DTO also show
        /// here.
        /// </summary>
        public MaintenancePaymentPersonDto MaintenancePayment { get; }
        public decimal PeriodTotalAdditionalNetIncome { get; }
    }

    /// <summary>
    /// A child's maintenance in one tax year; until the child is of age it is taxed at the receiver.
    /// </summary>
    public class PeriodicPaymentChild : PeriodicPayment
    {
        public PeriodicPaymentChild(ChildDto child, MaintenancePaymentDto maintenancePayment, DateTime periodStartDate, DateTime periodEndDate, decimal periodTotalAmount, bool isTaxRelevantForReceiver)
            : base(periodStartDate, periodEndDate, periodTotalAmount)
        {
            Child = child;
            MaintenancePayment = maintenancePayment;
            IsTaxRelevantForReceiver = isTaxRelevantForReceiver;
        }

        public ChildDto Child { get; }
        public MaintenancePaymentDto MaintenancePayment { get; }
        /// <summary>
        /// Taken as given by the caller; true when this part counts in the receiver's taxes.
        /// </summary>
        public bool IsTaxRelevantForReceiver { get; }
    }
}
