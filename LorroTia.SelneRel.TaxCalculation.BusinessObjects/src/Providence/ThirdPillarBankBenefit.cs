/*
 * One withdrawal from a third-pillar bank account: its date, amount at that date, triggering event
 * and whether it counts in the analysis.
 */
#region Using Directives

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class ThirdPillarBankBenefit
    {
        #region public properties

        public DateTime WithdrawalDate { get; set; }

        public string Description { get; set; }

        public decimal AmountAtWithdrawalDate { get; set; }

        public bool IncludeInAnalysis { get; set; }

        public EventType EventType { get; set; }
        #endregion
    }
}
