/*
 * Copies the income-tax results of a domicile calculation from the VelbeVik TaxesIncomeResults
 * into the business-object IncomeTaxesResult. The working direction is a flat field copy covering
 * canton, federal, municipality and parish values, with fixed and variable taxes kept apart at
 * each level, and nothing is recalculated. The one renamed value is the unitary tax, which the
 * target also receives under the name IncomeUnitaryTax.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using VelbeVik;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    /// <summary>
    /// The type arguments are the business result first and the VelbeVik result second; each
    /// Perform override handles one direction.
    /// </summary>
    internal class IncomeDomicileIncomeTaxesResultMapper : Mapper<IncomeTaxesResult, TaxesIncomeResults>
    {
        #region Singleton

        /// <summary>
        /// Holds the instance handed out by Instance; it is null until the first read.
        /// </summary>
        private static IncomeDomicileIncomeTaxesResultMapper _instance;

        /// <summary>
        /// Private so that Instance stays the only way to obtain the mapper.
        /// </summary>
        private IncomeDomicileIncomeTaxesResultMapper()
        {
        }

        /// <summary>
        /// Gets singleton instance
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static IncomeDomicileIncomeTaxesResultMapper Instance
        {
            get { return _instance ?? (_instance = new IncomeDomicileIncomeTaxesResultMapper()); }
        }

        #endregion

        /// <summary>
        /// Performs mapping from <see cref="TaxesIncomeResults" /> to <see cref="IncomeTaxesResult" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <exception cref="System.ArgumentNullException">source
        /// or
        /// target</exception>
        protected override void Perform(TaxesIncomeResults source, IncomeTaxesResult target)
        {
            // A null source or target throws ArgumentNullException, and nothing is written.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Canton values are copied without conversion. They include the separate variable and
            // fixed taxes, the rate parts B and P, and the regular and privileged taxable amounts.
            target.CantonChildrenReduction = source.CantonChildrenReduction;
            target.CantonCoefficient = source.CantonCoefficient;
            target.CantonCoefficientText = source.CantonCoefficientText;
            target.CantonTax = source.CantonTax;
            target.CantonVariableTax = source.CantonVariableTax;
            target.CantonFixTax = source.CantonFixTax;
            target.CantonIndex = source.CantonIndex;
            target.CantonRate = source.CantonRate;
            target.CantonRateRegular = source.CantonRateRegular;
            target.CantonRatePartB = source.CantonRatePartB;
            target.CantonRatePartP = source.CantonRatePartP;
            target.CantonTaxablePrivileged = source.CantonTaxablePrivileged;
            target.CantonTaxableRegular = source.CantonTaxableRegular;
            target.CantonUnitaryTax = source.CantonUnitaryTax;
            target.CantonUnitaryTaxRateFull = source.CantonUnitaryTaxRateFull;
            target.CantonUnitaryTaxRateReduced = source.CantonUnitaryTaxRateReduced;
            // The asset mapper copies no federal values. Here the gross and net federal tax and
            // the federal children reduction are copied as separate figures, not derived from each
            // other.
            target.FederalChildrenReduction = source.FederalChildrenReduction;
            target.FederalRate = source.FederalRate;
            target.FederalGrossTax = source.FederalGrossTax;
            target.FederalTax = source.FederalTax;
            target.FederalTaxableRegular = source.FederalTaxableRegular;
            target.FederalTaxablePrivileged = source.FederalTaxablePrivileged;
            // The overall marginal rate is copied alongside the federal, canton, municipality and
            // parish marginal rates rather than being computed from them.
            target.MarginalTaxRate = source.MarginalTaxRate;
            target.FederalMarginalRate = source.FederalMarginalRate;
            target.CantonMarginalRate = source.CantonMarginalRate;
            target.MunicipalityMarginalRate = source.MunicipalityMarginalRate;
            target.ParishMarginalRate = source.ParishMarginalRate;
            // Municipality values mirror the canton block, including its own fixed and variable
            // taxes.
            target.MunicipalityCoefficient = source.MunicipalityCoefficient;
            target.MunicipalityCoefficientText = source.MunicipalityCoefficientText;
            target.MunicipalityIndex = source.MunicipalityIndex;
            target.MunicipalityRate = source.MunicipalityRate;
            target.MunicipalityTax = source.MunicipalityTax;
            target.MunicipalityVariableTax = source.MunicipalityVariableTax;
            target.MunicipalityFixTax = source.MunicipalityFixTax;
            // Parish coefficients, fixed taxes and taxes each have a spouse variant kept beside
            // the main one, and ParishTaxTotal is copied, not summed.
            target.ParishCoefficient = source.ParishCoefficient;
            target.ParishCoefficientSpouse = source.ParishCoefficientSpouse;
            target.ParishCoefficientText = source.ParishCoefficientText;
            target.ParishCoefficientSpouseText = source.ParishCoefficientSpouseText;
            target.ParishFixTax = source.ParishFixTax;
            target.ParishFixTaxSpouse = source.ParishFixTaxSpouse;
            target.ParishRate = source.ParishRate;
            target.ParishTax = source.ParishTax;
            target.ParishTaxSpouse = source.ParishTaxSpouse;
            target.ParishTaxTotal = source.ParishTaxTotal;
            // Differences and totals come straight from the source, so later edits to single
            // components on the target do not change them.
            target.TaxDifference = source.TaxDifference;
            target.CantonMunicipalityParishTaxTotal = source.CantonMunicipalityParishTaxTotal;
            target.TaxTotal = source.TaxTotal;
            // IncomeUnitaryTax takes the source's CantonUnitaryTax, the same value already placed
            // in the target's CantonUnitaryTax.
            target.IncomeUnitaryTax = source.CantonUnitaryTax;
            // The reductions per level and the parish variable tax finish the copy.
            target.CantonReduction = source.CantonReduction;
            target.MunicipalityReduction = source.MunicipalityReduction;
            target.ParishReduction = source.ParishReduction;
            target.ParishVariableTax = source.ParishVariableTax;
        }

        /// <summary>
        /// Performs mapping from <see cref="IncomeTaxesResult" /> to 
        /// <see cref="TaxesIncomeResults" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <exception cref="System.ArgumentNullException">source
        /// or
        /// target</exception>
        /// <exception cref="System.NotImplementedException"></exception>
        protected override void Perform(IncomeTaxesResult source, TaxesIncomeResults target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            throw new NotImplementedException(" public override TaxesIncomeResults Map(IncomeDomicileIncomeTaxesResult item) ");
        }
    }
}
