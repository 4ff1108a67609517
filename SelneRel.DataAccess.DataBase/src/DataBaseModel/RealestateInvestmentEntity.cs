using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// An investment counted for a real estate sale's taxable value.
    /// </summary>
    [Table("RealestateInvestments")]
    public class RealestateInvestmentEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// Date is optional, so an investment can be counted without a date. Amount is required and
        /// saves as 0 when unset.
        /// </summary>
        public DateTime? Date { get; set; }
        public int RealestateSaleTaxableValueId { get; set; }
        public virtual RealestateSaleTaxableValueEntity RealestateSaleTaxableValue { get; set; }
    }
}
