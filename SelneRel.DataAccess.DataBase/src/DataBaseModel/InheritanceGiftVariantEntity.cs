/*
 * Represents one inheritance or gift scenario of a DossierEntity in the InheritanceGiftVariants
 * table, with a year, a canton code, a municipality and an optional total.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("InheritanceGiftVariants")]
    public class InheritanceGiftVariantEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Description { get; set; }

        public int Sequence { get; set; }

        public int Year { get; set; }

        /// <summary>
        /// IsGift is a plain bool, so a row created without setting it reads back as false.
        /// </summary>
        public bool IsGift { get; set; }

        public int CantonType { get; set; }

        public string Municipality { get; set; }

        public decimal? TotalSuccession { get; set; }

        public int DossierId { get; set; }

        public virtual DossierEntity Dossier { get; set; }
    }
}
