using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A providence capital payment at a domicile.
    /// </summary>
    [Table("ProvidencecapitalPayments")]
    public class ProvidenceCapitalPaymentEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// The lowercase c in ProvidencecapitalTypeValue and ProvidencecapitalDomicileId is part of
        /// the mapped names; renaming these properties changes the columns.
        /// </summary>
        public int ProvidencecapitalTypeValue { get; set; }
        public decimal Amount { get; set; }
        public bool ForLeading { get; set; }
        public bool OnlyRatedefining { get; set; }
        public int ProvidencecapitalDomicileId { get; set; }
        public virtual ProvidenceCapitalDomicileEntity ProvidencecapitalDomicile { get; set; }
    }
}
