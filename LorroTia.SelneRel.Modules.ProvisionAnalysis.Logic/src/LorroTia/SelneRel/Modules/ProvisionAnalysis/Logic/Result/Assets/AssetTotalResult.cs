/*
 * Holds totals over the assets, each nullable so that a missing total stays null rather than zero.
 * Apart from the retirement capital and pension, every total comes as an accident and an illness
 * variant for disability capital, disability pension, death capital and death pension.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Assets
{
    [Serializable]
    public class AssetTotalResult
    {
        [ExportableValue("assetRetirementCapital")]
        public decimal? AssetRetirementCapital { get; set; }

        [ExportableValue("assetRetirementPension")]
        public decimal? AssetRetirementPension { get; set; }

        /// <summary>
        /// From here on each benefit appears twice, first for accident and then for illness.
        /// </summary>
        [ExportableValue("disabilityCapitalAccident")]
        public decimal? DisabilityCapitalAccident { get; set; }

        [ExportableValue("disabilityCapitalIllness")]
        public decimal? DisabilityCapitalIllness { get; set; }

        [ExportableValue("disabilityPensionAccident")]
        public decimal? DisabilityPensionAccident { get; set; }

        [ExportableValue("disabilityPensionIllness")]
        public decimal? DisabilityPensionIllness { get; set; }

        [ExportableValue("deathCapitalAccident")]
        public decimal? DeathCapitalAccident { get; set; }

        [ExportableValue("deathCapitalIllness")]
        public decimal? DeathCapitalIllness { get; set; }

        [ExportableValue("deathPensionAccident")]
        public decimal? DeathPensionAccident { get; set; }

        [ExportableValue("deathPensionIllness")]
        public decimal? DeathPensionIllness { get; set; }
    }
}
