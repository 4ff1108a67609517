/*
 * Holds three first-pillar income totals as nullable decimals. A null total stays distinct from a
 * zero total when the values are read.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar
{
    [Serializable]
    public class FirstPillarTotalResult
    {
        [ExportableValue("oasiIncomeBeforeMarriage")]
        public Decimal? OasiIncomeBeforeMarriage { get; set; }

        [ExportableValue("oasiIncomeDuringMarriage")]
        public Decimal? OasiIncomeDuringMarriage { get; set; }

        [ExportableValue("oasiIncomeUntilRetirement")]
        public Decimal? OasiIncomeUntilRetirement { get; set; }
    }
}
