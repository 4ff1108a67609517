/*
 * Maps a plan definition to the LobPlanDefinition table, linked by LobPlanId to one LobPlanEntity.
 * It covers the coordination deduction, salary definition types, interest and conversion rates,
 * and the benefit base and rates for disability, children, survivors, orphans and death capital.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("LobPlanDefinition")]
    public class LobPlanDefinitionEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string Description { get; set; }
        public bool IsCoordinationDeductionLaw { get; set; }
        public decimal? CoordinationDeduction { get; set; }
        /// <summary>
        /// Salary definition types and the benefit base fields are plain ints, and this class does
        /// not fix their allowed values.
        /// </summary>
        public int SalaryDefinitionTypeAge { get; set; }
        public decimal? SalaryDefinitionAge { get; set; }
        public int SalaryDefinitionTypeRisk { get; set; }
        public decimal? SalaryDefinitionRisk { get; set; }
        public decimal? InterestRateMandatory { get; set; }
        public decimal? InterestRateSupplementary { get; set; }
        public decimal? ConversionRateMandatory { get; set; }
        public decimal? ConversionRateSupplementary { get; set; }
        public int DisabilityPensionBenefitBase { get; set; }
        /// <summary>
        /// Illness rates are nullable while the matching accident rates are not, so an accident
        /// rate is always stored and reads as zero when never set.
        /// </summary>
        public decimal? DisabilityPensionRateIllness { get; set; }
        public decimal DisabilityPensionRateAccident { get; set; }
        public int? DisabilityPensionWaitingPeriodInDays { get; set; }
        public int DisabilityChildrenPensionBenefitBase { get; set; }
        public decimal? DisabilityChildrenPensionRateIllness { get; set; }
        public decimal DisabilityChildrenPensionRateAccident { get; set; }
        public int SurvivorsPensionBenefitBase { get; set; }
        public decimal? SurvivorsPensionRateIllness { get; set; }
        public decimal SurvivorsPensionRateAccident { get; set; }
        public bool NoLimitSurvivorsPension { get; set; }
        public int OrphansPensionBenefitBase { get; set; }
        public decimal? OrphansPensionRateIllness { get; set; }
        public decimal OrphansPensionRateAccident { get; set; }
        public decimal? DeathCapitalRateIllness { get; set; }
        public decimal DeathCapitalRateAccident { get; set; }
        public bool HasPremiumWaiver { get; set; }
        /// <summary>
        /// A nullable waiting period beside a non-nullable HasPremiumWaiver flag; nothing here ties
        /// a value to the flag.
        /// </summary>
        public int? PremiumWaiverWaitingPeriod { get; set; }
        public bool HasRiskLaw { get; set; }
        public bool IsConversionRateLaw { get; set; }
        public bool IsInterestRateLaw { get; set; }
        public int LobPlanId { get; set; }
        public virtual LobPlanEntity LobPlan { get; set; }
    }
}
