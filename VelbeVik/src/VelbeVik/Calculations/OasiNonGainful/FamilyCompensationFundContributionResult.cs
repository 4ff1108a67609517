/*
 * Holds the family compensation fund figures for one non-gainful person and sits inside
 * OasiNonGainfulPersonResult. Only NetContribution is non-nullable, so every other amount may be
 * null.
 */
namespace VelbeVik.Calculations.OasiNonGainful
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
