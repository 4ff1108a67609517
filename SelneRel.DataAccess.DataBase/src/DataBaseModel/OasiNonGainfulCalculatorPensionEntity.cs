/*
 * Maps the pension and other income amounts of one calculator to the
 * OasiNonGainfulCalculatorPensions table, linked by OasiNonGainfulCalculatorId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("OasiNonGainfulCalculatorPensions")]
    public class OasiNonGainfulCalculatorPensionEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Ten required income amounts, each zero when unset.
        /// </summary>
        public decimal Pensions { get; set; }
        public decimal Alimonies { get; set; }
        public decimal PensionsDependentChildren { get; set; }
        public decimal DailyAllowancesSichnessAccident { get; set; }
        public decimal Scholarships { get; set; }
        public decimal RentValueApptFreeOfCharge { get; set; }
        public decimal RegularAllocation { get; set; }
        public decimal StopGapAnnuity { get; set; }
        public decimal UnemploymentBenefits { get; set; }
        public decimal BusinessIncomeOutsideCh { get; set; }
        /// <summary>
        /// Nullable, unlike the amounts above, so a row may leave it empty.
        /// </summary>
        public decimal? TotalValueOverridden { get; set; }

        /// <summary>
        /// A required key, making the calculator link required by convention.
        /// </summary>
        public int OasiNonGainfulCalculatorId { get; set; }
        public virtual OasiNonGainfulCalculatorEntity OasiNonGainfulCalculator { get; set; }
    }
}
