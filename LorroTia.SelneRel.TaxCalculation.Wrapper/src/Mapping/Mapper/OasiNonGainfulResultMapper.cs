/*
 * Maps the combined non-gainful result in both directions. The result holds a leading person's
 * result and a second person's result, and either may be null. Each person result that is present
 * is delegated to OasiNonGainfulPersonResultMapper, and absent ones are skipped.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    internal class OasiNonGainfulResultMapper : Mapper<OasiNonGainfulResult, VelbeVik.Calculations.OasiNonGainful.OasiNonGainfulResult>
    {
        #region Fields

        private static OasiNonGainfulResultMapper instance;

        #endregion

        #region Constructors

        private OasiNonGainfulResultMapper()
        {
        }

        #endregion

        #region Properties

        public static OasiNonGainfulResultMapper Instance
        {
            get { return instance ?? (instance = new OasiNonGainfulResultMapper()); }
        }

        #endregion

        #region Methods

        protected override void Perform(
            OasiNonGainfulResult source,
            VelbeVik.Calculations.OasiNonGainful.OasiNonGainfulResult target)
        {
            // A null leading result leaves the target's PersonLeadingResult as it was, instead of
            // assigning null or calling the person mapper with null.
            if (source.PersonLeadingResult != null)
            {
                target.PersonLeadingResult = OasiNonGainfulPersonResultMapper.Instance.Map(source.PersonLeadingResult);
            }

            // The same check applies to the second person, so a result for one person maps with
            // PersonSecondResult left untouched on the target.
            if (source.PersonSecondResult != null)
            {
                target.PersonSecondResult = OasiNonGainfulPersonResultMapper.Instance.Map(source.PersonSecondResult);
            }
        }

        protected override void Perform(
            VelbeVik.Calculations.OasiNonGainful.OasiNonGainfulResult source,
            OasiNonGainfulResult target)
        {
            // The engine-to-wrapper direction applies the same two null checks, so an absent
            // person is left unset either way.
            if (source.PersonLeadingResult != null)
            {
                target.PersonLeadingResult = OasiNonGainfulPersonResultMapper.Instance.Map(source.PersonLeadingResult);
            }

            if (source.PersonSecondResult != null)
            {
                target.PersonSecondResult = OasiNonGainfulPersonResultMapper.Instance.Map(source.PersonSecondResult);
            }
        }

        #endregion
    }
}
