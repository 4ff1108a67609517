/*
 * Maps the DailyAllowanceInsurance table: optional daily allowance rates for illness and for
 * accident, plus a waiting period and a payment duration counted in days. Each row is tied to one
 * employment through the required EmploymentId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("DailyAllowanceInsurance")]
    public class DailyAllowanceInsuranceEntity : IEntity
    {
        #region Properties

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public decimal? DailyAllowanceInsuranceRateIllness { get; set; }
        public decimal? DailyAllowanceInsuranceRateAccident { get; set; }
        /// <summary>
        /// Both day counts are nullable, so an unset value (NULL) stays distinct from 0 days.
        /// </summary>
        public int? DailyAllowanceWaitingPeriodDays { get; set; }
        public int? DailyAllowancePaymentDurationDays { get; set; }

        #endregion

        #region Reference Properties

        public int EmploymentId { get; set; }

        public virtual EmploymentEntity Employment { get; set; }

        #endregion
    }
}
