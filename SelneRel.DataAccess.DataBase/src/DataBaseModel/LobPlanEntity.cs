/*
 * Maps one plan to the LobPlan table. It holds the insurer, insured salaries, existing capital,
 * limits, desired retirement ages, accident and illness benefit amounts and conversion rates at
 * three retirement points, and each row references one LobDetailsEntity and one EmploymentEntity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("LobPlan")]
    public class LobPlanEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// Plan and registration types are plain ints whose allowed values are not fixed in this
        /// class.
        /// </summary>
        public int LobPlanType { get; set; }
        public int LobRegistrationType { get; set; }
        public string Insurer { get; set; }
        public decimal? InsuredSalaryRisk { get; set; }
        public decimal? InsuredSalaryAge { get; set; }
        /// <summary>
        /// Not nullable, so every row carries a reporting date; a new entity left unset holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime ReportingDate { get; set; }
        /// <summary>
        /// Both existing capital amounts are required and default to zero, unlike the nullable
        /// limits and benefits that follow.
        /// </summary>
        public decimal ExistingCapitalMandatory { get; set; }
        public decimal ExistingCapitalSupplementary { get; set; }
        public decimal? WithdrawalMaximum { get; set; }
        public decimal? PurchaseMaximum { get; set; }
        public int? RetirementFinalDesiredAge { get; set; }
        public int? RetirementFirstDesiredAge { get; set; }
        public int? DisabilityPensionWaitingPeriodInDays { get; set; }
        /// <summary>
        /// Benefits come in Total and Mandatory pairs per cause, except death capital, which has
        /// only a total for accident and for illness.
        /// </summary>
        public decimal? DisabilityPensionAccidentTotal { get; set; }
        public decimal? DisabilityPensionAccidentMandatory { get; set; }
        public decimal? DisabilityChildrenPensionAccidentTotal { get; set; }
        public decimal? DisabilityChildrenPensionAccidentMandatory { get; set; }
        public decimal? SurvivorsPensionAccidentTotal { get; set; }
        public decimal? SurvivorsPensionAccidentMandatory { get; set; }
        public decimal? OrphansPensionAccidentTotal { get; set; }
        public decimal? OrphansPensionAccidentMandatory { get; set; }
        public decimal? DeathCapitalAccidentTotal { get; set; }
        public decimal? DisabilityPensionIllnessTotal { get; set; }
        public decimal? DisabilityPensionIllnessMandatory { get; set; }
        public decimal? DisabilityChildrenPensionIllnessTotal { get; set; }
        public decimal? DisabilityChildrenPensionIllnessMandatory { get; set; }
        public decimal? SurvivorsPensionIllnessTotal { get; set; }
        public decimal? SurvivorsPensionIllnessMandatory { get; set; }
        public bool NoLimitSurvivorsPension { get; set; }
        public decimal? OrphansPensionIllnessTotal { get; set; }
        public decimal? OrphansPensionIllnessMandatory { get; set; }
        public decimal? DeathCapitalIllnessTotal { get; set; }
        /// <summary>
        /// A nullable bool, so null keeps an unanswered value apart from an explicit false.
        /// </summary>
        public bool? HasPremiumWaiver { get; set; }
        public decimal? PurchaseInvestementOfDivorce { get; set; }
        /// <summary>
        /// Conversion rates are kept for three ages, regular, first desired and final desired
        /// retirement, each split into mandatory and supplementary.
        /// </summary>
        public decimal? PensionConversionRateMandatoryAtRegularRetirement { get; set; }
        public decimal? PensionConversionRateSupplementaryAtRegularRetirement { get; set; }
        public decimal? PensionConversionRateMandatoryAtFirstDesiredRetirementAge { get; set; }
        public decimal? PensionConversionRateSupplementaryAtFirstDesiredRetirementAge { get; set; }
        public decimal? PensionConversionRateMandatoryAtFinalDesiredRetirementAge { get; set; }
        public decimal? PensionConversionRateSupplementaryAtFinalDesiredRetirementAge { get; set; }
        public decimal? DrawingRetirementBenefitsFirstDesiredRate { get; set; }
        public bool BenefitingPartnerInTheEventOfDeath { get; set; }

        /// <summary>
        /// Both foreign keys are non-nullable ints, which makes both relationships required under
        /// the framework's conventions.
        /// </summary>
        public int LobDetailsId { get; set; }
        public virtual LobDetailsEntity LobDetails { get; set; }

        public int EmploymentId { get; set; }
        public virtual EmploymentEntity Employment { get; set; }
    }
}
