using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A capital payment of a person in the 3a return calculation.
    /// </summary>
    [Table("IxsaNiaCapitalPayments")]
    public class IxsaNiaCapitalPaymentEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int Sequence { get; set; }
        public int Year { get; set; }
        public decimal Capital { get; set; }
        public int Providence3ARoiPersonId { get; set; }
        public virtual IxsaNiaPersonEntity Providence3ARoiPerson { get; set; }
    }
}
