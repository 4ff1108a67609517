/*
 * Fills a TaxCoefficientsRealestateGain business object from the VelbeVik interface object of the
 * same name. After rejecting a null source or target, Perform maps the canton, municipality and
 * parish coefficients one by one through the shared TaxCoefficientMapper. The mapper instance is
 * created on first use and then reused.
 */
namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    #region Using Directives
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
    #endregion

    internal class TaxCoefficientsRealestateGainMapper : Mapper<TaxCoefficientsRealestateGain, VelbeVik.Interface.TaxCoefficientsRealestateGain>
    {
        private static TaxCoefficientsRealestateGainMapper _instance;

        private TaxCoefficientsRealestateGainMapper()
        {
        }

        public static TaxCoefficientsRealestateGainMapper Instance
        {
            // Lazily builds the single mapper and returns it on every later read.
            get { return _instance ?? (_instance = new TaxCoefficientsRealestateGainMapper()); }
        }

        protected override void Perform(VelbeVik.Interface.TaxCoefficientsRealestateGain source, TaxCoefficientsRealestateGain target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Only these three coefficients are copied; each goes through TaxCoefficientMapper, so
            // the conversion of a single coefficient is defined in one place for all three levels.
            target.Canton = TaxCoefficientMapper.Instance.Map(source.Canton);
            target.Municipality = TaxCoefficientMapper.Instance.Map(source.Municipality);
            target.Parish = TaxCoefficientMapper.Instance.Map(source.Parish);
        }

        protected override void Perform(TaxCoefficientsRealestateGain source, VelbeVik.Interface.TaxCoefficientsRealestateGain target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            throw new NotImplementedException("Perform(TaxCoefficientsRealestateGain source, VelbeVik.Interface.TaxCoefficientsRealestateGain target) ");
        }
    }
}
