/*
 * Fills the wrapper's RealestateSaleGainTaxesResult from the VelbeVik real estate gain tax result.
 * The totals, the canton, municipality and parish coefficients, indices, rates and taxes, the
 * spouse's parish values and the Months and Years fields are copied one to one. Every pair has
 * matching names, and no arithmetic is done.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    internal class RealestateSaleGainTaxesResultsMapper : Mapper<RealestateSaleGainTaxesResult, VelbeVik.TaxesRealEstateGainResults>
    {
        #region Fields

        private static RealestateSaleGainTaxesResultsMapper instance;

        #endregion

        #region Constructors

        private RealestateSaleGainTaxesResultsMapper()
        {
        }

        #endregion

        #region Properties

        public static RealestateSaleGainTaxesResultsMapper Instance
        {
            // Lazily builds the single instance and reuses it afterwards.
            get { return instance ?? (instance = new RealestateSaleGainTaxesResultsMapper()); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Engine-to-business direction.
        /// </summary>
        protected override void Perform(VelbeVik.TaxesRealEstateGainResults source, RealestateSaleGainTaxesResult target)
        {
            // A null source or target throws ArgumentNullException before any assignment.
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.TotalTax = source.TotalTax;
            target.TotalTaxRate = source.TotalTaxRate;

            target.CantonCoefficient = source.CantonCoefficient;
            // The canton index and the canton unitary tax are copied alongside the canton tax
            // itself.
            target.CantonIndex = source.CantonIndex;
            target.CantonRate = source.CantonRate;
            target.CantonTax = source.CantonTax;
            target.CantonUnitaryTax = source.CantonUnitaryTax;

            // Months is copied here and Years at the end, each from its own source property, so
            // neither is derived from the other.
            target.Months = source.Months;
            target.MunicipalityCoefficient = source.MunicipalityCoefficient;
            target.MunicipalityIndex = source.MunicipalityIndex;
            target.MunicipalityRate = source.MunicipalityRate;
            target.MunicipalityTax = source.MunicipalityTax;

            target.ParishCoefficient = source.ParishCoefficient;
            // Parish values include the spouse's coefficient and tax as well as ParishTaxTotal,
            // each taken separately from the source rather than added up.
            target.ParishCoefficientSpouse = source.ParishCoefficientSpouse;
            target.ParishRate = source.ParishRate;
            target.ParishTax = source.ParishTax;
            target.ParishTaxSpouse = source.ParishTaxSpouse;
            target.ParishTaxTotal = source.ParishTaxTotal;

            // Years is the last assignment, and since these copies are independent their order has
            // no effect.
            target.Years = source.Years;
        }

        protected override void Perform(RealestateSaleGainTaxesResult source, VelbeVik.TaxesRealEstateGainResults target)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));
            throw new NotImplementedException(" public override TaxesIncomeResults Map(IncomeDomicileIncomeTaxesResult item) ");
        }

        #endregion
    }
}
