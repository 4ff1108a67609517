/*
 * Maps extra amounts for one provision to the LobDetails table; ProvisionId and its navigation tie
 * each row to one provision row.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("LobDetails")]
    public class LobDetailsEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// All amounts here are nullable, so an unknown value is stored as NULL rather than zero.
        /// </summary>
        public decimal? VestedBenefits { get; set; }
        public decimal? ExistingCapitalThirdPillar { get; set; }

        public int ProvisionId { get; set; }
        public virtual ProvisionEntity Provision { get; set; }

        public decimal? PurchaseCorrection { get; set; }
    }
}
