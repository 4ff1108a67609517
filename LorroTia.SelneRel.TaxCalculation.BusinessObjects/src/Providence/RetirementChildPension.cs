using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    /// <summary>
    /// One period of a child's pension paid with an OASI retirement pension; EndDate null leaves the
    /// period open.
    /// </summary>
    [Serializable]
    public class RetirementChildPension
    {
        public DateTime StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public decimal RelevantIncome { get; set; }

        public decimal BasePension { get; set; }

        public decimal Pension { get; set; }

        /// <summary>
        /// True when the pension goes with the spouse's retirement pension.
        /// </summary>
        public bool ForSpouse { get; set; }
    }
}
