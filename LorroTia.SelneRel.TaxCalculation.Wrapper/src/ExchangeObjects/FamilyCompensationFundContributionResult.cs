namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// Contribution of a non-gainfully employed person to the family compensation fund.
    /// </summary>
    public class FamilyCompensationFundContributionResult
    {
        public decimal? ContributionNonGainfulRate { get; set; }

        public decimal? ContributionNonGainfulAmount { get; set; }

        public decimal? RealOasiContributionAmount { get; set; }

        public decimal? MinimumContribution { get; set; }

        public decimal NetContribution { get; set; }
    }
}
