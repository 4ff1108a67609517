using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// An income tax variant of the dossier.
    /// </summary>
    [Table("IncomeVariants")]
    public class IncomeVariantEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// PartnershipTypeValue and FamilyId are optional: a variant need not name a family, but it
        /// always belongs to a dossier.
        /// </summary>
        public int? PartnershipTypeValue { get; set; }
        public int Year { get; set; }
        public string Description { get; set; }
        public int Sequence { get; set; }
        public int DossierId { get; set; }
        public virtual DossierEntity Dossier { get; set; }
        public int? FamilyId { get; set; }
        public virtual FamilyEntity Family { get; set; }
    }
}
