/*
 * Row shape for the ProvisionVariants table: one analysis variant within a dossier, optionally
 * tied to a family.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelneRel.DataAccess.DataBase;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("ProvisionVariants")]
    public class ProvisionVariantEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public bool IsLightVersion { get; set; }

        public string Description { get; set; }

        public DateTime DateOfAnalysis { get; set; }

        public virtual DossierEntity Dossier { get; set; }

        /// <summary>
        /// DossierId is a non-nullable int, so every variant needs a dossier, whereas FamilyId
        /// below may be null.
        /// </summary>
        public int DossierId { get; set; }

        public virtual FamilyEntity Family { get; set; }

        public int? FamilyId { get; set; }

        /// <summary>
        /// No navigation property accompanies this key; it is a plain column.
        /// </summary>
        public int? IncomeAssetVariantId { get; set; }
    }
}
