using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// Equity capital figures of an Oasi self employed record.
    /// </summary>
    [Table("OasiSelfEmployedEquityCapital")]
    public class OasiSelfEmployedEquityCapitalEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public decimal EquityCapitalBalance { get; set; }
        /// <summary>
        /// The tax value and the book value of the real estates are kept side by side; both are
        /// required and save as 0 when unset.
        /// </summary>
        public decimal TaxValueRealEstates { get; set; }
        public decimal BookValueRealEstates { get; set; }
        public decimal MortgageAmount { get; set; }
        public int OasiSelfEmployedId { get; set; }
        public virtual OasiSelfEmployedEntity OasiSelfEmployed { get; set; }
    }
}
