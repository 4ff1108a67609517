/*
 * Groups nullable relevant-income amounts for disability, death, retirement, early retirement and
 * combined cases, several of them paired with a Second counterpart. A null value marks an amount
 * as unset, which is distinct from zero. The class holds no logic and nothing here fills its
 * properties.
 */
namespace Providence.Calculation.Logic.Logic.Oasi
{
    public class OasiIncomes
    {
        #region Properties

        public decimal? RiskRelevantIncomeDisability { get; set; }

        public decimal? RiskRelevantIncomeDeath { get; set; }

        public decimal? DisabilityRetirementRelevantIncome { get; set; }

        public decimal? DisabilityRetirementRelevantIncomeSecond { get; set; }

        public decimal? DisabilityRetirementBothRelevantIncome { get; set; }

        public decimal? DisabilityRetirementBothRelevantIncomeSecond { get; set; }

        /// <summary>
        /// Unlike the other Second properties, this one has no first-person counterpart in the
        /// class.
        /// </summary>
        public decimal? DeathRetirementRelevantIncomeSecond { get; set; }

        public decimal? RetirementRelevantIncome { get; set; }

        public decimal? RetirementRelevantIncomeSecond { get; set; }

        public decimal? EarlyRetirementRelevantIncome { get; set; }

        public decimal? EarlyRetirementRelevantIncomeSecond { get; set; }

        public decimal? RetirementBothRelevantIncome { get; set; }

        public decimal? RetirementBothRelevantIncomeSecond { get; set; }

        #endregion Properties
    }
}
