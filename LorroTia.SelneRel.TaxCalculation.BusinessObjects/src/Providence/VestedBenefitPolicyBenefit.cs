/*
 * One benefit of a vested benefit policy: dates, triggering event, optional benefit type, amount
 * and capital flag.
 */
#region Using Directives

using System;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class VestedBenefitPolicyBenefit
    {
        #region public properties

        public DateTime StartDate { get; set; }

        /// <summary>
        /// Null means no end date is set; StartDate is not nullable and reads as DateTime.MinValue
        /// when never set.
        /// </summary>
        public DateTime? EndDate { get; set; }

        public EventType EventType { get; set; }

        /// <summary>
        /// Null when the policy does not say which benefit it is.
        /// </summary>
        public BenefitType? BenefitType { get; set; }

        public decimal Amount { get; set; }

        public bool IsCapital { get; set; }

        #endregion
    }
}
