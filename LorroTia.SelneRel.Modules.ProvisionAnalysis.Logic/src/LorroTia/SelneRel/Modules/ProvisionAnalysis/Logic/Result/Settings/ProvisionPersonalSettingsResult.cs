namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Settings
{
    using System;

    using BusinessObjects;
    using BusinessObjects.Export;

    using TaxCalculation.BusinessObjects;

    /// <summary>
    /// Stores results of provision setting for a specified clients.
    /// </summary>
    [Serializable]
    public class ProvisionPersonalSettingsResult : IBusinessResultObject
    {
        /// <summary>
        /// Gets or sets the regular retirement age.
        /// </summary>
        [ExportableValue("retirementAge")]
        public int RetirementAge { get; set; }

        /// <summary>
        /// Gets or sets the regular retirement date.
        /// </summary>
        [ExportableValue("retirementDate")]
        public DateTime RetirementDate { get; set; }

        /// <summary>
        /// Gets or sets the effective retirement needs.
        /// </summary>
        [ExportableValue("retirementNeedsEffective")]
        public decimal? RetirementNeedsEffective { get; set; }

        /// <summary>
        /// Gets or sets the effective disability needs.
        /// </summary>
        [ExportableValue("disabilityNeedsEffective")]
        public decimal? DisabilityNeedsEffective { get; set; }

        /// <summary>
        /// Gets or sets the effective disability short-term needs.
        /// </summary>
        [ExportableValue("disabilityShortTermNeedsEffective")]
        public decimal? DisabilityShortTermNeedsEffective { get; set; }

        /// <summary>
        /// Gets or sets the effective death needs.
        /// </summary>
        [ExportableValue("deathNeedsEffective")]
        public decimal? DeathNeedsEffective { get; set; }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
    }
}
