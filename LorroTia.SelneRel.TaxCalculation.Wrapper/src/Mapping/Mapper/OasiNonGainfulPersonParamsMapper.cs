/*
 * Copies a person's contribution parameters in both directions between the wrapper's exchange
 * object and the VelbeVik OasiNonGainful parameters type. Most fields are assigned as they are.
 * Gender goes through GenderTypeConverter and the canton through CantonMapper, so those two fields
 * depend on what the converters return. Callers get the single instance through Instance and share
 * it, and the class keeps no state of its own between calls.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    internal class OasiNonGainfulPersonParamsMapper : Mapper<OasiNonGainfulPersonParams, VelbeVik.Calculations.OasiNonGainful.OasiNonGainfulPersonParams>
    {
        #region Fields

        /// <summary>
        /// Holds the one shared instance and stays null until Instance is first read.
        /// </summary>
        private static OasiNonGainfulPersonParamsMapper instance;

        #endregion

        #region Constructors

        private OasiNonGainfulPersonParamsMapper()
        {
        }

        #endregion

        #region Properties

        public static OasiNonGainfulPersonParamsMapper Instance
        {
            // Creates the mapper on first access and returns that same object on every later call,
            // since the private constructor leaves this as the only way to get one.
            get { return instance ?? (instance = new OasiNonGainfulPersonParamsMapper()); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Wrapper-to-engine direction: each listed target field is overwritten, and the canton
        /// ends up in ShortNameCanton.
        /// </summary>
        protected override void Perform(
            OasiNonGainfulPersonParams source,
            VelbeVik.Calculations.OasiNonGainful.OasiNonGainfulPersonParams target)
        {
            target.DateOfBirth = source.DateOfBirth;
            target.Gender = GenderTypeConverter.Instance.Convert(source.Gender);
            target.IsFullyEmployed = source.IsFullyEmployed;
            target.RelevantAssets = source.RelevantAssets;
            target.RelevantAssetsWidowed = source.RelevantAssetsWidowed;
            target.RelevantPensions = source.RelevantPensions;
            target.RelevantPensionsWidowed = source.RelevantPensionsWidowed;
            target.ContributionMonths = source.ContributionMonths;
            target.ContributionMonthsWidowed = source.ContributionMonthsWidowed;
            target.ContributionEmployment = source.ContributionEmployment;
            target.AdministrationCostRate = source.AdministrationCostRate;
            // The wrapper's Canton becomes the engine's ShortNameCanton through CantonMapper, and
            // the method below maps it back the other way.
            target.ShortNameCanton = CantonMapper.Instance.Map(source.Canton);
        }

        /// <summary>
        /// Engine-to-wrapper direction, mirroring the method above field for field so both
        /// directions cover the same set of properties.
        /// </summary>
        protected override void Perform(
            VelbeVik.Calculations.OasiNonGainful.OasiNonGainfulPersonParams source,
            OasiNonGainfulPersonParams target)
        {
            target.DateOfBirth = source.DateOfBirth;
            target.Gender = GenderTypeConverter.Instance.Convert(source.Gender);
            target.IsFullyEmployed = source.IsFullyEmployed;
            target.RelevantAssets = source.RelevantAssets;
            target.RelevantAssetsWidowed = source.RelevantAssetsWidowed;
            target.RelevantPensions = source.RelevantPensions;
            target.RelevantPensionsWidowed = source.RelevantPensionsWidowed;
            target.ContributionMonths = source.ContributionMonths;
            target.ContributionMonthsWidowed = source.ContributionMonthsWidowed;
            target.ContributionEmployment = source.ContributionEmployment;
            target.AdministrationCostRate = source.AdministrationCostRate;
            target.Canton = CantonMapper.Instance.Map(source.ShortNameCanton);
        }

        #endregion
    }
}
