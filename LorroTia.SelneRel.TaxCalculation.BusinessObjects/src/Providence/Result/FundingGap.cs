/*
 * Describes a funding gap over one period, with the gap amounts given both as capitals and as
 * pensions.
 */
#region Using Directives

using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result
{
    [Serializable]
    public class FundingGap
    {
        #region public properties

        public FundingGapType FundingGapType { get; set; }

        /// <summary>
        /// Both amount objects start null until assigned.
        /// </summary>
        public FundingGapAmount GapCapitalsFilledIn { get; set; }

        public FundingGapAmount GapCapitalsAsPension { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
        #endregion
    }
}
