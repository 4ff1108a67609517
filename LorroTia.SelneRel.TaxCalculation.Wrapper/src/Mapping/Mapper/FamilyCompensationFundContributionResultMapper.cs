/*
 * Copies a family compensation fund contribution result, field for field and in both directions,
 * between the wrapper's exchange object and the VelbeVik OasiNonGainful calculation type. Unlike
 * most mappers here, the class is public.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    /// <summary>
    /// Both Perform overrides assign the same five values: the non-gainful contribution amount and
    /// rate, the minimum contribution, the net contribution and the real Oasi contribution amount.
    /// </summary>
    public class FamilyCompensationFundContributionResultMapper : Mapper<ExchangeObjects.FamilyCompensationFundContributionResult, VelbeVik.Calculations.OasiNonGainful.FamilyCompensationFundContributionResult>
    {
        #region Singleton

        /// <summary>
        /// Filled on the first read of Instance and reused afterwards.
        /// </summary>
        private static FamilyCompensationFundContributionResultMapper _instance;

        private FamilyCompensationFundContributionResultMapper()
        {
        }

        /// <summary>
        /// Singleton
        /// </summary>
        public static FamilyCompensationFundContributionResultMapper Instance
        {
            get { return _instance ?? (_instance = new FamilyCompensationFundContributionResultMapper()); }
        }

        #endregion

        /// <summary>
        /// Maps from wrapper exchange object to calculation.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        protected override void Perform(ExchangeObjects.FamilyCompensationFundContributionResult source, VelbeVik.Calculations.OasiNonGainful.FamilyCompensationFundContributionResult target)
        {
            // Neither argument is checked, so a null source or target fails here with
            // NullReferenceException; the values are copied without conversion.
            target.ContributionNonGainfulAmount = source.ContributionNonGainfulAmount;
            target.ContributionNonGainfulRate = source.ContributionNonGainfulRate;
            target.MinimumContribution = source.MinimumContribution;
            target.NetContribution = source.NetContribution;
            target.RealOasiContributionAmount = source.RealOasiContributionAmount;
        }

        /// <summary>
        /// Maps from calculation to wrapper exchange object.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        protected override void Perform(VelbeVik.Calculations.OasiNonGainful.FamilyCompensationFundContributionResult source, ExchangeObjects.FamilyCompensationFundContributionResult target)
        {
            // Exact mirror of the other direction, so a round trip returns the same five values.
            target.ContributionNonGainfulAmount = source.ContributionNonGainfulAmount;
            target.ContributionNonGainfulRate = source.ContributionNonGainfulRate;
            target.MinimumContribution = source.MinimumContribution;
            target.NetContribution = source.NetContribution;
            target.RealOasiContributionAmount = source.RealOasiContributionAmount;
        }
    }
}
