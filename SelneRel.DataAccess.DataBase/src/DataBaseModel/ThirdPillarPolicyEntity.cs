/*
 * Row shape for the ThirdPillarPolicy table: one policy under a ThirdPillarDetails record, holding
 * premiums and cover amounts for retirement, disability and death. Apart from the keys, the flags
 * and the text fields, every value is nullable, so a cover the policy lacks can be stored as null
 * rather than 0.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelneRel.DataAccess.DataBase;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("ThirdPillarPolicy")]
    public class ThirdPillarPolicyEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Description { get; set; }

        public bool IsExisting { get; set; }

        public bool IsPillar3a { get; set; }

        //normal
        public decimal? AnnualPremium { get; set; }

        /// <summary>
        /// PremiumWaiver is a required flag, so it reads false rather than null when not set.
        /// </summary>
        public bool PremiumWaiver { get; set; }

        public decimal? SinglePremium { get; set; }

        public Guid? ProductTemplateId { get; set; }

        public DateTime? ExpirationDate { get; set; }

        //risk retirement
        public decimal? RetirementCapitalGuaranteed { get; set; }

        public decimal? RetirementCapitalSurplus { get; set; }

        public decimal? RetirementPensionGuaranteed { get; set; }

        public decimal? RetirementPensionSurplus { get; set; }


        //risk Disability
        public int? DailyAllowanceWaitingPeriodInDays { get; set; }

        /// <summary>
        /// Benefits are split into accident and illness amounts, so each one can be stored or left
        /// null on its own.
        /// </summary>
        public decimal? DailyAllowanceYearlyAmountAccident { get; set; }

        public decimal? DailyAllowanceYearlyAmountIllness { get; set; }

        public DateTime? DailyAllowanceExpirationDate { get; set; }

        /// <summary>
        /// The daily allowance can be bounded both by an expiration date and by a duration in days.
        /// Both are nullable and do not depend on each other here.
        /// </summary>
        public int? DailyAllowanceDurationInDays { get; set; }

        public int? DisabilityCapitalWaitingPeriodInDays { get; set; }

        public decimal? DisabilityCapitalYearlyAmountAccident { get; set; }

        public decimal? DisabilityCapitalYearlyAmountIllness { get; set; }

        public DateTime? DisabilityCapitalExpirationDate { get; set; }


        public int? DisabilityPensionWaitingPeriodInDays { get; set; }

        public decimal? DisabilityPensionYearlyAmountAccident { get; set; }

        public decimal? DisabilityPensionYearlyAmountIllness { get; set; }

        public DateTime? DisabilityPensionExpirationDate { get; set; }

        /// <summary>
        /// Only the disability pension carries an index field.
        /// </summary>
        public decimal? DisabilityPensionIndex { get; set; }

        //risk Death
        public decimal? DeathCapitalAccident { get; set; }

        public decimal? DeathCapitalIllness { get; set; }

        public DateTime? DeathCapitalExpirationDate { get; set; }



        public decimal? SurvivorPensionAccident { get; set; }

        public decimal? SurvivorPensionIllness { get; set; }

        public DateTime? SurvivorPensionExpirationDate { get; set; }

        public string ProductDescription { get; set; }

        /// <summary>
        /// Nullable, so having no surrender value is kept apart from a value of 0.
        /// </summary>
        public decimal? SurrenderValue { get; set; }

        public int ThirdPillarDetailsId { get; set; }

        public virtual ThirdPillarDetailsEntity ThirdPillarDetails { get; set; }
    }
}
