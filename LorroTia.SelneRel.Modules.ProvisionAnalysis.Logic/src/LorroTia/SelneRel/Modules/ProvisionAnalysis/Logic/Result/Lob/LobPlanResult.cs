namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob
{
    using System;
    using System.Collections.ObjectModel;
    using LorroTia.SelneRel.BusinessObjects.Export;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Capital;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

    /// <summary>
    /// A LOB Result
    /// </summary>
    [Serializable]
    public class LobPlanResult : IBusinessResultObject
    {
        /// <summary>
        /// Primary key of one plan result inside LobDetailResult.LobPlanResults.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// EmploymentId has no export attribute, so it stays internal. It links the plan to an
        /// employment during the calculation but never appears in the exported document.
        /// </summary>
        public int EmploymentId { get; set; }

        /// <summary>
        /// The Plan Definition
        /// </summary>
        [ExportableChildObject("planDefinition")]
        public LobPlanDefinitionResult PlanDefinitionResult { get; set; }

        /// <summary>
        /// The Insured Salary AGE
        /// </summary>
        [ExportableValue("InsuredSalaryAge")]
        public decimal InsuredSalaryAge { get; set; }

        /// <summary>
        /// The Insured Salary RT
        /// </summary>
        [ExportableValue("insuredSalaryRisk")]
        public decimal InsuredSalaryRisk { get; set; }

        /// <summary>
        /// Existing Capital Total
        /// </summary>
        [ExportableValue("existingCapitalTotal")]
        public decimal ExistingCapitalTotal { get; set; }

        /// <summary>
        /// Retirement Pension Conversion Rate Mandatory at Regular Retirement Age
        /// </summary>
        [ExportableValue("pensionConversionRateMandatoryAtRegularRetirement")]
        public decimal? PensionConversionRateMandatoryAtRegularRetirement { get; set; }

        /// <summary>
        /// Retirement Pension Conversion Rate Supplementary At Regular Retirement Age
        /// </summary>
        [ExportableValue("pensionConversionRateSupplementaryAtRegularRetirement")]
        public decimal? PensionConversionRateSupplementaryAtRegularRetirement { get; set; }

        /// <summary>
        /// The retirement Benefits at final desired retirement
        /// </summary>
        [ExportableChildObject("lobPlanRetirementBenefitRegular")]
        public LobPlanRetirementBenefitsResultRegular RetirementBenefitsAtRegularRetirement { get; set; }

        /// <summary>
        /// The retirement Benefits at final desired retirement
        /// </summary>
        [ExportableChildObject("lobPlanRetirementBenefitFinalDesired")]
        public LobPlanRetirementBenefitsResultDesired RetirementBenefitsAtFinalDesiredRetirementAge { get; set; }

        /// <summary>
        /// Retirement Pension Conversion Rate Mandatory NULL means for future analysis, value means for result
        /// </summary>
        [ExportableValue("pensionConversionRateMandatoryAtSpecifiedRetirementAge")]
        public decimal? PensionConversionRateMandatoryAtFinalDesiredRetirementAge { get; set; }

        /// <summary>
        /// Retirement Pension Conversion Rate Supplementary NULL means for future analysis, value means for result
        /// </summary>
        [ExportableValue("pensionConversionRateSupplementaryAtSpecifiedRetirementAge")]
        public decimal? PensionConversionRateSupplementaryAtFinalDesiredRetirementAge { get; set; }

        /// <summary>
        /// The retirement Benefits at first desired retirement
        /// </summary>
        [ExportableChildObject("lobPlanRetirementBenefitFirstDesired")]
        public LobPlanRetirementBenefitsResultDesired RetirementBenefitsAtFirstDesiredRetirement { get; set; }

        /// <summary>
        /// Retirement Pension Conversion Rate Mandatory At First Desired Retirement Age
        /// </summary>
        [ExportableValue("pensionConversionRateMandatoryAtFirstDesiredRetirement")]
        public decimal? PensionConversionRateMandatoryAtFirstDesiredRetirement { get; set; }

        /// <summary>
        /// Retirement Pension Conversion Rate Supplementary At First Desired Retirement Age
        /// </summary>
        [ExportableValue("pensionConversionRateSupplementaryAtFirstDesiredRetirement")]
        public decimal? PensionConversionRateSupplementaryAtFirstDesiredRetirement { get; set; }

        /// <summary>
        /// Disability Pension Accident  lob Total
        /// </summary>
        [ExportableValue("disabilityPensionAccidentTotal")]
        public decimal DisabilityPensionAccidentTotal { get; set; }

        /// <summary>
        /// Disability Pension Accident  lob Mandatory
        /// </summary>
        [ExportableValue("disabilityPensionAccidentMandatory")]
        public decimal DisabilityPensionAccidentMandatory { get; set; }

        /// <summary>
        /// Disability Pension Accident  lob Supplementary
        /// </summary>
        [ExportableValue("disabilityPensionAccidentSupplementary")]
        public decimal DisabilityPensionAccidentSupplementary { get; set; }

        /// <summary>
        /// Disability Children Pension Accident  lob Total
        /// </summary>
        [ExportableValue("disabilityChildrenPensionAccidentTotal")]
        public decimal DisabilityChildrenPensionAccidentTotal { get; set; }

        /// <summary>
        /// Disability Children Pension  Accident , lob Mandatory
        /// </summary>
        [ExportableValue("disabilityChildrenPensionAccidentMandatory")]
        public decimal DisabilityChildrenPensionAccidentMandatory { get; set; }

        /// <summary>
        /// Disability Children Pension Accident  lob Supplementary
        /// </summary>
        [ExportableValue("disabilityChildrenPensionAccidentSupplementary")]
        public decimal DisabilityChildrenPensionAccidentSupplementary { get; set; }

        /// <summary>
        /// Survivors Pension Accident  lob Total
        /// </summary>
        [ExportableValue("survivorsPensionAccidentTotal")]
        public decimal SurvivorsPensionAccidentTotal { get; set; }

        /// <summary>
        /// Survivors Pension Accident  lob Mandatory
        /// </summary>
        [ExportableValue("survivorsPensionAccidentMandatory")]
        public decimal SurvivorsPensionAccidentMandatory { get; set; }

        /// <summary>
        /// Survivors Pension Accident  lob Supplementary
        /// </summary>
        [ExportableValue("survivorsPensionAccidentSupplementary")]
        public decimal SurvivorsPensionAccidentSupplementary { get; set; }

        /// <summary>
        /// Orphans Pension Accident  lob Total
        /// </summary>
        [ExportableValue("orphansPensionAccidentTotal")]
        public decimal OrphansPensionAccidentTotal { get; set; }

        /// <summary>
        /// Orphans Pension Accident  lob Mandatory
        /// </summary>
        [ExportableValue("orphansPensionAccidentMandatory")]
        public decimal OrphansPensionAccidentMandatory { get; set; }

        /// <summary>
        /// Orphans Pension Accident  lob Supplementary
        /// </summary>
        [ExportableValue("orphansPensionAccidentSupplementary")]
        public decimal OrphansPensionAccidentSupplementary { get; set; }

        /// <summary>
        /// Disability Pension Illness lob Total
        /// </summary>
        [ExportableValue("disabilityPensionIllnessTotal")]
        public decimal DisabilityPensionIllnessTotal { get; set; }

        /// <summary>
        /// Disability Pension Illness lob Mandatory
        /// </summary>
        [ExportableValue("disabilityPensionIllnessMandatory")]
        public decimal DisabilityPensionIllnessMandatory { get; set; }

        /// <summary>
        /// Disability Pension Illness lob Supplementary
        /// </summary>
        [ExportableValue("disabilityPensionIllnessSupplementary")]
        public decimal DisabilityPensionIllnessSupplementary { get; set; }

        /// <summary>
        /// Disability Children Pension Illness  lob Total
        /// </summary>
        [ExportableValue("disabilityChildrenPensionIllnessTotal")]
        public decimal DisabilityChildrenPensionIllnessTotal { get; set; }

        /// <summary>
        /// Disability Children Pension  Illness , lob Mandatory
        /// </summary>
        [ExportableValue("disabilityChildrenPensionIllnessMandatory")]
        public decimal DisabilityChildrenPensionIllnessMandatory { get; set; }

        /// <summary>
        /// Disability Children Pension illness lob Supplementary
        /// </summary>
        [ExportableValue("disabilityChildrenPensionIllnessSupplementary")]
        public decimal DisabilityChildrenPensionIllnessSupplementary { get; set; }

        /// <summary>
        /// Survivors Pension Illness  lob Total
        /// </summary>
        [ExportableValue("survivorsPensionIllnessTotal")]
        public decimal SurvivorsPensionIllnessTotal { get; set; }

        /// <summary>
        /// Survivors Pension Illness lob Mandatory
        /// </summary>
        [ExportableValue("survivorsPensionIllnessMandatory")]
        public decimal SurvivorsPensionIllnessMandatory { get; set; }

        /// <summary>
        /// Survivors Pension Illness  lob Supplementary
        /// </summary>
        [ExportableValue("survivorsPensionIllnessSupplementary")]
        public decimal SurvivorsPensionIllnessSupplementary { get; set; }

        /// <summary>
        /// Orphans Pension Illness  lob Total
        /// </summary>
        [ExportableValue("orphansPensionIllnessTotal")]
        public decimal OrphansPensionIllnessTotal { get; set; }

        /// <summary>
        /// Orphans Pension Illness  lob Mandatory
        /// </summary>
        [ExportableValue("orphansPensionIllnessMandatory")]
        public decimal OrphansPensionIllnessMandatory { get; set; }

        /// <summary>
        /// Orphans Pension Illness  lob Supplementary
        /// </summary>
        [ExportableValue("orphansPensionIllnessSupplementary")]
        public decimal OrphansPensionIllnessSupplementary { get; set; }

        /// <summary>
        /// Retirement Age
        /// </summary>
        [ExportableValue("retirementAge")]
        public int? RetirementFinalDesiredAge { get; set; }

        /// <summary>
        /// Retirement Age Regular for comparison
        /// </summary>
        [ExportableValue("retirementAgeRegular")]
        public int RetirementAgeRegular { get; set; }

        /// <summary>
        /// Retirement First Desired Age
        /// </summary>
        [ExportableValue("retirementFirstDesiredAge")]
        public int? RetirementFirstDesiredAge { get; set; }

        /// <summary>
        /// The total values on purchases
        /// </summary>
        [ExportableValue("totalPurchases")]
        public decimal? TotalPurchases { get; set; }

        /// <summary>
        /// Purchase Maximum
        /// </summary>
        [ExportableValue("purchaseMaximum")]
        public decimal? PurchaseMaximum { get; set; }

        /// <summary>
        /// The purchases
        /// </summary>
        [ExportableChildList("purchases", "purchase")]
        public Collection<LobPurchaseResult> PurchaseResults { get; set; } = new Collection<LobPurchaseResult>();

        /// <summary>
        /// Drawing Retirement Benefits Regular Desired Rate
        /// </summary>
        [ExportableValue("drawingRetirementBenefitsRegularDesiredRate")]
        public decimal? DrawingRetirementBenefitsRegularDesiredRate { get; set; }

        /// <summary>
        /// Drawing Retirement Benefits First Desired Rate
        /// </summary>
        [ExportableValue("drawingRetirementBenefitsFirstDesiredRate")]
        public decimal? DrawingRetirementBenefitsFirstDesiredRate { get; set; }

        /// <summary>
        /// Drawing Retirement Benefits Final Desired Rate
        /// </summary>
        [ExportableValue("drawingRetirementBenefitsFinalDesiredRate")]
        public decimal? DrawingRetirementBenefitsFinalDesiredRate { get; set; }

        /// <summary>
        /// The amount of Disability Waiting Period in Days
        /// </summary>
        [ExportableValue("disabilityPensionWaitingPeriodInDays")]
        public int DisabilityPensionWaitingPeriodInDays { get; set; }

        /// <summary>
        /// The total amount for a deathCapital if an accidental death occurs
        /// </summary>
        [ExportableChildObject("deathCapitalAccidentTotal")]
        public TaxableCapitalResult DeathCapitalAccidentTotal { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// The total amount for a deathCapital if an Illness death occurs
        /// </summary>
        [ExportableChildObject("deathCapitalIllnessTotal")]
        public TaxableCapitalResult DeathCapitalIllnessTotal { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// Indicates if there is a waiver of premium associated with the plan
        /// </summary>
        [ExportableValue("hasPremiumWaiver")]
        public bool HasPremiumWaiver { get; set; }
    }
}
