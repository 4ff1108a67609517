/*
 * Maps one year of carried forward losses to the LossesCarriedForward table, with one amount for
 * the federation and one for the canton.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("LossesCarriedForward")]
    public class LossesCarriedForwardEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int Year { get; set; }
        public decimal AnnualLossFederation { get; set; }
        public decimal AnnualLossCanton { get; set; }

        // Fremdschlüssel für die Beziehung 1:n
        public int ProfitCapitalDetailsId { get; set; }

        /// <summary>
        /// Names the key property explicitly; the navigation is not virtual, so it cannot be lazy
        /// loaded through a proxy.
        /// </summary>
        [ForeignKey(nameof(ProfitCapitalDetailsId))]
        public ProfitCapitalDetailsEntity ProfitCapitalDetails { get; set; }
    }
}
