namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillar
{
    using System;

    using BusinessObjects;
    using BusinessObjects.Export;

    using TaxCalculation.BusinessObjects;

    using Capital;

    /// <summary>
    /// Stores results of third pillar account.
    /// </summary>
    [Serializable]
    public class ThirdPillarAccountResult : IBusinessResultObject
    {
        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        [ExportableValue("reportingDate")]
        public DateTime ReportingDate { get; set; }

        /// <summary>
        /// Gets or sets the expiration age for regular retirement.
        /// </summary>
        [ExportableValue("expirationAgeRegular")]
        public int ExpirationAgeRegular { get; set; }

        /// <summary>
        /// Gets the retirement capital results.
        /// </summary>
        [ExportableChildObject("thirdPillarAccountRetirementCapital")]
        public TaxableCapitalResult RetirementCapital { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// Gets the disability capital results for accidents.
        /// </summary>
        [ExportableChildObject("thirdPillarAccountDisabilityCapitalAccident")]
        public TaxableCapitalResult DisabilityCapitalAccident { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// Gets the disability capital results for illnesses.
        /// </summary>
        [ExportableChildObject("thirdPillarAccountDisabilityCapitalIllness")]
        public TaxableCapitalResult DisabilityCapitalIllness { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// Gets the death capital results for accidents.
        /// </summary>
        [ExportableChildObject("thirdPillarAccountDeathCapitalAccident")]
        public TaxableCapitalResult DeathCapitalAccident { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// Gets the death capital results for illnesses.
        /// </summary>
        [ExportableChildObject("thirdPillarAccountDeathCapitalIllness")]
        public TaxableCapitalResult DeathCapitalIllness { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
    }
}
