using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// The Oasi benefit calculator of the dossier.
    /// </summary>
    [Table("OasiBenefitCalculators")]
    public class OasiBenefitCalculatorEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int DossierId { get; set; }
        public virtual DossierEntity Dossier { get; set; }
        /// <summary>
        /// A calculator may have no family, but it must always have a dossier.
        /// </summary>
        public int? FamilyId { get; set; }
        public virtual FamilyEntity Family { get; set; }
    }
}
