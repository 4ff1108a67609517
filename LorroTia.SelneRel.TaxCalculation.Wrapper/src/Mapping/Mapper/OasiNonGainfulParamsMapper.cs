/*
 * Maps the parameters of a non-gainful Oasi contribution calculation in both directions between
 * the wrapper's exchange object and the VelbeVik OasiNonGainful calculation type. Both directions
 * convert the partnership through PartnershipTypeConverter and copy the year. They hand each
 * person's parameters to OasiNonGainfulPersonParamsMapper, whose single-argument Map returns the
 * mapped object.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    /// <summary>
    /// The type arguments are the exchange object first and the calculation object second.
    /// </summary>
    internal class OasiNonGainfulParamsMapper : Mapper<ExchangeObjects.OasiNonGainfulParams, VelbeVik.Calculations.OasiNonGainful.OasiNonGainfulParams>
    {
        #region Singleton

        private static OasiNonGainfulParamsMapper _instance;

        /// <summary>
        /// Private so that only Instance creates the mapper, lazily on the first read.
        /// </summary>
        private OasiNonGainfulParamsMapper()
        {
        }

        /// <summary>
        /// Singleton
        /// </summary>
        public static OasiNonGainfulParamsMapper Instance
        {
            get { return _instance ?? (_instance = new OasiNonGainfulParamsMapper()); }
        }

        #endregion

        /// <summary>
        /// Maps from wrapper exchange object to calculation.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        protected override void Perform(ExchangeObjects.OasiNonGainfulParams source, VelbeVik.Calculations.OasiNonGainful.OasiNonGainfulParams target)
        {
            // Neither argument is checked, so a null source or target raises
            // NullReferenceException on this first access.
            target.Partnership = PartnershipTypeConverter.Instance.Convert(source.Partnership);
            target.YearOfAnalyse = source.YearOfAnalyse;

            // The person parameters are optional. A null leaves the target's value as it was,
            // while a present one is replaced by the object the person mapper returns.
            if (source.PersonLeadingParams != null)
            {
                target.PersonLeadingParams = OasiNonGainfulPersonParamsMapper.Instance.Map(source.PersonLeadingParams);
            }

            // The second person is handled the same way, independently of the leading one.
            if (source.PersonSecondParams != null)
            {
                target.PersonSecondParams = OasiNonGainfulPersonParamsMapper.Instance.Map(source.PersonSecondParams);
            }
        }

        /// <summary>
        /// Maps from calculation to wrapper exchange object.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        protected override void Perform(VelbeVik.Calculations.OasiNonGainful.OasiNonGainfulParams source, ExchangeObjects.OasiNonGainfulParams target)
        {
            // The reverse direction takes the same steps, with the converter overload chosen by
            // the calculation's partnership type.
            target.Partnership = PartnershipTypeConverter.Instance.Convert(source.Partnership);
            target.YearOfAnalyse = source.YearOfAnalyse;

            if (source.PersonLeadingParams != null)
            {
                target.PersonLeadingParams = OasiNonGainfulPersonParamsMapper.Instance.Map(source.PersonLeadingParams);
            }

            if (source.PersonSecondParams != null)
            {
                target.PersonSecondParams = OasiNonGainfulPersonParamsMapper.Instance.Map(source.PersonSecondParams);
            }
        }
    }
}
