/*
 * A total of one TotalType on a due date, with amount, coverage ratio and gap, each also split
 * into accident and illness.
 */
#region Using Directives

using LorroTia.SelneRel.BusinessObjects.Provision;

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result
{
    [Serializable]
    public class Total
    {
        #region public properties

        public TotalType TotalType { get; set; }

        public DateTime DueDate { get; set; }

        public decimal Amount { get; set; }

        public decimal AmountAccident { get; set; }

        public decimal AmountIllness { get; set; }

        /// <summary>
        /// Coverage ratios and gaps are stored values; this type does not compute them from Amount.
        /// </summary>
        public decimal CoverageRatio { get; set; }

        public decimal CoverageRatioAccident { get; set; }

        public decimal CoverageRatioIllness { get; set; }

        public decimal Gap { get; set; }

        public decimal GapAccident { get; set; }

        public decimal GapIllness { get; set; }

        #endregion
    }
}
