/*
 * Computes taxes on a providence capital payment for a variant's leading taxpayer and, when the
 * partnership has an active second taxpayer, for the second as well. Calculate maps the variant to
 * a result object and builds one work object per taxpayer. TariffAssigner then sets cantonal and
 * federal tariffs on every domicile, and after that taxes are computed per domicile, with the
 * leading and second shares merged into a domicile total. Domicile totals roll up into each
 * taxpayer's total, and those into the variant total. Any failure along this chain is logged and
 * rethrown as a GeneralLogicException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.ProvidenceCapital
{
    using BusinessObjects.ProvidenceCapital;
    using BusinessObjects;
    using Common;
    using Exceptions;
    using LorroTia.EvriVia.Logging;
    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using Wrapper;

    /// <summary>
    /// Providence capital payment calculator
    /// </summary>
    public static class ProvidenceCapitalCalculator
    {
        /// <summary>
        /// Used only by the catch block in Calculate.
        /// </summary>
        private static readonly ILogger _logger = LogManager.GetLogger(typeof(ProvidenceCapitalCalculator));

        /// <summary>
        /// Calculates the specified variant.
        /// </summary>
        /// <param name="variant">The variant.</param>
        /// <returns>
        /// Providence capita variant result object
        /// </returns>
        public static ProvidenceCapitalVariantResult Calculate(ProvidenceCapitalVariant variant)
        {
            // The null check sits outside the try block, so a null variant reaches the caller as
            // ArgumentNullException rather than being wrapped.
            if (variant == null)
                throw new ArgumentNullException(nameof(variant));

            ProvidenceCapitalVariantResult output = null;
            try
            {
                output = new ProvidenceCapitalVariantMapper().BuildVariantResult(variant);
                // The leading taxpayer is always first in this collection, and a second entry
                // exists only when the partnership has an active second taxpayer.
                var taxPayerWorkObjects = CalculatWorkTaxPayerObjects(variant, output);

                output.TaxPayerResults.AddRange(taxPayerWorkObjects.Select(n => n.TaxPayerResult));

                var tariffAssigner = new TariffAssigner();
                // Must run before CalculateTaxPayers, which is the step that computes domicile
                // taxes; this step sets Tariff and TariffFederation on those same domicile
                // results.
                tariffAssigner.AssignTariffs(taxPayerWorkObjects, variant, output);
                CalculateTaxPayers(output, taxPayerWorkObjects);
            }
            catch (Exception exception)
            {
                // Every exception from mapping, tariff lookup, the SingleOrDefault checks or tax
                // calculation ends here and is logged with the original as inner exception, so
                // callers see a single exception type.
                var error = "Providence capital payment taxes not calculated.";
                _logger.Error(error, exception);
                throw new GeneralLogicException(error, exception);
            }

            return output;
        }

        /// <summary>
        /// Indicate if exists rate for the year and canton
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="canton">of canton</param>
        public static bool HasProvidenceWithPensionRate(int year, CantonType canton)
        {
            // Delegates the check to the shared TaxWrapper instance; nothing is calculated here.
            return TaxWrapper.Instance.HasProvidenceWithPensionRate(year, canton);
        }
        private static Collection<ProvidenceCapitalTaxPayerData> CalculatWorkTaxPayerObjects(ProvidenceCapitalVariant variant, ProvidenceCapitalVariantResult variantResult)
        {
            // The flag passed to the builder comes from IsSecondPersonActive, while the branch
            // below uses the separate CommonHelper.IsSecondTaxPayerActive call to decide whether a
            // second work object is built at all.
            var isActiveSecondPerson = variantResult.Partnership.IsSecondPersonActive();
            var output = new Collection<ProvidenceCapitalTaxPayerData>();
            var taxPayerBuilder = new FamilyTaxPayerBuilder();

            var familyTaxPayer = new FamilyTaxPayerInfo
            {
                Family = variant.Family,
                TaxPayer = variant.TaxPayerLeading
            };
            // The leading taxpayer is built with null for the leading gender; the second taxpayer
            // below is given the gender taken from the leading taxpayer's result.
            ProvidenceCapitalTaxPayerData taxPayerLeading = taxPayerBuilder.BuildTaxPayer(
                familyTaxPayer,
                isActiveSecondPerson,
                null,
                variantResult.Partnership);

            output.Add(taxPayerLeading);

            if (CommonHelper.IsSecondTaxPayerActive(variantResult.Partnership))
            {
                familyTaxPayer = new FamilyTaxPayerInfo
                {
                    Family = variant.Family,
                    TaxPayer = variant.TaxPayerSecond
                };
                var taxPayerWorkObject = taxPayerBuilder.BuildTaxPayer(
                    familyTaxPayer,
                    isActiveSecondPerson,
                    taxPayerLeading.TaxPayerResult.GenderLeading,
                    variantResult.Partnership
                    );

                output.Add(taxPayerWorkObject);
            }

            return output;
        }

        /// <summary>
        /// Two-level roll-up: for example, leading domiciles totalling 4000 and 1500 give a
        /// TaxPayerTotal of 5500, a second taxpayer with one domicile at 2000 gives 2000, and
        /// VariantTotal becomes 7500.
        /// </summary>
        private static void CalculateTaxPayers(ProvidenceCapitalVariantResult variant, ICollection<ProvidenceCapitalTaxPayerData> workTaxPayerResults)
        {
            foreach (var taxPayerWorkObject in workTaxPayerResults)
            {
                var domicilWorkObjects = CalculateDomicils(variant, taxPayerWorkObject);

                // The sum reads the collection CalculateDomicils returns, which is
                // TaxPayerResult.CapitalDomicileResults rather than the domicile data objects
                // written in that method's loop.
                taxPayerWorkObject.TaxPayerResult.TaxPayerTotal = domicilWorkObjects.Sum(n => n.TaxesTotalResult.TotalTax);
            }
            variant.VariantTotal = workTaxPayerResults.Sum(n => n.TaxPayerResult.TaxPayerTotal);
        }

        private static Collection<ProvidenceCapitalDomicileResult> CalculateDomicils(ProvidenceCapitalVariantResult variant, ProvidenceCapitalTaxPayerData taxPayerWorkObject)
        {
            var isActiveSecond = variant.Partnership.IsSecondPersonActive();
            var workDomicileCalculator = new ProvidenceCapitalTaxCalculator();
            // Each domicile gets a leading share, a second share and their merge, all stored on
            // its DomicileResult.
            foreach (var domicile in taxPayerWorkObject.Domiciles)
            {
                ProvidenceCapitalTaxesResult taxesLeading;
                ProvidenceCapitalTaxesResult taxesSecond;

                // The boolean selects which person's share of the same domicile data is
                // calculated: true for leading, false for second.
                taxesLeading = workDomicileCalculator.CalculateTaxes(domicile, taxPayerWorkObject, true);

                if (isActiveSecond)
                    taxesSecond = workDomicileCalculator.CalculateTaxes(domicile, taxPayerWorkObject, false);
                else
                    taxesSecond = new ProvidenceCapitalTaxesResult();

                domicile.DomicileResult.TaxesLeadingResult = taxesLeading;
                domicile.DomicileResult.TaxesSecondResult = taxesSecond;
                domicile.DomicileResult.TaxesTotalResult = CreateMergedDomicileResult(domicile);
            }

            return taxPayerWorkObject.TaxPayerResult.CapitalDomicileResults;
        }

        /// <summary>
        /// Tax amounts are summed across both shares, average rates are recomputed over the
        /// combined taxable value, and marginal rates are taken from the leading share alone.
        /// </summary>
        private static ProvidenceCapitalTaxesResult CreateMergedDomicileResult(ProvidenceCapitalDomicileData domicilePair)
        {
            var result = new ProvidenceCapitalTaxesResult();

            // Example: canton taxable values of 60000 and 20000 give 80000; canton taxes of 3000
            // and 1000 give 4000, so CantonTaxRate is 4000 / 80000 = 0.05.
            var totalCantonTaxableValue = domicilePair.DomicileResult.TaxableValueResult.TaxableCantonLeading + domicilePair.DomicileResult.TaxableValueResult.TaxableCantonSecond;

            result.CantonTax = domicilePair.DomicileResult.TaxesLeadingResult.CantonTax + domicilePair.DomicileResult.TaxesSecondResult.CantonTax;
            var totalFederalTaxableValue = domicilePair.DomicileResult.TaxableValueResult.TaxableFederalLeading + domicilePair.DomicileResult.TaxableValueResult.TaxableFederalSecond;

            // The zero guard keeps the rate at 0 instead of dividing by zero when neither person
            // has a canton taxable value.
            result.CantonTaxRate = totalCantonTaxableValue == 0
                ? 0
                : result.CantonTax / totalCantonTaxableValue;
            result.CantonMarginalRate = domicilePair.DomicileResult.TaxesLeadingResult.CantonMarginalRate;

            result.FederalTax = domicilePair.DomicileResult.TaxesLeadingResult.FederalTax + domicilePair.DomicileResult.TaxesSecondResult.FederalTax;
            // Only the federal rate is divided by the federal taxable value; municipality, parish
            // and total rates all use the canton taxable value.
            result.FederalTaxRate = totalFederalTaxableValue == 0
                ? 0
                : result.FederalTax / totalFederalTaxableValue;
            result.FederalMarginalRate = domicilePair.DomicileResult.TaxesLeadingResult.FederalMarginalRate;

            result.MunicipalityTax = domicilePair.DomicileResult.TaxesLeadingResult.MunicipalityTax + domicilePair.DomicileResult.TaxesSecondResult.MunicipalityTax;
            result.MunicipalityTaxRate = totalCantonTaxableValue == 0
                ? 0
                : result.MunicipalityTax / totalCantonTaxableValue;
            result.MunicipalityMarginalRate = domicilePair.DomicileResult.TaxesLeadingResult.MunicipalityMarginalRate;

            result.CantonMunicipalityParishTax = domicilePair.DomicileResult.TaxesLeadingResult.CantonMunicipalityParishTax + domicilePair.DomicileResult.TaxesSecondResult.CantonMunicipalityParishTax;
            result.CantonMunicipalityParishTaxRate = totalCantonTaxableValue == 0
                ? 0
                : result.CantonMunicipalityParishTax / totalCantonTaxableValue;

            result.ParishSecondTax = domicilePair.DomicileResult.TaxesLeadingResult.ParishSecondTax + domicilePair.DomicileResult.TaxesSecondResult.ParishSecondTax;
            result.ParishTaxTotal = domicilePair.DomicileResult.TaxesLeadingResult.ParishTaxTotal + domicilePair.DomicileResult.TaxesSecondResult.ParishTaxTotal;
            result.MarginalTaxRate = domicilePair.DomicileResult.TaxesLeadingResult.MarginalTaxRate;
            result.ParishLeadingTax = domicilePair.DomicileResult.TaxesLeadingResult.ParishLeadingTax +
                                     domicilePair.DomicileResult.TaxesSecondResult.ParishLeadingTax;
            // The parish rate is based on ParishTaxTotal, not on the leading or second parish
            // amounts.
            result.ParishTaxRate = totalCantonTaxableValue == 0
                ? 0
                : result.ParishTaxTotal / totalCantonTaxableValue;
            result.ParishMarginalRate = domicilePair.DomicileResult.TaxesLeadingResult.ParishMarginalRate;

            // TotalTax adds the combined canton, municipality and parish amount to the federal
            // tax, yet its rate is still divided by the canton taxable value.
            result.TotalTax = result.CantonMunicipalityParishTax + result.FederalTax;
            result.TotalTaxRate = totalCantonTaxableValue == 0
                ? 0
                : result.TotalTax / totalCantonTaxableValue;

            result.TotalNetAmount = domicilePair.DomicileResult.TaxesLeadingResult.TotalNetAmount + domicilePair.DomicileResult.TaxesSecondResult.TotalNetAmount;

            if (domicilePair.DomicileResult.TaxesSecondResult != null)
                result.ProvidenceUnitaryTax = domicilePair.DomicileResult.TaxesLeadingResult.ProvidenceUnitaryTax + domicilePair.DomicileResult.TaxesSecondResult.ProvidenceUnitaryTax;
            else
                result.ProvidenceUnitaryTax = domicilePair.DomicileResult.TaxesLeadingResult.ProvidenceUnitaryTax;

            return result;
        }
    }
}

/// <summary>
/// Gives every domicile of every taxpayer a cantonal and a federal tariff. Children factors are
/// derived from both partners' entries for the same domicile, and tariffs that the domicile already
/// carries take part in choosing the stored result.
/// </summary>
internal class TariffAssigner
{
    public void AssignTariffs(
        ICollection<ProvidenceCapitalTaxPayerData> taxPayerWorkObjects, ProvidenceCapitalVariant variant, ProvidenceCapitalVariantResult variantResult)
    {
        foreach (var taxPayerWorkObject in taxPayerWorkObjects)
        {
            foreach (var domicile in taxPayerWorkObject.Domiciles)
            {
                var domicileHistory = domicile.Domicile;
                var domicileResult = domicile.DomicileResult;

                // Leading status is decided by comparing taxpayer Ids, not by the position in the
                // collection.
                var isLeading = variant.TaxPayerLeading.Id == taxPayerWorkObject.TaxPayer.Id;

                // Finds the other taxpayer's result for the same DomicileId. It yields null when
                // there is no other taxpayer or no matching domicile, and SingleOrDefault throws
                // if more than one other taxpayer or more than one matching domicile exists.
                var secondDomicileResult = taxPayerWorkObjects
                    .SingleOrDefault(n => n.TaxPayer.Id != taxPayerWorkObject.TaxPayer.Id)?
                    .Domiciles?
                    .SingleOrDefault(n => n.DomicileResult.DomicileId == domicileResult.DomicileId)?
                    .DomicileResult;

                // Without a matching partner domicile the partner side is passed as 0 children and
                // ChildrenResponsibilityType.None; the partnership and responsibility factors come
                // back through the out parameters.
                FamilyCalculator.ChildrenAssignment(
                    variant.Family,
                    isLeading,
                    variantResult.Partnership,
                    domicileResult.ChildrenCount,
                    domicileResult.ChildrenResponsibility,
                    secondDomicileResult?.ChildrenCount ?? 0,
                    secondDomicileResult?.ChildrenResponsibility ?? ChildrenResponsibilityType.None,
                    0,
                    0,
                    out var factorPartnership,
                    out var factorResponsibility);

                // The federal tariff depends on year, partnership and the two factors, but not on
                // the canton.
                var tariffFederal = TaxWrapper.Instance.GetTariffFederal(
                    domicileHistory.Year,
                    variantResult.Partnership,
                    factorResponsibility,
                    factorPartnership,
                    0,
                    0);

                var tariffCanton = TaxWrapper.Instance.GetTariffCanton(
                    domicileHistory.DomicileData.Canton,
                    domicileHistory.Year,
                    variantResult.Partnership,
                    factorResponsibility,
                    factorPartnership,
                    0,
                    0);

                // The domicile's own Tariff and TariffFederation values are passed together with
                // the looked-up tariffs, and whatever this helper returns is what is stored on the
                // domicile result.
                var tariffCantonResult = Utilities.GetValueFromOverriddenOrDefaultValue(domicileHistory.Tariff, tariffCanton);
                var tariffFederalResult = Utilities.GetValueFromOverriddenOrDefaultValue(domicileHistory.TariffFederation, tariffFederal);

                domicileResult.Tariff = tariffCantonResult;
                domicileResult.TariffFederation = tariffFederalResult;
            }
        }
    }
}
