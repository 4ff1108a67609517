/*
 * Stores one domicile entry of an InheritanceGiftTaxPayerEntity in the InheritanceGiftDomiciles
 * table, with a canton code, a municipality name and real-estate transfer tax settings.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("InheritanceGiftDomiciles")]
    public class InheritanceGiftDomicileEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Description { get; set; }

        public int Sequence { get; set; }

        public bool IsRealEstate { get; set; }

        /// <summary>
        /// Canton is a nullable int and may be null, whereas RealestateTransferTaxType is
        /// non-nullable and stores 0 when unset.
        /// </summary>
        public int? Canton { get; set; }

        public string Municipality { get; set; }

        public int RealestateTransferTaxType { get; set; }

        public bool IsSelfHabitated { get; set; }

        public int InheritanceGiftTaxPayerId { get; set; }

        public virtual InheritanceGiftTaxPayerEntity InheritanceGiftTaxPayer { get; set; }
    }
}
