/*
 * Maps the Employment table: an int employment type, a description, an optional workplace canton,
 * start date and final retirement age, and gross income and wage-continuation settings. Each row
 * belongs to one earned-income details row through EarnedIncomeDetailsId. The accident and daily
 * allowance insurance entities point back to it through their EmploymentId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("Employment")]
    public class EmploymentEntity : IEntity
    {
        #region Properties

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int EmploymentType { get; set; }
        public string Description { get; set; }
        public int? CantonWorkplace { get; set; }
        public DateTime? EmploymentSince { get; set; }
        public int? FinalRetirementAge { get; set; }
        public decimal GrossIncome { get; set; }
        public int? ScaleWageContinuationType { get; set; }
        public int? WageContinuationDays { get; set; }
        /// <summary>
        /// EmploymentRate is nullable, while WageContinousRate below is a non-nullable decimal that
        /// is stored as 0 when unset.
        /// </summary>
        public decimal? EmploymentRate { get; set; }
        /// <summary>
        /// A plain bool that is stored as false unless set.
        /// </summary>
        public bool IsAccordingToLaw { get; set; }
        public decimal WageContinousRate { get; set; }

        #endregion

        #region References The Class Is Referenced From

        public int EarnedIncomeDetailsId { get; set; }

        public virtual EarnedIncomeDetailsEntity EarnedincomeDetails { get; set; }

        #endregion
    }
}
