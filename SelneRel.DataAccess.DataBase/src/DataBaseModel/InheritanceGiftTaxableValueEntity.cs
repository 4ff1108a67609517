/*
 * Holds the computed amounts for one InheritanceGiftDomicileEntity in the
 * InheritanceGiftTaxableValues table, linked through InheritanceGiftDomicileId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("InheritanceGiftTaxableValues")]
    public class InheritanceGiftTaxableValueEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Every amount is nullable, so a value that has not been computed stays null.
        /// DonatorPaysTaxes is a plain bool and defaults to false.
        /// </summary>
        public decimal? Allowance { get; set; }

        public decimal? InheritedAmount { get; set; }

        public decimal? RatedefiningValue { get; set; }

        public decimal? TaxableValue { get; set; }

        public bool DonatorPaysTaxes { get; set; }

        public decimal? NetAmountAfterTaxes { get; set; }

        public int InheritanceGiftDomicileId { get; set; }

        public virtual InheritanceGiftDomicileEntity InheritanceGiftDomicile { get; set; }
    }
}
