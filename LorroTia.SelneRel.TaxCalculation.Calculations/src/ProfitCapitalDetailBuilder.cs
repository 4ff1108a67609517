/*
 * Derives the intermediate amounts of a domicile's profit and capital tax computation from its
 * detail record and the fiscal year. GetDetailResult fills the loss carry-forward sums, fiscal
 * corrections and before-tax bases. Later figures read earlier ones from the same result object,
 * so the assignment order matters. ApplyTaxProvisions then adds provision amounts from a computed
 * taxes result, preferring values entered on the detail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;

internal class ProfitCapitalDetailBuilder
{
    public ProfitCapitalDetailResult GetDetailResult(ProfitCapitalDomicile domicile, int fiscalYear)
    {
        return CalculateDetailsStatic(domicile, fiscalYear);
    }

    /// <summary>
    /// Changes and returns the passed-in result instead of creating one, and needs an already
    /// computed taxes result.
    /// </summary>
    public ProfitCapitalDetailResult ApplyTaxProvisions(ProfitCapitalDomicile domicile, ProfitCapitalTaxesResult taxesResult, ProfitCapitalDetailResult detailsResult)
    {
        detailsResult.TaxProvisionsCanton = TaxProvisionsCanton(domicile.ProfitCapitalDetails, taxesResult);
        detailsResult.TaxProvisionsSpecialRate =
            TaxProvisionsSpecialRate(domicile.ProfitCapitalDetails, taxesResult);
        detailsResult.TaxProvisionsFederation = TaxProvisionsFederation(domicile.ProfitCapitalDetails, taxesResult);
        return detailsResult;
    }

    private static ProfitCapitalDetailResult CalculateDetailsStatic(ProfitCapitalDomicile domicile, int fiscalYear)
    {
        var result = new ProfitCapitalDetailResult();
        var domicileEndDate = domicile.EndDate;
        // Minimum and maximum DateTime are rejected as end dates before any amount is computed.
        if (domicileEndDate == DateTime.MinValue || domicileEndDate == DateTime.MaxValue)
        {
            throw new GeneralLogicException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "The end of the domicile period is not a valid date: '{0}'", domicileEndDate), null);
        }
        // Set first because FiscalCorrectionsCantonTotal subtracts it, and BeforeTaxesCantonTotal
        // in turn adds that correction total.
        result.LossCarriedForwardCantonTotal = LossCarriedForwardCantonTotal(domicile, fiscalYear);
        result.FiscalCorrectionsCapitalTotal = FiscalCorrectionsCapitalTotal(domicile.ProfitCapitalDetails);
        result.FiscalCorrectionsCantonTotal = FiscalCorrectionsCantonTotal(domicile.ProfitCapitalDetails, result);
        result.FiscalCorrectionsFederationTotal = FiscalCorrectionsFederationTotal(domicile.ProfitCapitalDetails,
            result);
        result.LossCarriedForwardFederationTotal = LossCarriedForwardFederationTotal(domicile, fiscalYear);
        result.BeforeTaxesCantonTotal = BeforeTaxesCantonTotal(domicile.ProfitCapitalDetails, result);
        result.FiscalCorrectionsCapitalTotal = FiscalCorrectionsCapitalTotal(domicile.ProfitCapitalDetails);
        result.BeforeTaxesFederalTotal = BeforeTaxesFederalTotal(domicile.ProfitCapitalDetails, result);
        // Computed last because it reads the canton and capital correction totals and the canton
        // before-tax total. A missing tax-reform object or hidden-reserves value adds 0.
        result.BeforeTaxesCapitalTotal =
            BeforeTaxesCapitalTotal(domicile.ProfitCapitalDetails,
                result, domicile.ProfitCapitalTaxReformOasiFinancing?.AdditionalTaxableCapitalHiddenReserves);
        return result;
    }

    private static decimal TaxProvisionsCanton(ProfitCapitalDetail profitCapitalDetail, ProfitCapitalTaxesResult taxesResult)
    {
        // An entered provision overrides the computed one. Otherwise, for example, 10,000
        // canton/municipality profit tax plus 2,000 capital tax minus 3,000 booked canton taxes
        // gives 9,000.
        if (profitCapitalDetail.TaxProvisionsCanton.HasValue)
            return profitCapitalDetail.TaxProvisionsCanton.Value;

        return 0 + taxesResult.ProfitCantonMunicipalityTotalTax + taxesResult.CapitalTotalTaxes - profitCapitalDetail.BookedTaxesCanton;
    }

    private static decimal TaxProvisionsSpecialRate(ProfitCapitalDetail profitCapitalDetail, ProfitCapitalTaxesResult taxesResult)
    {
        // Sums the four special-rate taxes, with no override from the detail and no booked taxes
        // subtracted.
        return 0 + taxesResult.ProfitFederalTaxSpecialRate + taxesResult.ProfitCantonTaxSpecialRate
               + taxesResult.ProfitMunicipalityTaxSpecialRate + taxesResult.ProfitParishTaxSpecialRate;
    }

    private static decimal TaxProvisionsFederation(ProfitCapitalDetail profitCapitalDetail, ProfitCapitalTaxesResult taxesResult)
    {
        // Same override rule as the canton provision. Otherwise the result is federal profit tax
        // minus booked federal taxes, for example 5,000 − 1,500 = 3,500.
        if (profitCapitalDetail.TaxProvisionsFederation.HasValue)
            return profitCapitalDetail.TaxProvisionsFederation.Value;

        return 0 + taxesResult.ProfitFederalTax - profitCapitalDetail.BookedTaxesFederation;
    }

    private static decimal FiscalCorrectionsCapitalTotal(ProfitCapitalDetail profitCapitalDetail)
    {
        return 0 + profitCapitalDetail.TaxedHiddenReserves + profitCapitalDetail.OwnersEquityHidden;
    }

    private static decimal FiscalCorrectionsCantonTotal(ProfitCapitalDetail profitCapitalDetail, ProfitCapitalDetailResult detailsResult)
    {
        // Example: additions 5,000, deductions 1,000 and a loss carry-forward of 3,000 give 1,000.
        // Large losses can make the total negative.
        return 0 + profitCapitalDetail.AdditionsCanton - profitCapitalDetail.DeductionsCanton - detailsResult.LossCarriedForwardCantonTotal;
    }

    private static decimal FiscalCorrectionsFederationTotal(ProfitCapitalDetail profitCapitalDetail, ProfitCapitalDetailResult detailsResult)
    {
        return 0 + profitCapitalDetail.AdditionsFederation - profitCapitalDetail.DeductionsFederation - detailsResult.LossCarriedForwardFederationTotal;
    }

    private static decimal LossCarriedForwardCantonTotal(ProfitCapitalDomicile domicile, int fiscalYear)
    {
        // Counts the losses of the seven years before the fiscal year. For 2020 the years 2013 to
        // 2019 are summed, and 2020 itself and older years are left out. With no matching entries
        // the total is 0.
        var startYearRange = fiscalYear - 7;
        return domicile.ProfitCapitalDetails.LossesCarriedForward.Where(lof => lof.Year < fiscalYear && lof.Year >= startYearRange).Sum(lof => lof.AnnualLossCanton);
    }

    private static decimal LossCarriedForwardFederationTotal(ProfitCapitalDomicile domicile, int fiscalYear)
    {
        var startYearRange = fiscalYear - 7;
        return domicile.ProfitCapitalDetails.LossesCarriedForward.Where(lof => lof.Year < fiscalYear && lof.Year >= startYearRange).Sum(lof => lof.AnnualLossFederation);
    }

    private static decimal BeforeTaxesCapitalTotal(ProfitCapitalDetail profitCapitalDetail,
        ProfitCapitalDetailResult detailsResult, decimal? additionalTaxableCapitalHiddenReserves)
    {
        // The canton corrections are subtracted here and added again inside
        // BeforeTaxesCantonTotal, so they cancel. The result is capital + capital corrections −
        // ProfitAppropriation + ProfitAppropriationCurrentYear + ProfitCanton + booked taxes +
        // hidden reserves.
        return 0 + profitCapitalDetail.Capital - detailsResult.FiscalCorrectionsCantonTotal + detailsResult.FiscalCorrectionsCapitalTotal - profitCapitalDetail.ProfitAppropriation + profitCapitalDetail.ProfitAppropriationCurrentYear + detailsResult.BeforeTaxesCantonTotal + additionalTaxableCapitalHiddenReserves.GetValueOrDefault();
    }

    private static decimal BeforeTaxesFederalTotal(ProfitCapitalDetail profitCapitalDetail, ProfitCapitalDetailResult detailsResult)
    {
        return 0 + profitCapitalDetail.ProfitFederation + detailsResult.FiscalCorrectionsFederationTotal + BookedTaxes(profitCapitalDetail);
    }

    private static decimal BeforeTaxesCantonTotal(ProfitCapitalDetail profitCapitalDetail, ProfitCapitalDetailResult detailsResult)
    {
        // Booked taxes are added back to the profit. Example: profit 100,000, corrections 1,000
        // and booked taxes 20,000 give 121,000.
        return 0 + profitCapitalDetail.ProfitCanton + detailsResult.FiscalCorrectionsCantonTotal + BookedTaxes(profitCapitalDetail);
    }

    private static decimal BookedTaxes(ProfitCapitalDetail profitCapitalDetail)
    {
        // Both federal and canton booked taxes are included, in the canton base and the federal
        // base alike.
        return 0 + profitCapitalDetail.BookedTaxesFederation + profitCapitalDetail.BookedTaxesCanton;
    }
}
