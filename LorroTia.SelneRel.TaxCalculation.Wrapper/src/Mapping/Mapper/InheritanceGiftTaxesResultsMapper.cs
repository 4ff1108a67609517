/*
 * Maps the VelbeVik inheritance and gift tax figures for one entry into the business-object
 * InheritanceGiftTaxesResult, renaming most fields on the way. All values are copied except
 * TotalTaxes, which is computed from two values already written to the target.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using VelbeVik;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    /// <summary>
    /// The type arguments are the business result first and the VelbeVik result second.
    /// </summary>
    internal class InheritanceGiftTaxesResultsMapper : Mapper <InheritanceGiftTaxesResult, TaxesGiftHeritageResults>
    {
        #region Singleton

        /// <summary>
        /// Set on the first read of Instance and reused for every later call.
        /// </summary>
        private static InheritanceGiftTaxesResultsMapper _instance;

        private InheritanceGiftTaxesResultsMapper()
        {
        }

        /// <summary>
        /// Gets singleton instance
        /// </summary>
        public static InheritanceGiftTaxesResultsMapper Instance
        {
            get { return _instance ?? (_instance = new InheritanceGiftTaxesResultsMapper()); }
        }

        #endregion

        /// <summary>
        /// Performs mapping from <see cref="TaxesGiftHeritageResults" /> to <see cref="InheritanceGiftTaxesResult" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <exception cref="System.ArgumentNullException">source
        /// or
        /// target</exception>
        protected override void Perform(TaxesGiftHeritageResults source, InheritanceGiftTaxesResult target)
        {
            // A null source or target throws ArgumentNullException before the target changes.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            
            // Succession tax and rate come from the source's canton inheritance tax and rate. The
            // canton inheritance tax and rate come from the plain CantonTax and CantonRate.
            target.SuccessionTax = source.CantonInheritanceTax;
            target.SuccessionRate = source.CantonInheritanceTaxRate;
            target.InheritanceRateCanton = source.CantonRate;
            target.InheritanceTaxCanton = source.CantonTax;
            target.CantonUnitaryTax = source.CantonUnitaryTax;
            target.Exemption = source.Exemption;
            target.MarginalTaxRate = source.MarginalTaxRate;
            // The municipality rate, the municipality tax and the MunicipalityTaxImplemented flag
            // are copied as is.
            target.InheritanceRateMunicipality = source.MunicipalityRate;
            target.InheritanceTaxMunicipality = source.MunicipalityTax;
            target.MunicipalityTaxImplemented = source.MunicipalityTaxImplemented;
            target.TaxDifference = source.TaxDifference;
            target.TotalInheritanceTaxes = source.TotalInheritanceTax;
            target.TotalInheritanceRates = source.TotalInheritanceTaxRate;
            // This line must follow the assignments of TotalInheritanceTaxes and SuccessionTax,
            // because it reads both back from the target. Example: a TotalInheritanceTax of 1200
            // and a CantonInheritanceTax of 300 give a TotalTaxes of 1500.
            target.TotalTaxes = target.TotalInheritanceTaxes + target.SuccessionTax;
            // The capital flag and the net amount are copied unchanged.
            target.IsCapital = source.IsCapital;
            target.NetAmount = source.NetAmount;
        }

        /// <summary>
        /// Performs mapping from <see cref="InheritanceGiftTaxesResult" /> to <see cref="TaxesGiftHeritageResults" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        protected override void Perform(InheritanceGiftTaxesResult source, TaxesGiftHeritageResults target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            throw new NotImplementedException("public overrride TaxesGiftHeritageResults Map(InheritanceGiftTaxesResult item)");
        }
    }
}
