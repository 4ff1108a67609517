/*
 * Fills the wrapper's RealestateSaleTransferTaxesResult from the engine's
 * TaxesRealEstateTransferResults. It copies the canton and municipality rates and taxes together
 * with the overall total and total rate. Nothing is computed, and each property is read from the
 * source property with the same name.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using VelbeVik.Interface;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{

    internal class RealestateSaleTransferTaxesResultsMapper : Mapper<RealestateSaleTransferTaxesResult, TaxesRealEstateTransferResults>
    {
        #region Fields

        private static RealestateSaleTransferTaxesResultsMapper instance;

        #endregion

        #region Constructors

        private RealestateSaleTransferTaxesResultsMapper()
        {
        }

        #endregion

        #region Properties

        public static RealestateSaleTransferTaxesResultsMapper Instance
        {
            // Returns the shared instance, creating it on first access.
            get { return instance ?? (instance = new RealestateSaleTransferTaxesResultsMapper()); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Engine-to-business direction.
        /// </summary>
        protected override void Perform(TaxesRealEstateTransferResults source, RealestateSaleTransferTaxesResult target)
        {
            // Null arguments throw ArgumentNullException before the target is touched.
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.CantonRate = source.CantonRate;
            target.CantonTax = source.CantonTax;
            target.MunicipalityRate = source.MunicipalityRate;
            target.MunicipalityTax = source.MunicipalityTax;
            // The totals are copied as given, rather than summed from the canton and municipality
            // taxes above.
            target.TotalTax = source.TotalTax;
            target.TotalTaxRate = source.TotalTaxRate;
        }

        protected override void Perform(RealestateSaleTransferTaxesResult source, TaxesRealEstateTransferResults target)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));
            throw new NotImplementedException(" public override TaxesIncomeResults Map(IncomeDomicileIncomeTaxesResult item) ");
        }


        #endregion
    }
}
