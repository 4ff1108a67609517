/*
 * One withdrawal from a vested benefit account: amount, withdrawal date, triggering event and
 * whether it counts in the analysis.
 */
#region Using Directives

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class VestedBenefitAccountBenefit
    {
        #region public properties

        public decimal AmountAtWithdrawalDate { get; set; }

        public DateTime WithdrawalDate { get; set; }

        public bool IncludeInAnalysis { get; set; }

        public EventType EventType { get; set; }
        #endregion
    }
}
