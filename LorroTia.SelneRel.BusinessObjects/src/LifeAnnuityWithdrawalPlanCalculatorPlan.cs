/*
 * Holds the inputs of one plan: capital values with their years and yield, a possibly deferred
 * life annuity with start year and rate, and the withdrawal plan's duration, yield and yearly
 * value.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class LifeAnnuityWithdrawalPlanCalculatorPlan : IBusinessObject
    {
        public int Id { get; set; }
        public int LifeAnnuityWithdrawalPlanCalculatorId { get; set; }
        public bool IsLeading { get; set; }
        public LifeAnnuityWithdrawalPlanCalculationTargetType CalculationTarget { get; set; }
        public int CapitalStartYear { get; set; }
        public decimal CapitalStartValue { get; set; }
        public int CapitalPlanYear { get; set; }
        public decimal CapitalPlanValue { get; set; }
        public decimal CapitalYield { get; set; }
        public bool IsLifeAnnuityDeferred { get; set; }
        public int LifeAnnuityStartYear { get; set; }
        public decimal LifeAnnuityRate { get; set; }
        public decimal WithdrawalPlanDuration { get; set; }
        public decimal WithdrawalPlanYield { get; set; }
        /// <summary>
        /// This is an int while the neighbouring amounts are decimals. Assigning a decimal here
        /// needs an explicit cast, which drops the fraction: 1234.9 becomes 1234.
        /// </summary>
        public int WithdrawalPlanYearlyValue { get; set; }
    }
}
