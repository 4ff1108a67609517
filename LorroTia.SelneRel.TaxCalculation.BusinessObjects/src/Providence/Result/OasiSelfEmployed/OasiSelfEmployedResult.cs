/*
 * One row of a self-employed OASI contribution calculation, keyed by Id and an optional Age. For
 * each step it keeps a base, a rate and the resulting amount, from equity capital interest through
 * adjusted and relevant net income to net contributions, administration costs and the family
 * compensation fund, ending with total and payable charges.
 */
#region Using Directives


#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.OasiSelfEmployed
{
    public class OasiSelfEmployedResult
    {
        #region public properties

        public int Id { get; set; }

        public int? Age { get; set; }

        public decimal RelevantIncome { get; set; }

        public decimal EquityCapital { get; set; }

        /// <summary>
        /// Each base, rate and amount triple is stored as is; no property derives the amount from
        /// base times rate, so a caller fills all three.
        /// </summary>
        public decimal InterestsEquityCapitalBase { get; set; }

        public decimal InterestsEquityCapitalRate { get; set; }

        public decimal InterestsEquityCapital { get; set; }

        /// <summary>
        /// Nullable, unlike the other amounts, so null marks no allowance given.
        /// </summary>
        public decimal? PensionersAllowance { get; set; }

        public decimal NetIncomeAdjusted { get; set; }

        public decimal NetIncomeAdjustedRate { get; set; }

        public decimal ContributionsChargeUpBase { get; set; }

        public decimal ContributionsChargeUpRate { get; set; }

        public decimal ContributionsChargeUp { get; set; }

        public decimal NetIncomeRelevant { get; set; }

        public decimal NetIncomeRelevantRate { get; set; }

        public decimal NetContributionsBase { get; set; }

        public decimal NetContributionsRate { get; set; }

        public decimal NetContributions { get; set; }

        public decimal AdministrationCostsBase { get; set; }

        public decimal AdministrationCostsRate { get; set; }

        public decimal AdministrationCosts { get; set; }

        public decimal FamilyCompensationFundBase { get; set; }

        public decimal FamilyCompensationFundRate { get; set; }

        public decimal FamilyCompensationFund { get; set; }

        public decimal TotalCharges { get; set; }

        public decimal PayableCharges { get; set; }

        #endregion
    }
}
