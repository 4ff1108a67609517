using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    /// <summary>
    /// One period of an OASI retirement pension; EndDate null leaves the period open.
    /// </summary>
    [Serializable]
    public class RetirementPension
    {
        public RetirementPensionType PensionType { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public decimal BasePension { get; set; }

        public decimal Pension { get; set; }

        /// <summary>
        /// True when the pension is paid to the spouse.
        /// </summary>
        public bool ForSpouse { get; set; }
    }
}
