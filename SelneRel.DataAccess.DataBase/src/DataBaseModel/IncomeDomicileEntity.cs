using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A domicile of an income tax payer.
    /// </summary>
    [Table("IncomeDomiciles")]
    public class IncomeDomicileEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int DomicileTypeValue { get; set; }
        /// <summary>
        /// StartDate and EndDate are both required, so every domicile is stored with a closed
        /// period.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Sequence orders the domiciles, while IsMainTaxDomicile marks the main one independently
        /// of that order.
        /// </summary>
        public int Sequence { get; set; }
        public bool IsMainTaxDomicile { get; set; }
        public int? TariffTypeCantonValue { get; set; }
        public string Description { get; set; }
        public int IncomeTaxPayerId { get; set; }
        public virtual IncomeTaxPayerEntity IncomeTaxPayer { get; set; }
    }
}
