using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// The life annuity and withdrawal plan calculator of the dossier.
    /// </summary>
    [Table("LifeAnnuityWithdrawalPlanCalculators")]
    public class LifeAnnuityWithdrawalPlanCalculatorEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int DossierId { get; set; }
        public virtual DossierEntity Dossier { get; set; }
        /// <summary>
        /// FamilyId is optional, so this calculator can exist on a dossier that has no family.
        /// DossierId is always required.
        /// </summary>
        public int? FamilyId { get; set; }
        public virtual FamilyEntity Family { get; set; }
    }
}
