namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillar
{
    using System;

    using BusinessObjects;
    using BusinessObjects.Export;

    using TaxCalculation.BusinessObjects;

    using Capital;

    /// <summary>
    /// Stores results of third pillar policy.
    /// </summary>
    [Serializable]
    public class ThirdPillarPolicyResult : IBusinessResultObject
    {
        /// <summary>
        /// Gets or sets the expiration age for regular retirement.
        /// </summary>
        [ExportableValue("expirationAgeRegular")]
        public int ExpirationAgeRegular { get; set; }

        /// <summary>
        /// Gets the surrender capital for accidents results.
        /// </summary>
        [ExportableChildObject("surrenderCapitalAccident")]
        public TaxableCapitalResult SurrenderCapitalAccident { get; } = new TaxableCapitalResult();

        /// <summary>
        /// Gets the surrender capital for illnesses results.
        /// </summary>
        [ExportableChildObject("surrenderCapitalIllness")]
        public TaxableCapitalResult SurrenderCapitalIllness { get; } = new TaxableCapitalResult();

        /// <summary>
        /// Gets the retirement capital results.
        /// </summary>
        [ExportableChildObject("thirdPillarPolicyRetirementCapital")]
        public TaxableCapitalResult RetirementCapital { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// Gets the retirement capital after disability for accidents results.
        /// </summary>
        [ExportableChildObject("thirdPillarPolicyRetirementCapitalAfterDisabilityAccident")]
        public TaxableCapitalResult RetirementCapitalAfterDisabilityAccident { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// Gets the retirement capital after disability for illnesses results.
        /// </summary>
        [ExportableChildObject("thirdPillarPolicyRetirementCapitalAfterDisabilityIllness")]
        public TaxableCapitalResult RetirementCapitalAfterDisabilityIllness { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// Gets the disability capital results for accidents.
        /// </summary>
        [ExportableChildObject("thirdPillarPolicyDisabilityCapitalAccident")]
        public TaxableCapitalResult DisabilityCapitalAccident { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// Gets the disability capital results for illnesses.
        /// </summary>
        [ExportableChildObject("thirdPillarPolicyDisabilityCapitalIllness")]
        public TaxableCapitalResult DisabilityCapitalIllness { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// Gets the death capital results for accidents.
        /// </summary>
        [ExportableChildObject("thirdPillarPolicyDeathCapitalAccident")]
        public TaxableCapitalResult DeathCapitalAccident { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// Gets the death capital results for illnesses.
        /// </summary>
        [ExportableChildObject("thirdPillarPolicyDeathCapitalIllness")]
        public TaxableCapitalResult DeathCapitalIllness { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        // Read by the optimal-contribution lines of the provision report (006 ProvisionAnalysisBasicDataBlock.9.cs).

        public string PolicyNumber { get; set; }

        public ThirdPillarPrivate.ThirdPillarPolicyBase PolicyBase { get; set; }

        public int? FirstContributionYear { get; set; }

        public int ActiveContributionCountToAge50 { get; set; }

        public decimal? AnnualPremium { get; set; }

        public decimal PayoutAge50EarnedPreserved { get; set; }

        public decimal PayoutAge50TotalEarnedPreserved { get; set; }

        public decimal FundTotal { get; set; }
    }
}
