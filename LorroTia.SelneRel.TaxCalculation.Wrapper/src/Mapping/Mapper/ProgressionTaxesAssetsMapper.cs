/*
 * Converts the VelbeVik assets tax result into a ProgressionStepResult, copying the canton, parish
 * and municipality taxes with their marginal rates and the overall marginal rate.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    internal class ProgressionTaxesAssetsMapper : Mapper<ProgressionStepResult, VelbeVik.TaxesAssetsResults>
    {
        #region Fields

        private static ProgressionTaxesAssetsMapper instance;

        #endregion

        #region Constructors

        private ProgressionTaxesAssetsMapper()
        {
        }

        #endregion

        #region Properties

        public static ProgressionTaxesAssetsMapper Instance
        {
            // Lazily created single instance, reused on every later call.
            get { return instance ?? (instance = new ProgressionTaxesAssetsMapper()); }
        }

        #endregion

        #region Methods

        protected override void Perform(ProgressionStepResult source, VelbeVik.TaxesAssetsResults target)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            throw new NotImplementedException(" public override Progression Map(BusinessObjects.IncomeAsset.Progression item) ");
        }


        /// <summary>
        /// Engine-to-business direction. Federal tax, federal marginal rate, fixed canton tax and
        /// total tax rate are not assigned, so the target keeps whatever values it already had for
        /// them.
        /// </summary>
        protected override void Perform(
            VelbeVik.TaxesAssetsResults source,
            ProgressionStepResult target)
        {
            // Null arguments throw ArgumentNullException before any field is written.
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.MarginalTaxRate = source.MarginalTaxRate;
            target.TaxCanton = source.CantonTax;
            // TaxParish is filled from the source's ParishTaxTotal.
            target.TaxParish = source.ParishTaxTotal;
            target.TaxMunicipality = source.MunicipalityTax;
            target.MunicipalityMarginalRate = source.MunicipalityMarginalRate;
            target.CantonMarginalRate = source.CantonMarginalRate;
            target.ParishMarginalRate = source.ParishMarginalRate;
            // TaxableValue is reset to zero instead of being copied from the source.
            target.TaxableValue = decimal.Zero;
        }

        #endregion
    }
}
