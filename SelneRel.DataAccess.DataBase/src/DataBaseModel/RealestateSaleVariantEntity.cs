/*
 * Row shape for the RealestateSaleVariants table: one real-estate sale variant within a dossier.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelneRel.DataAccess.DataBase;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("RealestateSaleVariants")]
    public class RealestateSaleVariantEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Description { get; set; }

        public int? Partnership { get; set; }
        
        /// <summary>
        /// Sequence is a plain int; no uniqueness rule is declared on it here.
        /// </summary>
        public int Sequence { get; set; }

        public bool IsLegalBody { get; set; }

        public int RealestateTransferTaxPayerType { get; set; }



        /// <summary>
        /// As in ProvisionVariantEntity, the dossier key is required while the family key is
        /// nullable.
        /// </summary>
        public int DossierId { get; set; }

        public virtual DossierEntity Dossier { get; set; }

        public int? FamilyId { get; set; }

        public virtual FamilyEntity Family { get; set; }
    }
}
