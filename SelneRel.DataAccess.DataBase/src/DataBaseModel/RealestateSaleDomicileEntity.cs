using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A domicile of a real estate sale tax payer.
    /// </summary>
    [Table("RealestateSaleDomiciles")]
    public class RealestateSaleDomicileEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// SaleDate is required, unlike the optional date on investments, so every domicile carries
        /// the date of its sale.
        /// </summary>
        public DateTime SaleDate { get; set; }
        public bool IsSelfHabitated { get; set; }
        public int Sequence { get; set; }
        public int RealestateSaleTaxPayerId { get; set; }
        public virtual RealestateSaleTaxPayerEntity RealestateSaleTaxPayer { get; set; }
    }
}
