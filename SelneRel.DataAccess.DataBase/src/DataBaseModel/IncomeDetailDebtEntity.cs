using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A debt line of an income detail.
    /// </summary>
    [Table("IncomeDetailDebts")]
    public class IncomeDetailDebtEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// DebtTypeValue is an enum number stored as int. Amount and Interests are non-nullable, so
        /// missing figures save as 0.
        /// </summary>
        public int DebtTypeValue { get; set; }
        public string Description { get; set; }
        public decimal Amount { get; set; }
        public decimal Interests { get; set; }
        public int IncomeDetailId { get; set; }
        public virtual IncomeDetailEntity IncomeDetail { get; set; }
    }
}
