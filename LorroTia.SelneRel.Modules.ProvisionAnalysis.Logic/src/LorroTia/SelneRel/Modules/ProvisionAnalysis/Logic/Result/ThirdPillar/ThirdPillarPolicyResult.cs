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

        // The members below are read by the optimal-contribution lines of the provision report.

        /// <summary>
        /// Gets or sets the policy number.
        /// </summary>
        public string PolicyNumber { get; set; }

        /// <summary>
        /// Gets or sets the policy data the result is based on.
        /// </summary>
        public ThirdPillarPrivate.ThirdPillarPolicyBase PolicyBase { get; set; }

        /// <summary>
        /// Gets or sets the year of the first contribution.
        /// </summary>
        public int? FirstContributionYear { get; set; }

        /// <summary>
        /// Gets or sets the number of contributions still to be paid up to age fifty.
        /// </summary>
        public int ActiveContributionCountToAge50 { get; set; }

        /// <summary>
        /// Gets or sets the annual premium.
        /// </summary>
        public decimal? AnnualPremium { get; set; }

        /// <summary>
        /// Gets or sets the preserved payout at age fifty earned by this policy.
        /// </summary>
        public decimal PayoutAge50EarnedPreserved { get; set; }

        /// <summary>
        /// Gets or sets the total preserved payout at age fifty.
        /// </summary>
        public decimal PayoutAge50TotalEarnedPreserved { get; set; }

        /// <summary>
        /// Gets or sets the fund total.
        /// </summary>
        public decimal FundTotal { get; set; }
    }
}
