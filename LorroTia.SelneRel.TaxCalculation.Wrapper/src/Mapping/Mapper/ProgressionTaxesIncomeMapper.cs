/*
 * Converts the VelbeVik income tax result into a ProgressionStepResult, copying the federal,
 * canton, municipality and parish taxes, the fixed canton tax and the marginal rates.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    internal class ProgressionTaxesIncomeMapper : Mapper<ProgressionStepResult, VelbeVik.TaxesIncomeResults>
    {
        #region Fields

        private static ProgressionTaxesIncomeMapper instance;

        #endregion

        #region Constructors

        private ProgressionTaxesIncomeMapper()
        {
        }

        #endregion

        #region Properties

        public static ProgressionTaxesIncomeMapper Instance
        {
            // First access builds the instance, and later calls return the same object.
            get { return instance ?? (instance = new ProgressionTaxesIncomeMapper()); }
        }

        #endregion

        #region Methods

        protected override void Perform(ProgressionStepResult source, VelbeVik.TaxesIncomeResults target)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            throw new NotImplementedException(" public override Progression Map(BusinessObjects.IncomeAsset.Progression item) ");
        }


        /// <summary>
        /// Engine-to-business direction. Unlike the providence capital variant, the fixed canton
        /// tax here comes from the source's CantonFixTax instead of being zeroed, and TotalTaxRate
        /// is not assigned.
        /// </summary>
        protected override void Perform(
            VelbeVik.TaxesIncomeResults source,
            ProgressionStepResult target)
        {
            // Both arguments are required, and a null one throws an ArgumentNullException that
            // names it.
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.MarginalTaxRate = source.MarginalTaxRate;
            target.TaxCanton = source.CantonTax;
            // TaxParish receives the source's ParishTaxTotal.
            target.TaxParish = source.ParishTaxTotal;
            target.TaxMunicipality = source.MunicipalityTax;
            target.TaxFederation = source.FederalTax;
            target.TaxFixCanton = source.CantonFixTax;

            target.FederalMarginalRate = source.FederalMarginalRate;
            target.MunicipalityMarginalRate = source.MunicipalityMarginalRate;
            target.CantonMarginalRate = source.CantonMarginalRate;
            target.ParishMarginalRate = source.ParishMarginalRate;
            // TaxableValue is set to zero, overwriting any earlier value on the target.
            target.TaxableValue = decimal.Zero;
        }

        #endregion
    }
}
