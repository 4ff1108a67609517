using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A tax payer of an inheritance or gift variant; RelationshipType is the beneficiary type number.
    /// </summary>
    [Table("InheritanceGiftTaxPayers")]
    public class InheritanceGiftTaxPayerEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string Description { get; set; }
        public int RelationshipType { get; set; }
        public int Sequence { get; set; }
        public int InheritanceGiftVariantId { get; set; }
        public virtual InheritanceGiftVariantEntity InheritanceGiftVariant { get; set; }
    }
}
