namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// OASI contribution of one non-gainfully employed person.
    /// </summary>
    public class OasiNonGainfulPersonResult
    {
        public decimal RelevantAmount { get; set; }

        /// <summary>
        /// The widowed results are nullable and are kept beside the regular ones, not folded into
        /// them.
        /// </summary>
        public decimal? RelevantAmountWidowed { get; set; }

        public decimal MandatoryContribution { get; set; }

        public decimal? MandatoryContributionWidowed { get; set; }

        public decimal MandatoryContributionTotal { get; set; }

        public decimal EligibleContribution { get; set; }

        public decimal NetContribution { get; set; }

        public decimal AdministrationCosts { get; set; }

        public decimal AdministrationCostsRate { get; set; }

        /// <summary>
        /// A nested reference, null unless assigned.
        /// </summary>
        public FamilyCompensationFundContributionResult FamilyCompensationFundContributionResult { get; set; }

        public decimal TotalContribution { get; set; }
    }
}
