/*
 * Describes a funding gap over a date range, classified by FundingGapResultType. The same gap
 * appears twice as FundingGapAmountResult children, once as capitals filled in and once as
 * capitals expressed as a pension. Both dates are non-nullable, so the range always has a defined
 * end.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events
{
    [Serializable]
    public class FundingGapResult
    {
        [ExportableValuePrimaryKey]
        public Int32 Id { get; set; }

        [ExportableValue("startDate")]
        public DateTime StartDate { get; set; }

        [ExportableValue("endDate")]
        public DateTime EndDate { get; set; }

        [ExportableValue("fundingGapResultType", ExportableEnumKey = "fundingGapResultTypeCode")]
        public FundingGapResultType FundingGapResultType { get; set; }

        /// <summary>
        /// Neither child object is created here, so both stay null until a caller assigns them.
        /// </summary>
        [ExportableChildObject("gapCapitalsFilledIn")]
        public FundingGapAmountResult GapCapitalsFilledIn { get; set; }

        [ExportableChildObject("gapCapitalsAsPension")]
        public FundingGapAmountResult GapCapitalsAsPension { get; set; }
    }
}
