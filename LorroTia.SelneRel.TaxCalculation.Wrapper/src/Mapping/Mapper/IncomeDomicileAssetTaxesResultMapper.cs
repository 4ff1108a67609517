/*
 * Copies the asset-tax results of a domicile calculation from the VelbeVik TaxesAssetsResults into
 * the business-object AssetTaxesResult. The working direction is a flat, field-by-field copy of
 * canton, municipality and parish rates, coefficients, taxes, reductions and totals. Nothing is
 * computed or converted on the way, so every figure arrives exactly as the calculation delivered
 * it.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using VelbeVik;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    /// <summary>
    /// Encapsulates mapping betwen AssetTaxesResult and TaxesAssetsResults
    /// </summary>
    internal class IncomeDomicileAssetTaxesResultMapper : Mapper<AssetTaxesResult, TaxesAssetsResults>
    {
        #region Singleton
        /// <summary>
        /// Singleton instance
        /// </summary>
        private static IncomeDomicileAssetTaxesResultMapper _instance;

        /// <summary>
        /// Private so that Instance is the only way to get the mapper.
        /// </summary>
        private IncomeDomicileAssetTaxesResultMapper()
        {
        }

        /// <summary>
        /// Gets singleton instance
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static IncomeDomicileAssetTaxesResultMapper Instance
        {
            // Created lazily on the first read and then shared by every caller.
            get { return _instance ?? (_instance = new IncomeDomicileAssetTaxesResultMapper()); }
        }

        #endregion

        /// <summary>
        /// Performs mapping from <see cref="TaxesAssetsResults" /> to <see cref="AssetTaxesResult" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <exception cref="System.ArgumentNullException">source
        /// or
        /// target</exception>
        protected override void Perform(TaxesAssetsResults source, AssetTaxesResult target)
        {
            // Source and target must both be given; a null throws ArgumentNullException before any
            // field is written.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Canton values come first, all copied unchanged: rates, indices, coefficients with
            // their text form, taxable amounts split into regular and privileged, and the unitary
            // tax with its full and reduced rates.
            target.CantonChildrenReduction = source.CantonChildrenReduction;
            target.CantonCoefficient = source.CantonCoefficient;
            target.CantonCoefficientText = source.CantonCoefficientText;
            target.CantonIndex = source.CantonIndex;
            target.CantonRate = source.CantonRate;
            target.CantonRatePart = source.CantonRatePart;
            target.CantonRateRegular = source.CantonRateRegular;
            target.CantonTax = source.CantonTax;
            target.CantonTaxablePrivileged = source.CantonTaxablePrivileged;
            target.CantonTaxableRegular = source.CantonTaxableRegular;
            target.CantonUnitaryTax = source.CantonUnitaryTax;
            target.CantonUnitaryTaxRateFull = source.CantonUnitaryTaxRateFull;
            target.CantonUnitaryTaxRateReduced = source.CantonUnitaryTaxRateReduced;
            // The overall marginal rate and the canton, municipality and parish marginal rates are
            // taken over as separate values; none is derived from another here.
            target.MarginalTaxRate = source.MarginalTaxRate;
            target.CantonMarginalRate = source.CantonMarginalRate;
            target.MunicipalityMarginalRate = source.MunicipalityMarginalRate;
            target.ParishMarginalRate = source.ParishMarginalRate;
            // Municipality coefficient, index, rate and tax follow the same copy-only pattern as
            // the canton values.
            target.MunicipalityCoefficient = source.MunicipalityCoefficient;
            target.MunicipalityCoefficientText = source.MunicipalityCoefficientText;
            target.MunicipalityIndex = source.MunicipalityIndex;
            target.MunicipalityRate = source.MunicipalityRate;
            target.MunicipalityTax = source.MunicipalityTax;
            // Parish values keep the spouse's coefficient and tax apart from the main ones, and
            // ParishTaxTotal is copied rather than summed from them.
            target.ParishCoefficient = source.ParishCoefficient;
            target.ParishCoefficientSpouse = source.ParishCoefficientSpouse;
            target.ParishCoefficientText = source.ParishCoefficientText;
            target.ParishCoefficientSpouseText = source.ParishCoefficientSpouseText;
            target.ParishRate = source.ParishRate;
            target.ParishTax = source.ParishTax;
            target.ParishTaxSpouse = source.ParishTaxSpouse;
            target.ParishTaxTotal = source.ParishTaxTotal;
            // TaxDifference and the totals are copied as delivered, so changing a component on the
            // target afterwards does not update them.
            target.TaxDifference = source.TaxDifference;
            target.CantonMunicipalityParishTaxTotal = source.CantonMunicipalityParishTaxTotal;
            target.TaxTotal = source.TaxTotal;
            target.CantonUnitaryTax = source.CantonUnitaryTax;
            // Canton, municipality and parish reductions are copied one-to-one from the matching
            // source fields.
            target.CantonReduction = source.CantonReduction;
            target.MunicipalityReduction = source.MunicipalityReduction;
            target.ParishReduction = source.ParishReduction;
            // The variable taxes per level close the copy; unlike the income mapper, no fixed-tax
            // values are copied for assets.
            target.CantonVariableTax = source.CantonVariableTax;
            target.MunicipalityVariableTax = source.MunicipalityVariableTax;
            target.ParishVariableTax = source.ParishVariableTax;
        }

        /// <summary>
        /// Performs mapping from <see cref="AssetTaxesResult" /> to <see cref="TaxesAssetsResults" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <exception cref="System.ArgumentNullException">source
        /// or
        /// target</exception>
        /// <exception cref="System.NotImplementedException"></exception>
        protected override void Perform(AssetTaxesResult source, TaxesAssetsResults target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            throw new NotImplementedException(" public override TaxesAssetsResults Map(IncomeDomicileAssetTaxesResult item) ");
        }
    }
}
