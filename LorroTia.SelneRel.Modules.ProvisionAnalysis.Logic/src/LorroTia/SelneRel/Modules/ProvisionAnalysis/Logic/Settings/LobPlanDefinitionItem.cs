namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings
{
    using System;
    using System.Collections.ObjectModel;

    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

    using BusinessObjects.Provision.Lob;

    /// <summary>
    /// Data class for LOB plan definition.
    /// </summary>
    [DataModelClass]
    [Serializable]
    public class LobPlanDefinitionItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LobPlanDefinitionItem"/> class.
        /// </summary>
        public LobPlanDefinitionItem()
        {
            // The list of saving contribution tiers starts out empty rather than null. Callers can
            // then add tiers to a new plan without checking for null first. The tiers are stored
            // in the order they are added, not sorted by age.
            this.SavingContributions = new Collection<SavingContributionItem>();
        }

        /// <summary>
        /// Gets or sets the unique ID.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the descriptionable name.
        /// </summary>
        public LocalizableString Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether coordination deduction is defined by law.
        /// </summary>
        public bool IsCoordinationDeductionLaw { get; set; }

        /// <summary>
        /// Gets or sets the coordination deduction [in %].
        /// </summary>
        /// <remarks>It is set only if <b>IsCoordinationDeductionLaw</b> is False.</remarks>
        public decimal? CoordinationDeduction { get; set; }

        /// <summary>
        /// Gets or sets the type (constant value or age dependent) of salary definition for age saving.
        /// </summary>
        public SalaryDefinitionType SalaryDefinitionTypeAge { get; set; }

        /// <summary>
        /// Gets or sets the salary definition used for age saving.
        /// </summary>
        public decimal? SalaryDefinitionAge { get; set; }

        /// <summary>
        /// Gets or sets the type (constant value or age dependent) of salary definition for risk part.
        /// </summary>
        public SalaryDefinitionType SalaryDefinitionTypeRisk { get; set; }

        /// <summary>
        /// Gets or sets the salary definition used for risk part.
        /// </summary>
        public decimal? SalaryDefinitionRisk { get; set; }

        /// <summary>
        /// Gets or sets the definitions for saving contributions.
        /// </summary>
        public Collection<SavingContributionItem> SavingContributions { get; set; }

        /// <summary>
        /// Gets or sets the mandatory interest rate.
        /// </summary>
        public decimal? InterestRateMandatory { get; set; }

        /// <summary>
        /// Gets or sets the supplementary interest rate.
        /// </summary>
        public decimal? InterestRateSupplementary { get; set; }

        /// <summary>
        /// Gets or sets the mandatory conversion rate.
        /// </summary>
        public decimal? ConversionRateMandatory { get; set; }

        /// <summary>
        /// Gets or sets the supplementary conversion rate.
        /// </summary>
        public decimal? ConversionRateSupplementary { get; set; }

        /// <summary>
        /// Gets or sets the definition of disability pension benefit (PBZ) - used base.
        /// </summary>
        public RiskBenefitBaseType DisabilityPensionBenefitBase { get; set; }

        /// <summary>
        /// Gets or sets the definition of disability pension benefit (PBZ) - used percentage in case of illness.
        /// </summary>
        public decimal? DisabilityPensionRateIllness { get; set; }

        /// <summary>
        /// Gets or sets the definition of disability pension benefit (PBZ) - used percentage in case of accident.
        /// </summary>
        public decimal DisabilityPensionRateAccident { get; set; }

        /// <summary>
        /// Gets or sets the disability pension benefit waiting period in days.
        /// </summary>
        public int? DisablityPensionWaitingPeriodInDays { get; set; }

        /// <summary>
        /// Gets or sets the definition of disability children's pension benefit (DUZ) - used base.
        /// </summary>
        public RiskBenefitBaseType DisabilityChildrenPensionBenefitBase { get; set; }

        /// <summary>
        /// Gets or sets the definition of disability children's pension benefit (DUZ) - used percentage in case of illness.
        /// </summary>
        public decimal? DisabilityChildrenPensionRateIllness { get; set; }

        /// <summary>
        /// Gets or sets the definition of disability children's pension benefit (DUZ) - used percentage in case of accident.
        /// </summary>
        public decimal DisabilityChildrenPensionRateAccident { get; set; }

        /// <summary>
        /// Gets or sets the definition of survivor's pension benefit (PP) - used base.
        /// </summary>
        public RiskBenefitBaseType SurvivorsPensionBenefitBase { get; set; }

        /// <summary>
        /// Gets or sets the definition of survivor's pension benefit (PP) - used percentage in case of illness.
        /// </summary>
        public decimal? SurvivorsPensionRateIllness { get; set; }

        /// <summary>
        /// Gets or sets the definition of survivor's pension benefit (PP) - used percentage in case of accident.
        /// </summary>
        public decimal SurvivorsPensionRateAccident { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether there is no limit for the survivors pension
        /// </summary>
        public bool NoLimitSurvivorsPension { get; set; }

        /// <summary>
        /// Gets or sets the definition of orphans' pension benefit (SV) - used base.
        /// </summary>
        public RiskBenefitBaseType OrphansPensionBenefitBase { get; set; }

        /// <summary>
        /// Gets or sets the definition of orphans' pension benefit (SV) - used percentage in case of illness.
        /// </summary>
        public decimal? OrphansPensionRateIllness { get; set; }

        /// <summary>
        /// Gets or sets the definition of orphans' pension benefit (SV) - used percentage in case of accident.
        /// </summary>
        public decimal OrphansPensionRateAccident { get; set; }

        /// <summary>
        /// Gets or sets the percentage of death capital benefit in case of illness.
        /// </summary>
        public decimal? DeathCapitalRateIllness { get; set; }

        /// <summary>
        /// Gets or sets the percentage of death capital benefit in case of accident.
        /// </summary>
        public decimal DeathCapitalRateAccident { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether plan has premium waiver.
        /// </summary>
        public bool HasPremiumWaiver { get; set; }

        /// <summary>
        /// Gets or sets the premium waiver waiting period in days.
        /// </summary>
        public int? PremiumWaiverWaitingPeriod { get; set; }
    }
}
