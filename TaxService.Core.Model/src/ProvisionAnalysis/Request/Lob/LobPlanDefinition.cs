/*
 * Holds the settings of one plan definition as a plain data object. It covers saving
 * contributions, the coordination deduction, salary definitions for the age and risk parts, and
 * interest and conversion rates split into mandatory and supplementary. It also has per-benefit
 * rates for illness and accident. Every scalar is nullable, so a caller can leave a value out and
 * null stays distinct from zero or false. The class has no logic, so whatever reads it decides
 * what a missing value means.
 */
using System.Collections.Generic;

namespace TaxService.Core.Model.ProvisionAnalysis.Request.Lob
{
    public class LobPlanDefinition
    {
		public List<SavingContribution> SavingContributions { get; set; }
        public bool? IsCoordinationDeductionLaw { get; set; }
        public decimal? CoordinationDeduction { get; set; }
        /// <summary>
        /// Age and risk each pair a SalaryDefinitionType with a decimal, so the two parts can use
        /// different salary bases.
        /// </summary>
        public SalaryDefinitionType? SalaryDefinitionTypeAge { get; set; }
        public decimal? SalaryDefinitionAge { get; set; }
        public SalaryDefinitionType? SalaryDefinitionTypeRisk { get; set; }
        public decimal? SalaryDefinitionRisk { get; set; }

        public decimal? InterestRateMandatory { get; set; }
        public decimal? InterestRateSupplementary { get; set; }
        public bool? IsInterestRateLaw { get; set; }

        public decimal? ConversionRateMandatory { get; set; }
		public bool? IsConversionRateLaw { get; set; }
		public decimal? ConversionRateSupplementary { get; set; }

        /// <summary>
        /// Each pension group below pairs a RiskBenefitBaseType with separate illness and accident
        /// rates. The death capital group has only rates and no base type.
        /// </summary>
        public RiskBenefitBaseType? DisabilityPensionBenefitBase { get; set; }
		public decimal? DisabilityPensionRateIllness { get; set; }
		public decimal? DisabilityPensionRateAccident { get; set; }
		public int? DisabilityPensionWaitingPeriodInDays { get; set; }

        public RiskBenefitBaseType? DisabilityChildrenPensionBenefitBase { get; set; }
		public decimal? DisabilityChildrenPensionRateIllness { get; set; }
		public decimal? DisabilityChildrenPensionRateAccident { get; set; }

        public RiskBenefitBaseType? SurvivorsPensionBenefitBase { get; set; }
		public decimal? SurvivorsPensionRateIllness { get; set; }
		public decimal? SurvivorsPensionRateAccident { get; set; }

        public RiskBenefitBaseType? OrphansPensionBenefitBase { get; set; }
        public decimal? OrphansPensionRateIllness { get; set; }
        public decimal? OrphansPensionRateAccident { get; set; }

		public decimal? DeathCapitalRateIllness { get; set; }
		public decimal? DeathCapitalRateAccident { get; set; }
		public bool? HasRiskLaw { get; set; }
    }
}
