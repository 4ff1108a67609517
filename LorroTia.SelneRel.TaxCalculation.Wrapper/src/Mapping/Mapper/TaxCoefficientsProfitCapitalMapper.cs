/*
 * Fills a TaxCoefficientsProfitCapital business object from the matching VelbeVik interface
 * object. Perform checks that source and target are non-null. It then maps each of the six profit
 * and capital coefficients for canton, municipality and parish through the shared
 * TaxCoefficientMapper and assigns the results to the target's same-named properties. The mapper
 * is a lazily created singleton.
 */
namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    #region Using Directives
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
    #endregion

    internal class TaxCoefficientsProfitCapitalMapper : Mapper<TaxCoefficientsProfitCapital, VelbeVik.Interface.TaxCoefficientsProfitCapital>
    {
        private static TaxCoefficientsProfitCapitalMapper _instance;

        private TaxCoefficientsProfitCapitalMapper()
        {
        }

        public static TaxCoefficientsProfitCapitalMapper Instance
        {
            // Creates the mapper on first access and reuses it afterwards; the private constructor
            // leaves this as the only way to obtain one.
            get { return _instance ?? (_instance = new TaxCoefficientsProfitCapitalMapper()); }
        }

        protected override void Perform(VelbeVik.Interface.TaxCoefficientsProfitCapital source, TaxCoefficientsProfitCapital target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Assignment order does not matter, since each line reads one source property and
            // writes one target property; a target property without a line here keeps its existing
            // value.
            target.CantonProfit = TaxCoefficientMapper.Instance.Map(source.CantonProfit);
            target.CantonCapital = TaxCoefficientMapper.Instance.Map(source.CantonCapital);
            target.MunicipalityCapital = TaxCoefficientMapper.Instance.Map(source.MunicipalityCapital);
            target.MunicipalityProfit = TaxCoefficientMapper.Instance.Map(source.MunicipalityProfit);
            target.ParishCapital = TaxCoefficientMapper.Instance.Map(source.ParishCapital);
            target.ParishProfit = TaxCoefficientMapper.Instance.Map(source.ParishProfit);
        }

        protected override void Perform(TaxCoefficientsProfitCapital source, VelbeVik.Interface.TaxCoefficientsProfitCapital target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            throw new NotImplementedException(@" Perform(TaxCoefficientsProfitCapital source, VelbeVik.Interface.TaxCoefficientsProfitCapital target) ");
        }
    }
}
