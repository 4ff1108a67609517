namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillar
{
    using System;

    using BusinessObjects;
    using BusinessObjects.Export;

    /// <summary>
    /// Stores results of third pillar total values.
    /// </summary>
    [Serializable]
    public class ThirdPillarTotalResult
    {
        /// <summary>
        /// Gets or sets the annual premium definition total results.
        /// </summary>
        [ExportableValue("thirdPillarAnnualPremiumTotal")]
        public decimal? ThirdPillarAnnualPremiumTotal { get; set; }

        /// <summary>
        /// Gets or sets the existing capital definition total results.
        /// </summary>
        [ExportableValue("thirdPillarExistingCapitalTotal")]
        public decimal? ThirdPillarExistingCapitalTotal { get; set; }

        /// <summary>
        /// Gets or sets the retirement capital total results.
        /// </summary>
        [ExportableValue("thirdPillarRetirementCapitalTotal")]
        public decimal? ThirdPillarRetirementCapitalTotal { get; set; }

        /// <summary>
        /// Gets or sets the disability pension total results.
        /// </summary>
        [ExportableValue("thirdPillarDisabilityPensionTotal")]
        public decimal? ThirdPillarDisabilityPensionTotal { get; set; }

        /// <summary>
        /// Gets or sets the death capital total results.
        /// </summary>
        [ExportableValue("thirdPillarDeathCapitalTotal")]
        public decimal? ThirdPillarDeathCapitalTotal { get; set; }
    }
}
