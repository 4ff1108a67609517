/*
 * Fills the wrapper's ProvidenceCapitalTaxesResult from the VelbeVik providence capital tax
 * result. Each level, federal, canton, municipality and parish, contributes its tax, rate and
 * marginal rate. Canton, municipality and parish also carry coefficients in both value and text
 * form. Values are copied, not computed, and several target names use TaxRate where the source
 * uses Rate, so the pairing below decides the mapping.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    internal class ProvidenceCapitalResultMapper : Mapper<ProvidenceCapitalTaxesResult, VelbeVik.TaxesProvidenceCapitalResults>
    {
        #region Fields

        private static ProvidenceCapitalResultMapper instance;

        #endregion

        #region Constructors

        private ProvidenceCapitalResultMapper()
        {
        }

        #endregion

        #region Properties

        public static ProvidenceCapitalResultMapper Instance
        {
            // Creates the shared mapper on first read and returns it from then on.
            get { return instance ?? (instance = new ProvidenceCapitalResultMapper()); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Engine-to-business direction.
        /// </summary>
        protected override void Perform(VelbeVik.TaxesProvidenceCapitalResults source, ProvidenceCapitalTaxesResult target)
        {
            // The argument checks run first, so nothing is written to a target when either side is
            // null.
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.FederalTax = source.FederalTax;
            // FederalTaxRate is read from the source's FederalRate, and the same Rate-to-TaxRate
            // pairing repeats for each level below.
            target.FederalTaxRate = source.FederalRate;
            target.FederalMarginalRate = source.FederalMarginalRate;

            target.CantonTax = source.CantonTax;
            target.CantonTaxRate = source.CantonRate;
            target.CantonMarginalRate = source.CantonMarginalRate;
            // The canton coefficient is copied both as a value and as text, from two separate
            // source properties.
            target.CantonCoefficient = source.CantonCoefficient;
            target.CantonCoefficientText = source.CantonCoefficientText;

            target.MunicipalityTax = source.MunicipalityTax;
            target.MunicipalityTaxRate = source.MunicipalityRate;
            target.MunicipalityMarginalRate = source.MunicipalityMarginalRate;
            target.MunicipalityCoefficient = source.MunicipalityCoefficient;
            target.MunicipalityCoefficientText = source.MunicipalityCoefficientText;

            target.ParishTaxTotal = source.ParishTaxTotal;
            target.ParishTaxRate = source.ParishRate;
            target.ParishMarginalRate = source.ParishMarginalRate;
            target.ParishCoefficient = source.ParishCoefficient;
            // The parish carries a second coefficient for the spouse, again in value and text
            // form, each copied from its own source property.
            target.ParishCoefficientSpouse = source.ParishCoefficientSpouse;
            target.ParishCoefficientText = source.ParishCoefficientText;
            target.ParishCoefficientSpouseText = source.ParishCoefficientSpouseText;

            // The overall marginal and total rates are copied as the engine supplied them.
            target.MarginalTaxRate = source.MarginalTaxRate;
            target.TotalTaxRate = source.TotalTaxRate;

            // ProvidenceUnitaryTax is filled from the source's CantonUnitaryTax.
            target.ProvidenceUnitaryTax = source.CantonUnitaryTax;
        }

        protected override void Perform(ProvidenceCapitalTaxesResult source, VelbeVik.TaxesProvidenceCapitalResults target)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            throw new NotImplementedException(" public override TaxesProvidenceCapitalResults Map(ProvidenceCapitalResult item) ");
        }

        #endregion
    }
}
