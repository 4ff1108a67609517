using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A domicile of a profit and capital tax payer.
    /// </summary>
    [Table("ProfitCapitalDomicile")]
    public class ProfitCapitalDomicileEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// This enum number lacks the Value suffix used in IncomeDomicileEntity; the property name
        /// gives the column name, so keep it as is.
        /// </summary>
        public int DomicileType { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsMainTaxDomicile { get; set; }
        public int Sequence { get; set; }
        public int ProfitCapitalTaxPayerId { get; set; }
        public virtual ProfitCapitalTaxPayerEntity ProfitCapitalTaxPayer { get; set; }
    }
}
