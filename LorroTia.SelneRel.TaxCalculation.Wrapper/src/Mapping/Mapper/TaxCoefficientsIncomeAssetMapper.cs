/*
 * Fills a TaxCoefficientsIncomeAsset business object from the VelbeVik interface object of the
 * same name. Perform first rejects a null source or target. It then passes each of the ten
 * coefficient properties, for canton, municipality and parish, through the shared
 * TaxCoefficientMapper and stores each mapped result on the target. The mapper is a lazily created
 * singleton.
 */
namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    #region Using Directives
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
    #endregion

    internal class TaxCoefficientsIncomeAssetMapper : Mapper<TaxCoefficientsIncomeAsset, VelbeVik.Interface.TaxCoefficientsIncomeAsset>
    {
        /// <summary>
        /// Single cached mapper, null until Instance is first read.
        /// </summary>
        private static TaxCoefficientsIncomeAssetMapper _instance;

        private TaxCoefficientsIncomeAssetMapper()
        {
        }

        public static TaxCoefficientsIncomeAssetMapper Instance
        {
            // Creates the mapper on first access and hands back the same object on every later
            // read.
            get { return _instance ?? (_instance = new TaxCoefficientsIncomeAssetMapper()); }
        }

        protected override void Perform(VelbeVik.Interface.TaxCoefficientsIncomeAsset source, TaxCoefficientsIncomeAsset target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Each property is mapped independently, so a change to TaxCoefficientMapper affects
            // all ten coefficients at once. A coefficient added to the business object also needs
            // a line here, or it keeps whatever value the target already had.
            target.CantonAsset = TaxCoefficientMapper.Instance.Map(source.CantonAsset);
            target.CantonIncome = TaxCoefficientMapper.Instance.Map(source.CantonIncome);
            target.CantonIndex = TaxCoefficientMapper.Instance.Map(source.CantonIndex);
            target.MunicipalityAsset = TaxCoefficientMapper.Instance.Map(source.MunicipalityAsset);
            target.MunicipalityIncome = TaxCoefficientMapper.Instance.Map(source.MunicipalityIncome);
            target.MunicipalityIndex = TaxCoefficientMapper.Instance.Map(source.MunicipalityIndex);
            target.ParishAssetLeading = TaxCoefficientMapper.Instance.Map(source.ParishAssetLeading);
            target.ParishAssetSecond = TaxCoefficientMapper.Instance.Map(source.ParishAssetSecond);
            target.ParishIncomeLeading = TaxCoefficientMapper.Instance.Map(source.ParishIncomeLeading);
            target.ParishIncomeSecond = TaxCoefficientMapper.Instance.Map(source.ParishIncomeSecond);
        }

        protected override void Perform(TaxCoefficientsIncomeAsset source, VelbeVik.Interface.TaxCoefficientsIncomeAsset target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            throw new NotImplementedException(@" Perform(TaxCoefficientsIncomeAsset source, VelbeVik.Interface.TaxCoefficientsIncomeAsset target) ");
        }
    }
}
