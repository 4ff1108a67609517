/*
 * Row shape for the VestedBenefitsAccount table: one account under a LobDetails record, the same
 * parent that VestedBenefitsPolicyEntity uses.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelneRel.DataAccess.DataBase;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("VestedBenefitsAccount")]
    public class VestedBenefitsAccountEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Description { get; set; }

        public string AccountNumber { get; set; }

        public DateTime? ReportingDate { get; set; }

        /// <summary>
        /// Balance and interest rate are nullable here, unlike the required capital and rate on
        /// ThirdPillarAccountEntity.
        /// </summary>
        public decimal? Balance { get; set; }

        public DateTime? ClosureDate { get; set; }

        public decimal? InterestRate { get; set; }

        /// <summary>
        /// Disability payout is flagged separately for accident and for illness.
        /// </summary>
        public bool HasDisabilityPayoutAccident { get; set; }

        public bool HasDisabilityPayoutIllness { get; set; }


        public int LobDetailsId { get; set; }

        public virtual LobDetailsEntity LobDetails { get; set; }
    }
}
