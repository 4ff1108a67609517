/*
 * Carries one gap figure as a capital and as a pension, with a HasGap flag beside them. Nothing
 * here derives HasGap from the two amounts, so whoever fills the object must keep the flag and the
 * amounts consistent.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events
{
    [Serializable]
    public class FundingGapAmountResult
    {
        [ExportableValue("hasGap")]
        public Boolean HasGap { get; set; }

        [ExportableValue("capital")]
        public Decimal Capital { get; set; }

        [ExportableValue("pension")]
        public Decimal Pension { get; set; }
    }
}
