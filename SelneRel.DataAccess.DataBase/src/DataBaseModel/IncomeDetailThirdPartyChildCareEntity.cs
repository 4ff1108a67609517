using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A third party child care line of an income detail; Responsibility holds 0, 0.5 or 1.
    /// </summary>
    [Table("IncomeDetailThirdPartyChildCares")]
    public class IncomeDetailThirdPartyChildCareEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public decimal EffectiveCosts { get; set; }
        public decimal Responsibility { get; set; }
        public int ChildId { get; set; }
        public int IncomeDetailId { get; set; }
        public virtual IncomeDetailEntity IncomeDetail { get; set; }
    }
}
