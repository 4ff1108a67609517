namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings
{
    using System;

    using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

    /// <summary>
    /// Data class for saving contribution rates [in %].
    /// </summary>
    [DataModelClass]
    [Serializable]
    public class SavingContributionItem
    {
        /// <summary>
        /// Gets or sets the unique ID.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the LOB plan definition id.
        /// </summary>
        public Guid LobPlanDefinitionId { get; set; }

        /// <summary>
        /// Gets or sets the age from which <see cref="MandatoryPart" /> and <see cref="SupplementaryPart" /> apply.
        /// </summary>
        public int? From { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether specified savings contribution part is specific only for age after regular retirement.
        /// </summary>
        public bool IsSpecialRateAfterRegularRetirement { get; set; }

        /// <summary>
        /// Gets or sets the mandatory part of contribution.
        /// </summary>
        public decimal MandatoryPart { get; set; }

        /// <summary>
        /// Gets or sets the supplementary part of contribution.
        /// </summary>
        public decimal SupplementaryPart { get; set; }
    }
}
