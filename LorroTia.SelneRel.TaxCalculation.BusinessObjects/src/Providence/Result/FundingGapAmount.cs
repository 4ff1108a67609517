/*
 * A gap given as capital and as pension, each in total and split by accident and illness, with a
 * flag per split.
 */
#region Using Directives

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result
{
    [Serializable]
    public class FundingGapAmount
    {
        #region public properties

        public decimal Capital { get; set; }

        public decimal CapitalAccident { get; set; }

        public decimal CapitalIllness { get; set; }

        public decimal Pension { get; set; }

        public decimal PensionAccident { get; set; }

        public decimal PensionIllness { get; set; }

        /// <summary>
        /// Flags are stored apart from the amounts; nothing here sets HasGap from Capital or
        /// Pension, so both must be set consistently by the caller.
        /// </summary>
        public bool HasGap { get; set; }

        public bool HasGapAccident { get; set; }

        public bool HasGapIllness { get; set; }

        #endregion
    }
}
