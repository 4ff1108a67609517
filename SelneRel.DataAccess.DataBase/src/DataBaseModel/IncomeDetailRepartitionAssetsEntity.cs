/*
 * Stores the manual asset allocation totals of one IncomeDetailEntity in the
 * IncomeDetailRepartitionAssets table, linked through IncomeDetailId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("IncomeDetailRepartitionAssets")]
    public class IncomeDetailRepartitionAssetsEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public decimal ManualAllocationAssetsTotal { get; set; }

        public decimal ManualAllocationNetAssets { get; set; }

        public decimal ManualAllocationTaxableAssets { get; set; }

        /// <summary>
        /// RepartitionFactor is the only nullable column here, so a missing factor stays null while
        /// the three manual totals fall back to zero.
        /// </summary>
        public decimal? RepartitionFactor { get; set; }

        public int IncomeDetailId { get; set; }

        public virtual IncomeDetailEntity IncomeDetail { get; set; }
    }
}
