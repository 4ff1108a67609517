/*
 * Holds the rate, the amounts and the minimum of a non-gainful contribution. Each may be unset
 * except the net contribution, which defaults to zero.
 */
namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result
{
    public class FamilyCompensationFundContributionResult
    {
        public decimal? ContributionNonGainfulRate { get; set; }
        public decimal? ContributionNonGainfulAmount { get; set; }
        public decimal? RealOasiContributionAmount { get; set; }
        public decimal? MinimumContribution { get; set; }
        public decimal NetContribution { get; set; }
    }
}
