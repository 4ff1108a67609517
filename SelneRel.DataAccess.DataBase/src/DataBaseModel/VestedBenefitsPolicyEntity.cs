/*
 * Row shape for the VestedBenefitsPolicy table: one policy under a LobDetails record, holding
 * retirement capital and accident or illness amounts for disability and death.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelneRel.DataAccess.DataBase;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("VestedBenefitsPolicy")]
    public class VestedBenefitsPolicyEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Description { get; set; }

        public string ContractNumber { get; set; }

        public decimal? RetirementCapital { get; set; }

        /// <summary>
        /// Each risk has its own nullable expiration date, so retirement, disability and death
        /// cover can end on different dates.
        /// </summary>
        public DateTime? ExpirationDateRetirement { get; set; }

        public DateTime? ExpirationDateDisability { get; set; }

        public DateTime? ExpirationDateDeath { get; set; }

        /// <summary>
        /// A waiting period in days is held only for the disability pension.
        /// </summary>
        public int? DisabilityPensionWaitingPeriodInDays { get; set; }

        public decimal? DisabilityPensionAccident { get; set; }

        public decimal? DisabilityPensionIllness { get; set; }

        public decimal? DeathCapitalAccident { get; set; }

        public decimal? DeathCapitalIllness { get; set; }

        public decimal? DisabilityCapitalIllness { get; set; }

        public decimal? DisabilityCapitalAccident { get; set; }


        public int LobDetailsId { get; set; }

        public virtual LobDetailsEntity LobDetails { get; set; }
    }
}
