using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A correction line of an income detail.
    /// </summary>
    [Table("IncomeDetailCorrections")]
    public class IncomeDetailCorrectionEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The canton and federal values are separate non-nullable decimals, so an unset level
        /// saves as 0, not null.
        /// </summary>
        public decimal ValueIncomeCanton { get; set; }
        public decimal ValueIncomeFederal { get; set; }
        public int IncomeDetailId { get; set; }
        public virtual IncomeDetailEntity IncomeDetail { get; set; }
    }
}
