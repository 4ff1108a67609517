/*
 * Maps one asset line of an IncomeDetailEntity onto the IncomeDetailAssets table, keeping value,
 * income, costs and participation part as decimal columns. The database assigns Id on insert, and
 * IncomeDetailId is the foreign key matched by name to the IncomeDetail navigation.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("IncomeDetailAssets")]
    public class IncomeDetailAssetEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int AssetTypeValue { get; set; }

        public decimal Costs { get; set; }

        public string Description { get; set; }

        public decimal Income { get; set; }

        public decimal ParticipationPart { get; set; }

        public bool IsBusinessAsset { get; set; }

        public decimal Value { get; set; }

        public bool IsCH { get; set; }

        public int IncomeDetailId { get; set; }

        public virtual IncomeDetailEntity IncomeDetail { get; set; }
    }
}
