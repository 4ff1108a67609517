/*
 * Keeps the employment income and related deduction inputs of one IncomeDetailEntity in the
 * IncomeDetailPurchases table, with every quantity stored as a Leading and a Second column. Gross
 * amounts, allowances and contributions are non-nullable and default to zero. The net,
 * social-deduction and HasLob columns are nullable, so a value that was not entered can be told
 * apart from zero or false. IncomeDetailId is the foreign key behind the IncomeDetail navigation.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("IncomeDetailPurchases")]
    public class IncomeDetailPurchaseEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public decimal EmploymentGrossLeading { get; set; }

        public decimal EmploymentGrossSecond { get; set; }

        public decimal? EmploymentNetLeading { get; set; }

        public decimal? EmploymentNetSecond { get; set; }

        public decimal FamilyAllowancesLeading { get; set; }

        public decimal FamilyAllowancesSecond { get; set; }

        /// <summary>
        /// Nullable bools give three states (true, false and null), so code reading these columns
        /// must handle null separately from false.
        /// </summary>
        public bool? HasLobLeading { get; set; }

        public bool? HasLobSecond { get; set; }

        public decimal LobContributionsLeading { get; set; }

        public decimal LobContributionsSecond { get; set; }

        public decimal OccupationalExpensesLeading { get; set; }

        public decimal OccupationalExpensesSecond { get; set; }

        public decimal OccupationalExpensesTravelCostsLeading { get; set; }

        public decimal OccupationalExpensesTravelCostsSecond { get; set; }

        public decimal OccupationalExpensesLunchOutCostsLeading { get; set; }

        public decimal OccupationalExpensesLunchOutCostsSecond { get; set; }

        public decimal OccupationalExpensesWeeklyStayCostsLeading { get; set; }

        public decimal OccupationalExpensesWeeklyStayCostsSecond { get; set; }

        /// <summary>
        /// Unlike the HasLob columns, these flags are plain bool columns that read back as false
        /// when never set, so false cannot also mean unknown here.
        /// </summary>
        public bool OccupationalExpensesSecondIncomeLeading { get; set; }

        public bool OccupationalExpensesSecondIncomeSecond { get; set; }

        public bool OccupationalExpensesLumpsumLeading { get; set; }

        public bool OccupationalExpensesLumpsumSecond { get; set; }

        public decimal OtherIncomeLeading { get; set; }

        public decimal OtherIncomeSecond { get; set; }

        public decimal? SocialDeductionsLeading { get; set; }

        public decimal? SocialDeductionsSecond { get; set; }

        /// <summary>
        /// Corrections are split by canton and federal level for both the Leading and the Second
        /// side, giving four columns that this class stores independently.
        /// </summary>
        public decimal OccupationalExpensesCorrectionCantonLeading { get; set; }

        public decimal OccupationalExpensesCorrectionFederalLeading { get; set; }

        public decimal OccupationalExpensesCorrectionCantonSecond { get; set; }

        public decimal OccupationalExpensesCorrectionFederalSecond { get; set; }

        public decimal OasiContributionsNonGainfulLeading { get; set; }

        public decimal OasiContributionsNonGainfulSecond { get; set; }

        public int IncomeDetailId { get; set; }

        public virtual IncomeDetailEntity IncomeDetail { get; set; }
    }
}
