/*
 * Collects the totals for this area as nullable decimals. They cover gross income, existing and
 * retirement capital, taxes on that capital, retirement and children's pensions, and the survivor,
 * disability and orphan pensions and capitals, each split by illness and accident. Vested-benefit
 * and bridging-pension totals are also included. Each total starts as null, so a missing figure
 * stays distinct from zero.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob
{
    [Serializable]
    public class LobTotalResult
    {
        /// <summary>
        /// Setting one total does not affect the others; no sum or cross-check is computed in this
        /// class.
        /// </summary>
        [ExportableValue("lobGrossIncome")]
        public Decimal? LobGrossIncome { get; set; }

        [ExportableValue("lobExistingCapitalTotal")]
        public Decimal? LobExistingCapitalTotal { get; set; }

        [ExportableValue("lobRetirementCapitalTotal")]
        public Decimal? LobRetirementCapitalTotal { get; set; }

        [ExportableValue("taxesOnLobRetirementCapitalTotal")]
        public Decimal? TaxesOnLobRetirementCapitalTotal { get; set; }

        [ExportableValue("lobRetirementPensionTotal")]
        public Decimal? LobRetirementPensionTotal { get; set; }

        [ExportableValue("lobRetirementChildrenPensionTotal")]
        public Decimal? LobRetirementChildrenPensionTotal { get; set; }

        [ExportableValue("lobSurvivorsPensionIllnessTotal")]
        public Decimal? LobSurvivorsPensionIllnessTotal { get; set; }

        [ExportableValue("lobDisabilityPensionIllnessTotal")]
        public Decimal? LobDisabilityPensionIllnessTotal { get; set; }

        [ExportableValue("lobDisabilityChildrenPensionTotal")]
        public Decimal? LobDisabilityChildrenPensionTotal { get; set; }

        [ExportableValue("lobOrphansPensionIllnessTotal")]
        public Decimal? LobOrphansPensionIllnessTotal { get; set; }

        [ExportableValue("lobSurvivorsPensionAccidentTotal")]
        public Decimal? LobSurvivorsPensionAccidentTotal { get; set; }

        [ExportableValue("lobOrphansPensionAccidentTotal")]
        public Decimal? LobOrphansPensionAccidentTotal { get; set; }

        [ExportableValue("lobDisabilityCapitalIllnessTotal")]
        public Decimal? LobDisabilityCapitalIllnessTotal { get; set; }

        [ExportableValue("lobDisabilityCapitalAccidentTotal")]
        public Decimal? LobDisabilityCapitalAccidentTotal { get; set; }

        [ExportableValue("lobVestedBenefitsTotal")]
        public Decimal? LobVestedBenefitsTotal { get; set; }

        /// <summary>
        /// Its export key lacks the "lob" prefix the other keys in this class carry.
        /// </summary>
        [ExportableValue("bridgingPensionTotal")]
        public Decimal? BridgingPensionTotal { get; set; }
    }
}
