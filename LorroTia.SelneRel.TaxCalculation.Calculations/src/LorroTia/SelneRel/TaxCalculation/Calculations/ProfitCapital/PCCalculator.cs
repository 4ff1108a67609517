/*
 * Computes profit and capital taxes for one variant and rolls the amounts up into per-taxpayer and
 * variant totals. Calculate gets an empty variant result from the mapper and the taxpayer list
 * from the builder, and attaches each taxpayer's result. It then asks the domicile calculator for
 * each taxpayer's domicile results and sums their TaxesTotal. The variant total is summed from the
 * taxpayer totals after that loop. IsDetailEmpty is a separate check of whether a detail record
 * holds any figures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.ProfitCapital
{
    public static class PCCalculator
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(PCCalculator));

        public static ProfitCapitalVariantResult Calculate(ProfitCapitalVariant variant)
        {
            // The null check sits outside the try block, so a null variant surfaces as
            // ArgumentNullException and is not wrapped.
            if (variant == null)
                throw new ArgumentNullException(nameof(variant));

            try
            {
                var variantCalculator = new VariantResultMapper();
                var result = variantCalculator.CreateVariantResult(variant);

                var taxPayerCalculator = new ProfitCapitalTaxPayerBuilder();
                var taxPayers = taxPayerCalculator.BuildTaxPayerList(variant);

                // The taxpayer results are attached before the loop below fills in their domicile
                // results and totals.
                result.TaxPayerResults.AddRange(taxPayers.Select(tpr => tpr.TaxPayerResult));

                var domicileCalculator = new ProfitCapitalCalculator();

                foreach (var taxPayer in taxPayers)
                {
                    var domicileResults = domicileCalculator.CalculateDomicileResults(variant, taxPayer);
                    // Each entry's Value is the domicile result; the entries' keys are not used
                    // here.
                    foreach (var domicileResult in domicileResults)
                    {
                        taxPayer.TaxPayerResult.DomicileResults.Add(domicileResult.Value);
                    }

                    // Example: domicile results with TaxesTotal 1,200 and 800 give a taxpayer
                    // total of 2,000, and a taxpayer with no domicile results gets 0.
                    taxPayer.TaxPayerResult.TaxPayerTotal = taxPayer.TaxPayerResult.DomicileResults.Sum((dr => dr.TaxesTotal));

                }

                result.VariantTotal = result.TaxPayerResults.Sum(tpr => tpr.TaxPayerTotal);

                return result;
            }
            catch (Exception ex)
            {
                // Any failure in the calculation is logged and rethrown as GeneralLogicException
                // with the original as inner exception, so callers see one exception type.
                Logger.Error("ProfitCapital taxes not calculated", ex);
                throw new GeneralLogicException("ProfitCapital taxes for not calculated", ex);
            }
        }

        public static bool IsDetailEmpty(ProfitCapitalDetail profitCapitalDetail)
        {
            // A null detail counts as empty. Otherwise the detail is empty only when every listed
            // amount is zero, both nullable loss totals are null or zero, and LossesCarriedForward
            // has no entries. A single non-zero field makes it non-empty.
            if (profitCapitalDetail != null)
            {
                return !(profitCapitalDetail.ProfitCanton != decimal.Zero ||
                         profitCapitalDetail.ProfitRealestatesFederation != decimal.Zero ||
                         profitCapitalDetail.ProfitRealestatesCanton != decimal.Zero ||
                         profitCapitalDetail.CapitalRealestates != decimal.Zero ||
                         profitCapitalDetail.ProfitFederation != decimal.Zero ||
                         profitCapitalDetail.Capital != decimal.Zero ||
                         profitCapitalDetail.NetParticipationFederation != decimal.Zero ||
                         profitCapitalDetail.NetParticipationCapital != decimal.Zero ||
                         profitCapitalDetail.NetParticipationCanton != decimal.Zero ||
                         profitCapitalDetail.CapitalPaidIn != decimal.Zero ||
                         (profitCapitalDetail.LossCarriedForwardCantonTotal != decimal.Zero && profitCapitalDetail.LossCarriedForwardCantonTotal.HasValue) ||
                         (profitCapitalDetail.LossCarriedForwardTotalFederation != decimal.Zero && profitCapitalDetail.LossCarriedForwardTotalFederation.HasValue) ||
                         profitCapitalDetail.LossesCarriedForward.Any() ||
                         profitCapitalDetail.DeductionsCanton != decimal.Zero ||
                         profitCapitalDetail.DeductionsFederation != decimal.Zero ||
                         profitCapitalDetail.AdditionsCanton != decimal.Zero ||
                         profitCapitalDetail.AdditionsFederation != decimal.Zero ||
                         profitCapitalDetail.TaxedHiddenReserves != decimal.Zero ||
                         profitCapitalDetail.OwnersEquityHidden != decimal.Zero ||
                         profitCapitalDetail.ProfitAppropriationCurrentYear != decimal.Zero ||
                         profitCapitalDetail.ProfitAppropriation != decimal.Zero ||
                         profitCapitalDetail.BookedTaxesFederation != decimal.Zero ||
                         profitCapitalDetail.ProfitSpecialRateCanton != decimal.Zero ||
                         profitCapitalDetail.BookedTaxesCanton != decimal.Zero);
            }
            return true;
        }
    }
}
