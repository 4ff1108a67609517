/*
 * Ranks profit and capital taxes across cantons for one domicile of a calculation variant.
 * CalculateRanking finds the tax payer and domicile for the requested domicile id and runs the
 * whole variant through PCCalculator. When the domicile's input details are empty, it ranks from
 * the calculated taxable values (after taxes); otherwise it ranks from the calculated before-tax
 * totals. Either branch builds a parameter object from the input domicile and its calculated
 * result, then passes it with the requested cantons to the TaxWrapper singleton, which returns the
 * ranking rows. The rows go through RankingHelper and are returned together with summary values
 * copied from the domicile's calculated result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;

/// <summary>
/// All members are static and keep no fields, so separate ranking calls share no state.
/// </summary>
internal class RankingCalculator
{
    /// <summary>
    ///     Ermittlung der Kapital- und Gewinnsteuern für das Ranking
    /// </summary>
    /// <param name="parameter">Eingabeparameter.</param>
    /// <returns>Ergebnis des Rankings.</returns>
    public static PCRankingResult CalculateRanking(PCRankingParameter parameter)
    {
        if (parameter == null)
        {
            throw new ArgumentNullException(nameof(parameter));
        }

        var domicileId = parameter.DomicileId;
        // Both lookups throw instead of returning null, so later steps can dereference
        // singleDomicile directly: GetTaxpayer throws when no payer owns the id, and GetDomicile
        // throws when the payer does not list it.
        var taxPayer = GetTaxpayer(parameter);
        var singleDomicile = GetDomicile(taxPayer, domicileId);

        // The emptiness check on the input details, not on the calculated result, decides which
        // ranking branch runs below.
        var isDetailEmpty = PCCalculator.IsDetailEmpty(singleDomicile.ProfitCapitalDetails);
        // The whole variant is calculated, not only this domicile. Both branches read this
        // domicile's entry from the result, so this call must come before the rows are built.
        var calculationResult = PCCalculator.Calculate(parameter.Variant);

        var rows = isDetailEmpty
            ? CalculateTaxesWithIncompleteData(calculationResult, parameter, singleDomicile, taxPayer)
            : CalculateTaxesWithCompleteData(calculationResult, parameter, singleDomicile, taxPayer);

        // The rows go through RankingHelper before they are appended to the result, so the result
        // holds them in the state the helper leaves them.
        RankingHelper.SetLowestAndMostExpensiveMunicipality(rows);

        // FirstOrDefault allows several tax payer results to hold the id and takes the first one,
        // unlike the Single lookups in the parameter builders.
        var taxPayerResult
            = calculationResult.TaxPayerResults.FirstOrDefault(x => x.DomicileResults.Any(d => d.DomicileId == domicileId));

        // This is simply the calculated result of the requested domicile, matched by id, or null
        // when none exists.
        var mostExpensiveDomicile = taxPayerResult?.DomicileResults.FirstOrDefault(d => d.DomicileId == domicileId);

        var result = new PCRankingResult();

        SetResultInformations(parameter, result, taxPayerResult, mostExpensiveDomicile, singleDomicile);

        result.StepResults.AddRange(rows);

        return result;
    }

    private static void SetResultInformations(PCRankingParameter parameter, PCRankingResult result,
        ProfitCapitalTaxPayerResult taxPayerResult,
        ProfitCapitalDomicileResult mostExpensiveDomicile, ProfitCapitalDomicile singleDomicile)
    {
        // These zero defaults and IsDetailEmpty = true stay in place when the domicile result is
        // missing or its sub-results are null.
        result.CapitalAfterTaxes = 0;
        result.CapitalBeforeTaxes = 0;
        result.ProfitAfterTaxes = 0;
        result.ProfitBeforeTaxes = 0;
        result.IsDetailEmpty = true;
        result.TaxYear = parameter.Variant.Year;
        result.LegalFormType = taxPayerResult.LegalFormType;

        // Without a domicile result, the result carries only the tax year, the legal form and the
        // defaults.
        if (mostExpensiveDomicile == null)
        {
            return;
        }

        // The after-tax figures are the rate-determining values: CapitalAfterTaxes takes
        // RatedefCapital and ProfitAfterTaxes takes the cantonal RatedefProfitCanton.
        if (mostExpensiveDomicile.TaxableValueResult != null)
        {
            result.CapitalAfterTaxes =
                mostExpensiveDomicile.TaxableValueResult.RatedefCapital;
            result.TaxableCapital = mostExpensiveDomicile.TaxableValueResult.TaxableCapital;
            result.ProfitAfterTaxes =
                mostExpensiveDomicile.TaxableValueResult.RatedefProfitCanton;
            result.TaxableProfitCanton = mostExpensiveDomicile.TaxableValueResult
                .TaxableProfitCanton;
            result.TaxableProfitFederation
                = mostExpensiveDomicile.TaxableValueResult.TaxableProfitFederation;
            result.ParticipationRateCanton = mostExpensiveDomicile.TaxableValueResult
                .ParticipationRateCanton;
            result.ParticipationRateCapital = mostExpensiveDomicile.TaxableValueResult
                .ParticipationRateCapital;
            result.ParticipationRateFederation = mostExpensiveDomicile.TaxableValueResult
                .ParticipationRateFederation;
        }

        // IsDetailEmpty is set from whether a calculated DetailResult exists, which is separate
        // from the check that chose the ranking branch.
        if (mostExpensiveDomicile.DetailResult != null)
        {
            result.IsDetailEmpty = false;

            result.BeforeTaxesFederalTotal = mostExpensiveDomicile.DetailResult.BeforeTaxesFederalTotal;
            result.CapitalBeforeTaxes = mostExpensiveDomicile.DetailResult.BeforeTaxesCapitalTotal;
            result.ProfitBeforeTaxes = mostExpensiveDomicile.DetailResult.BeforeTaxesCantonTotal;
            // The net participation values come from the input details of the domicile, not from
            // the calculated result.
            result.NetParticipationCanton
                = singleDomicile.ProfitCapitalDetails.NetParticipationCanton;
            result.NetParticipationFederation
                = singleDomicile.ProfitCapitalDetails.NetParticipationFederation;
            result.NetParticipationCapital
                = singleDomicile.ProfitCapitalDetails.NetParticipationCapital;
        }
    }

    /// <summary>
    /// Before-tax branch: ranks from the detail totals that the variant calculation produced for
    /// this domicile.
    /// </summary>
    private static IList<PCRankingRowResult> CalculateTaxesWithCompleteData(
        ProfitCapitalVariantResult calculationResult,
        PCRankingParameter parameter,
        ProfitCapitalDomicile singleDomicile,
        ProfitCapitalTaxPayer taxPayer)
    {
        var calculateBeforeParameter = CreateTaxCalculationBeforeTaxesParameter(parameter,
            calculationResult,
            singleDomicile,
            taxPayer);

        // The wrapper computes one ranking row per entry in parameter.Cantons, using the same
        // domicile figures for each.
        var rows = TaxWrapper.Instance.CalculateProfitCapitalBeforeTaxesRanking(parameter.Cantons,
            calculateBeforeParameter);
        return rows;
    }

    /// <summary>
    /// After-tax branch, used when the input details are empty: ranks from the calculated taxable
    /// values and participation deduction rates instead of before-tax totals.
    /// </summary>
    private static IList<PCRankingRowResult> CalculateTaxesWithIncompleteData(
        ProfitCapitalVariantResult calculationResult,
        PCRankingParameter parameter,
        ProfitCapitalDomicile singleDomicile,
        ProfitCapitalTaxPayer taxPayer)
    {
        var calculateAfterParameter = CreateTaxCalculationAfterTaxesParameter(
            parameter,
            calculationResult,
            singleDomicile,
            taxPayer);

        var rows = TaxWrapper.Instance.CalculateProfitCapitalAfterTaxesRanking(parameter.Cantons,
            calculateAfterParameter);
        return rows;
    }

    private static PCCalculationBeforeParameter CreateTaxCalculationBeforeTaxesParameter(
        PCRankingParameter rankingParameter,
        ProfitCapitalVariantResult calculationResult,
        ProfitCapitalDomicile singleDomicile,
        ProfitCapitalTaxPayer taxPayer)
    {
        // Single throws if no tax payer result contains the domicile id, or if more than one does,
        // so the variant result must hold exactly one match.
        var taxPayerResult
            = calculationResult.TaxPayerResults.Single(x =>
                x.DomicileResults.Any(d => d.DomicileId == singleDomicile.Id));

        // The domicile id must also appear exactly once within that payer's results.
        var singleDomicileResult
            = taxPayerResult.DomicileResults.Single(x => x.DomicileId == singleDomicile.Id);

        // Profit and capital come from the calculated before-tax totals. Real-estate figures, net
        // participations and rate-determining values come from the input domicile. DetailResult,
        // TaxableValueResult, ProfitCapitalDetails and ProfitCapitalTaxableValues must all be
        // non-null here.
        var parameter = new PCCalculationBeforeParameter
        {
            TaxYear = rankingParameter.Variant.Year,
            Canton = singleDomicile.DomicileData.Canton,
            NameMunicipality = singleDomicile.DomicileData.Municipality,
            LegalFormType = taxPayerResult.LegalFormType,
            ProfitFederation = singleDomicileResult.DetailResult.BeforeTaxesFederalTotal,
            ProfitCanton = singleDomicileResult.DetailResult.BeforeTaxesCantonTotal,
            ProfitRealestatesFederation = singleDomicile.ProfitCapitalDetails.ProfitRealestatesFederation,
            ProfitRealestatesCanton = singleDomicile.ProfitCapitalDetails.ProfitRealestatesCanton,
            CapitalRealestates = singleDomicile.ProfitCapitalDetails.CapitalRealestates,
            ProfitSpecialRateCanton = singleDomicile.ProfitCapitalDetails.ProfitSpecialRateCanton,
            Capital = singleDomicileResult.DetailResult.BeforeTaxesCapitalTotal,
            NetParticipationDedutionFederation = singleDomicile.ProfitCapitalDetails.NetParticipationFederation,
            NetParticipationDedutionCanton = singleDomicile.ProfitCapitalDetails.NetParticipationCanton,
            NetParticipationDedutionCapital = singleDomicile.ProfitCapitalDetails.NetParticipationCapital,
            ProportionalCapital = singleDomicile.ProfitCapitalTaxableValues.ProportionalCapital,
            DividendNextYear = singleDomicileResult.TaxableValueResult.DividendNextYear,

            RateDefProfitFederation = singleDomicile.ProfitCapitalTaxableValues.RatedefProfitFederation,
            RateDefProfitCanton = singleDomicile.ProfitCapitalTaxableValues.RatedefProfitCanton,
            RateDefProfitRegular = singleDomicile.ProfitCapitalTaxableValues.RatedefProfitCantonRegular,
            RateDefCapital = singleDomicile.ProfitCapitalTaxableValues.RatedefCapital,
            Period = singleDomicileResult.PeriodLength,
            RealEstateValue = singleDomicile.ProfitCapitalTaxableValues.RealEstatesValue,
            IdealPurpose = taxPayer.IsIdealPurpose
        };

        return parameter;
    }

    private static PCCalculationAfterParameter CreateTaxCalculationAfterTaxesParameter(
        PCRankingParameter rankingParameter,
        ProfitCapitalVariantResult calculationResult,
        ProfitCapitalDomicile singleDomicile,
        ProfitCapitalTaxPayer taxPayer)
    {
        // Same exactly-one lookup as in the before-tax builder; zero or duplicate matches throw
        // InvalidOperationException.
        var taxPayerResult
            = calculationResult.TaxPayerResults.Single(x =>
                x.DomicileResults.Any(d => d.DomicileId == singleDomicile.Id));

        var singleDomicileResult
            = taxPayerResult.DomicileResults.Single(x => x.DomicileId == singleDomicile.Id);

        // Taxable amounts and participation deduction rates come from the calculated
        // TaxableValueResult and TaxesResult. Proportional capital, real-estate value and
        // rate-determining values still come from the input taxable values, so this branch needs
        // no input details.
        var parameter = new PCCalculationAfterParameter
        {
            TaxYear = rankingParameter.Variant.Year,
            Canton = singleDomicile.DomicileData.Canton,
            NameMunicipality = singleDomicile.DomicileData.Municipality,
            LegalFormType = taxPayerResult.LegalFormType,
            TaxableProfitFederation = singleDomicileResult.TaxableValueResult.TaxableProfitFederation,
            TaxableProfitCanton = singleDomicileResult.TaxableValueResult.TaxableProfitCanton,
            TaxableProfitRegular = singleDomicileResult.TaxableValueResult.TaxableProfitCantonRegular,
            TaxableCapital = singleDomicileResult.TaxableValueResult.TaxableCapital,
            TaxableProfitSpecialRateCanton = singleDomicileResult.TaxableValueResult.TaxableProfitSpecialRateCanton,
            ParticipationDedutionFederation = singleDomicileResult.TaxesResult.ParticipationDeductionFederation,
            ParticipationDedutionCanton = singleDomicileResult.TaxesResult.ParticipationDeductionCantonRate,
            ParticipationDedutionCapitalRate
                = singleDomicileResult.TaxesResult.ParticipationDeductionCapitalRate,
            ProportionalCapital = singleDomicile.ProfitCapitalTaxableValues.ProportionalCapital,
            DividendNextYear = singleDomicileResult.TaxableValueResult.DividendNextYear,
            RateDefProfitFederation = singleDomicile.ProfitCapitalTaxableValues.RatedefProfitFederation,
            RateDefProfitCanton = singleDomicile.ProfitCapitalTaxableValues.RatedefProfitCanton,
            RateDefProfitRegular = singleDomicile.ProfitCapitalTaxableValues.RatedefProfitCantonRegular,
            RateDefCapital = singleDomicile.ProfitCapitalTaxableValues.RatedefCapital,
            Period = singleDomicileResult.PeriodLength,
            RealEstateValue = singleDomicile.ProfitCapitalTaxableValues.RealEstatesValue,
            IdealPurpose = taxPayer.IsIdealPurpose
        };

        return parameter;
    }

    private static ProfitCapitalTaxPayer GetTaxpayer(PCRankingParameter parameter)
    {
        ProfitCapitalTaxPayer taxPayer = null;

        // Every payer is scanned with no early exit, so when several payers list a domicile with
        // this id, the last one wins. Example: if payers A and B both list domicile 7, taxPayer
        // ends as B.
        foreach (var payer in parameter.Variant.TaxPayers)
        {
            var domicile = payer.Domiciles.Any(d => d.Id == parameter.DomicileId);

            if (domicile)
            {
                taxPayer = payer;
            }
        }

        // When no payer owns the id, the failure is reported as an ArgumentNullException naming
        // the parameter, not as a lookup error.
        if (taxPayer == null)
        {
            throw new ArgumentNullException(nameof(parameter));
        }

        return taxPayer;
    }

    private static ProfitCapitalDomicile GetDomicile(ProfitCapitalTaxPayer taxPayer, int domicileId)
    {
        // SingleOrDefault throws InvalidOperationException when the payer lists the id more than
        // once. Zero matches yield null, which is turned into an exception below.
        var singleDomicile = taxPayer.Domiciles.SingleOrDefault(d => d.Id == domicileId);

        if (singleDomicile == null)
        {
            throw new ArgumentNullException(nameof(taxPayer));
        }

        return singleDomicile;
    }
}
