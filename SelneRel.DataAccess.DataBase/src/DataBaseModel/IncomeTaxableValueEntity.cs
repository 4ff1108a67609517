/*
 * Persists the taxable values of one IncomeDomicileEntity: taxable, rate-defining and privileged
 * amounts per canton and federation, plus net income figures. The Table attribute maps the class
 * to IncomeDomicileTaxableValues, a name that differs from the class name, so the table cannot be
 * found by searching for the class name.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("IncomeDomicileTaxableValues")]
    public class IncomeTaxableValueEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public decimal? PrivilegedAssets { get; set; }

        public decimal? PrivilegedIncomeCanton { get; set; }

        public decimal? PrivilegedIncomeFederation { get; set; }

        public decimal? RatedefAssets { get; set; }

        public decimal? RatedefIncomeCanton { get; set; }

        public decimal? RatedefIncomeFederation { get; set; }

        public decimal? TaxableIncomeCanton { get; set; }

        public decimal? TaxableIncomeFederation { get; set; }

        public decimal? TaxableAssets { get; set; }

        /// <summary>
        /// The two DiffAmount columns are the only non-nullable amounts here and read back as zero
        /// when unset. Every other amount is nullable, so null means no value was stored.
        /// </summary>
        public decimal DiffAmountIncome { get; set; }

        public decimal DiffAmountAssets { get; set; }

        public decimal? InvestmentIncome { get; set; }

        public decimal? TotalSocialDeductions { get; set; }

        public decimal? NetIncome { get; set; }

        public decimal? RebateGe { get; set; }

        public decimal? MovablePropertyIncome { get; set; }

        public decimal? SecondIncome { get; set; }

        public decimal? PrivilegedDividend { get; set; }

        public decimal? NetIncomeDeducted { get; set; }

        public int IncomeDomicileId { get; set; }

        public virtual IncomeDomicileEntity IncomeDomicile { get; set; }
    }
}
