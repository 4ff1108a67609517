/*
 * Maps the asset amounts of one calculator to the OasiNonGainfulCalculatorAssets table, keyed back
 * through OasiNonGainfulCalculatorId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("OasiNonGainfulCalculatorAssets")]
    public class OasiNonGainfulCalculatorAssetEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public decimal SavingsAccounts { get; set; }
        public decimal Securities { get; set; }
        public decimal AssetsWithUsufruct { get; set; }
        public decimal RealEstateNetAssets { get; set; }
        /// <summary>
        /// The only nullable amount, so a row may leave it empty while the four asset amounts are
        /// always stored.
        /// </summary>
        public decimal? TotalValueOverridden { get; set; }

        public int OasiNonGainfulCalculatorId { get; set; }
        public virtual OasiNonGainfulCalculatorEntity OasiNonGainfulCalculator { get; set; }
    }
}
