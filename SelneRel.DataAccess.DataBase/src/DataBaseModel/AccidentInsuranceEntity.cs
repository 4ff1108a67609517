/*
 * Maps one row of the AccidentInsurance table through Entity Framework data annotations. A row
 * holds a database-generated key, flags and nullable amounts for a base and a supplementary
 * accident insurance, and benefit factors stored in BelowMax/OverMax pairs. Each row is tied to
 * one employment through EmploymentId and to one details row through AccidentInsuranceDetailsId.
 * The virtual navigation properties let EF load those related rows.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("AccidentInsurance")]
    public class AccidentInsuranceEntity : IEntity
    {
        #region Properties

        /// <summary>
        /// With Identity generation the database assigns Id when the row is inserted.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public bool HasAccidentInsurance { get; set; }
        public decimal? AccidentInsuranceInsuredSalary { get; set; }
        public string AccidentInsuranceInsurerDescription { get; set; }
        public bool HasAccidentInsuranceSupplementary { get; set; }
        public decimal? AccidentInsuranceSupplementaryInsuredSalary { get; set; }
        public string AccidentInsuranceSupplementaryInsurerDescription { get; set; }
        /// <summary>
        /// Every factor is nullable, so a factor that was never entered is stored as NULL, not as
        /// 0.
        /// </summary>
        public decimal? DeathCapitalAccidentInsuranceSupplementaryFactorBelowMax { get; set; }
        public decimal? DeathCapitalAccidentInsuranceSupplementaryFactorOverMax { get; set; }
        public decimal? SurvivorsPensionAccidentInsuranceSupplementaryFactorBelowMax { get; set; }
        public decimal? SurvivorsPensionAccidentInsuranceSupplementaryFactorOverMax { get; set; }
        public decimal? DisabilityCapitalAccidentInsuranceSupplementaryFactorBelowMax { get; set; }
        public decimal? DisabilityCapitalAccidentInsuranceSupplementaryFactorOverMax { get; set; }
        public decimal? DisabilityPensionAccidentInsuranceSupplementaryFactorBelowMax { get; set; }
        public decimal? DisabilityPensionAccidentInsuranceSupplementaryFactorOverMax { get; set; }
        /// <summary>
        /// The waiting period is a whole-number int?, unlike the decimal factors around it.
        /// </summary>
        public int? DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary { get; set; }
        public decimal? DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax { get; set; }
        public decimal? DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax { get; set; }

        #endregion

        #region Reference Properties

        /// <summary>
        /// EmploymentId is a non-nullable int paired with the Employment navigation, so each row
        /// has to carry an employment key.
        /// </summary>
        public int EmploymentId { get; set; }

        public virtual EmploymentEntity Employment { get; set; }

        #endregion

        #region References The Class Is Referenced From

        /// <summary>
        /// AccidentInsuranceDetailsId is non-nullable as well, so each row has to carry a details
        /// key.
        /// </summary>
        public int AccidentInsuranceDetailsId { get; set; }

        public virtual AccidentInsuranceDetailsEntity AccidentInsuranceDetails { get; set; }

        #endregion
    }
}
