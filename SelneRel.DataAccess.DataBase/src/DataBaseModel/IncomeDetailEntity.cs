using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// The income detail of a domicile; its lines hang from it.
    /// </summary>
    [Table("IncomeDetails")]
    public class IncomeDetailEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int IncomeDomicileId { get; set; }
        public virtual IncomeDomicileEntity IncomeDomicile { get; set; }
    }
}
