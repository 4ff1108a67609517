/*
 * One person's ordinary-tax figures: four income amounts, then six deduction amounts, all plain
 * decimals. Because they are not nullable, a figure that was never entered reads as zero and
 * cannot be told apart from an actual zero.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class OrdinaryTaxPersonDto
    {
        /// <summary>
        /// Incomes
        /// </summary>
        public decimal GainfulEmployment { get; set; }
        public decimal BusinessIncome { get; set; }
        public decimal Pensions { get; set; }
        public decimal LossOfEarning { get; set; }
        /// <summary>
        /// Deductions
        /// </summary>
        public decimal DeductionCommute { get; set; }
        public decimal DeductionMealsAwayFromHome { get; set; }
        public decimal DeductionOtherProfessionalExpenses { get; set; }
        public decimal DeductionPayments3a { get; set; }
        public decimal DeductionPurchaseIntoPensionFund { get; set; }
        public decimal DeductionTrainingCosts { get; set; }
    }
}
