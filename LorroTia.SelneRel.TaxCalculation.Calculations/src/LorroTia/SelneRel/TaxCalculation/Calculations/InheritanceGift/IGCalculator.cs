/*
 * Calculates inheritance or gift taxes for one variant. It builds a variant result, adds one
 * taxpayer result per input taxpayer, and fills each with domicile results. Once every taxpayer
 * has domicile results, it sums amounts and computes each taxpayer's total tax. It then rolls
 * these totals up to the variant. The same result object is passed to every calculator call, so
 * the steps must run in this order.
 */
using System;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.InheritanceGift
{
    /// <summary>
    /// Inheritance or gift calculator.
    /// </summary>
    public static class IGCalculator
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(IGCalculator));

        /// <summary>
        /// Calculates inheritance or gift variant.
        /// </summary>
        /// <param name="variant">Inheritance gift variant.</param>
        /// <returns>Inheritance gift variant result.</returns>
        public static BusinessObjects.InheritanceGift.InheritanceGiftVariantResult Calculate(
            SelneRel.BusinessObjects.InheritanceGiftVariant variant)
        {
            // The null check sits outside the try block, so the caller receives the
            // ArgumentNullException itself rather than a wrapped one.
            if(variant is null)
            {
                throw new ArgumentNullException("variant");
            }

            try
            {
                var variantCalculator = new InheritanceGiftVariantResultMapper();

                BusinessObjects.InheritanceGift.InheritanceGiftVariantResult result =
                    variantCalculator.CreateVariantResult(variant);

                var taxPayerMapper = new TaxPayerResultMapper();

                // Taxpayer results are added in the order of variant.TaxPayers, and the later
                // loops follow that order.
                foreach (SelneRel.BusinessObjects.InheritanceGiftTaxPayer taxPayer in variant.TaxPayers)
                {
                    InheritanceGiftTaxPayerResult tpResult = taxPayerMapper.CreateTaxPayerResult(taxPayer);

                    result.TaxPayerResults.Add(tpResult);
                }

                var taxPayerCalculator = new InheritanceGiftCalculator();

                SelneRel.BusinessObjects.InheritanceGiftTaxPayer taxPayer2 = null;

                foreach (InheritanceGiftTaxPayerResult taxPayerResult in result.TaxPayerResults)
                {
                    InheritanceGiftTaxPayerResult tpResult = taxPayerResult;

                    // If several taxpayers share an Id, the first one with that Id is used.
                    taxPayer2 = variant.TaxPayers.FirstOrDefault(x => x.Id == tpResult.TaxPayerId);

                    System.Collections.Generic.IEnumerable<BusinessObjects.InheritanceGift.InheritanceGiftDomicileResult> domResult =
                        taxPayerCalculator.CalculateInheritanceGift(variant, result, taxPayer2);

                    tpResult.DomicileResults.AddRange(domResult);
                }

                // This runs only after every taxpayer has its domicile results, because the
                // per-taxpayer totals below depend on them.
                variantCalculator.SumTaxPayerAmounts(result, variant);

                // The flag starts true and is cleared if any domicile result of any taxpayer lacks
                // the municipality tax. Once it is false, it stays false.
                result.MunicipalityTaxImplemented = true;

                foreach (var items in result.TaxPayerResults)
                {
                    taxPayer2 = variant.TaxPayers.FirstOrDefault(x => x.Id == items.TaxPayerId);
                    taxPayerCalculator.CalculateTotalTax(variant, result, taxPayer2, items);

                    foreach (InheritanceGiftDomicileResult domicileResult in items.DomicileResults)
                    {
                        if (domicileResult.InheritanceGiftTaxes.MunicipalityTaxImplemented)
                        {
                            continue;
                        }

                        result.MunicipalityTaxImplemented = false;

                        // Only this taxpayer's domicile scan stops here; the totals below still
                        // run.
                        break;
                    }

                    // For example, domicile totals of 100 and 250 give a TaxPayerTotal of 350.
                    items.TaxPayerTotal = items.DomicileResults.Sum(x => x.TotalTax);
                    items.NetAmountAfterTaxes =
                        items.DomicileResults.Sum(x => x.TaxableValueResult.NetAmountAfterTaxes);
                }

                result.VariantTotal = result.TaxPayerResults.Sum(x => x.TaxPayerTotal);

                return result;
            }
            catch (Exception ex)
            {
                string msg = "Inheritance or gift taxes not calculated";

                Logger.Error(msg, ex);
                throw new GeneralLogicException(msg, ex);
            }
        }
    }
}
