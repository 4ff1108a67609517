/*
 * One payout of a financial asset: an amount, whether it is a lump sum, its dates and the events
 * that trigger it.
 */
#region Using Directives

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class FinancialAssetBenefit

    {
        #region public properties

        public decimal Amount { get; set; }

        public bool IsCapital { get; set; }
        
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Null means no end date is set.
        /// </summary>
        public DateTime? EndDate { get; set; }

        public EventType Events { get; set; }

        #endregion
    }
}
