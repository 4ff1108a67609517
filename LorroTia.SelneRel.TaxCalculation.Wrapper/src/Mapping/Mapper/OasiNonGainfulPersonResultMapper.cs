/*
 * Copies the contribution results for one person in both directions between the wrapper's exchange
 * object and the VelbeVik OasiNonGainful result type. The amount, rate and widowed fields are
 * assigned directly. The nested family compensation fund result is handed on to
 * FamilyCompensationFundContributionResultMapper, so changes to that nested type belong there.
 * OasiNonGainfulResultMapper calls this mapper once for each person result it finds.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    internal class OasiNonGainfulPersonResultMapper
        : Mapper<OasiNonGainfulPersonResult, VelbeVik.Calculations.OasiNonGainful.OasiNonGainfulPersonResult>
    {
        #region Fields

        /// <summary>
        /// Shared instance, created lazily by Instance.
        /// </summary>
        private static OasiNonGainfulPersonResultMapper instance;

        #endregion

        #region Constructors

        private OasiNonGainfulPersonResultMapper()
        {
        }

        #endregion

        #region Properties

        public static OasiNonGainfulPersonResultMapper Instance
        {
            // Returns the same mapper on every call after the first, and the private constructor
            // keeps callers from making another one.
            get { return instance ?? (instance = new OasiNonGainfulPersonResultMapper()); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Wrapper-to-engine direction, in which every listed field of the target is overwritten,
        /// including the widowed amounts.
        /// </summary>
        protected override void Perform(
            OasiNonGainfulPersonResult source,
            VelbeVik.Calculations.OasiNonGainful.OasiNonGainfulPersonResult target)
        {
            target.AdministrationCosts = source.AdministrationCosts;
            target.AdministrationCostsRate = source.AdministrationCostsRate;
            target.EligibleContribution = source.EligibleContribution;
            target.MandatoryContribution = source.MandatoryContribution;
            target.MandatoryContributionTotal = source.MandatoryContributionTotal;
            target.NetContribution = source.NetContribution;
            target.MandatoryContributionWidowed = source.MandatoryContributionWidowed;
            target.RelevantAmount = source.RelevantAmount;
            target.RelevantAmountWidowed = source.RelevantAmountWidowed;
            target.TotalContribution = source.TotalContribution;
            // The nested result is passed on without a null check, so what happens when it is
            // missing is decided by FamilyCompensationFundContributionResultMapper.Map.
            target.FamilyCompensationFundContributionResult =
                FamilyCompensationFundContributionResultMapper.Instance.Map(
                    source.FamilyCompensationFundContributionResult);
        }

        /// <summary>
        /// Engine-to-wrapper direction, using the same field list as above in reverse so both
        /// directions stay symmetric.
        /// </summary>
        protected override void Perform(
            VelbeVik.Calculations.OasiNonGainful.OasiNonGainfulPersonResult source,
            OasiNonGainfulPersonResult target)
        {
            target.AdministrationCosts = source.AdministrationCosts;
            target.AdministrationCostsRate = source.AdministrationCostsRate;
            target.EligibleContribution = source.EligibleContribution;
            target.MandatoryContribution = source.MandatoryContribution;
            target.MandatoryContributionTotal = source.MandatoryContributionTotal;
            target.NetContribution = source.NetContribution;
            target.MandatoryContributionWidowed = source.MandatoryContributionWidowed;
            target.RelevantAmount = source.RelevantAmount;
            target.RelevantAmountWidowed = source.RelevantAmountWidowed;
            target.TotalContribution = source.TotalContribution;
            target.FamilyCompensationFundContributionResult =
                FamilyCompensationFundContributionResultMapper.Instance.Map(
                    source.FamilyCompensationFundContributionResult);
        }

        #endregion
    }
}
