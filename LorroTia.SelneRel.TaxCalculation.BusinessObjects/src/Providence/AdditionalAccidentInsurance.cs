/*
 * A serializable record of low and high bounds for death capital, death pension, disability
 * capital, disability pension and daily allowance, plus a waiting period and a free-text
 * description. It holds data only and performs no calculation or validation.
 */
using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class AdditionalAccidentInsurance
    {
        public decimal DeathCapitalLow { get; set; }
        public decimal DeathCapitalHigh { get; set; }
        public decimal DeathPensionLow { get; set; }
        public decimal DeathPensionHigh { get; set; }
        public decimal DisabilityCapitalLow { get; set; }
        public decimal DisabilityCapitalHigh { get; set; }
        public decimal DisabilityPensionLow { get; set; }
        public decimal DisabilityPensionHigh { get; set; }
        /// <summary>
        /// A plain int with no unit or range check; it is 0 unless a caller sets it.
        /// </summary>
        public int WaitingPeriod { get; set; }
        public decimal DailyAllowanceLow { get; set; }
        public decimal DailyAllowanceHigh { get; set; }
        public string Description { get; set; }
    }
}
