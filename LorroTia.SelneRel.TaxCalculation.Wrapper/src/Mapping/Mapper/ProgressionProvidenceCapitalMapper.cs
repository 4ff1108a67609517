/*
 * Converts the VelbeVik providence capital tax result into a ProgressionStepResult, copying the
 * per-level taxes, the marginal rates and the total tax rate. Values are copied without
 * calculation, except for two fields that are forced to zero.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    internal class ProgressionProvidenceCapitalMapper : Mapper<ProgressionStepResult, VelbeVik.TaxesProvidenceCapitalResults>
    {
        #region Fields

        private static ProgressionProvidenceCapitalMapper instance;

        #endregion

        #region Constructors

        private ProgressionProvidenceCapitalMapper()
        {
        }

        #endregion

        #region Properties

        public static ProgressionProvidenceCapitalMapper Instance
        {
            get
            {
                // Creates the shared instance on first use and reuses it afterwards.
                return instance ?? (instance = new ProgressionProvidenceCapitalMapper());
            }
        }

        #endregion

        #region Methods

        protected override void Perform(ProgressionStepResult source, VelbeVik.TaxesProvidenceCapitalResults target)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Engine-to-business direction, in which both arguments must be non-null or
        /// ArgumentNullException is thrown before the target changes.
        /// </summary>
        protected override void Perform(VelbeVik.TaxesProvidenceCapitalResults source, ProgressionStepResult target)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.MarginalTaxRate = source.MarginalTaxRate;
            target.TaxCanton = source.CantonTax;
            // TaxParish is filled from the source's ParishTaxTotal.
            target.TaxParish = source.ParishTaxTotal;
            target.TaxMunicipality = source.MunicipalityTax;
            target.TaxFederation = source.FederalTax;
            // The fixed canton tax and the taxable value are not read from the source. They are
            // set to zero, overwriting whatever the target held.
            target.TaxFixCanton = decimal.Zero;
            target.TaxableValue = decimal.Zero;
            target.CantonMarginalRate = source.CantonMarginalRate;
            target.FederalMarginalRate = source.FederalMarginalRate;
            target.MunicipalityMarginalRate = source.MunicipalityMarginalRate;
            target.ParishMarginalRate = source.ParishMarginalRate;
            // TotalTaxRate is copied here, while the assets and income progression mappers leave
            // it unassigned.
            target.TotalTaxRate = source.TotalTaxRate;
        }

        #endregion
    }
}
