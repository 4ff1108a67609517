using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// Income repartition settings of an income tax payer.
    /// </summary>
    [Table("IncomeTaxPayerRepartitionIncome")]
    public class IncomeTaxPayerRepartitionIncomeEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// The three manual allocations are non-nullable decimals, so each row always carries all
        /// three, and unset ones save as 0.
        /// </summary>
        public decimal ManualAllocationEarnedIncome { get; set; }
        public decimal ManualAllocationNetYieldAssetsOne { get; set; }
        public decimal ManualAllocationSocialDeductions { get; set; }
        public int IncomeTaxPayerId { get; set; }
        public virtual IncomeTaxPayerEntity IncomeTaxPayer { get; set; }
    }
}
