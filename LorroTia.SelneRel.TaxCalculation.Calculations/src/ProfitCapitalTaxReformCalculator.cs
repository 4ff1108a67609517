/*
 * Works out a canton's tax reform figures (patent box relief, research and development additional
 * deduction, special entry tax) from rates supplied by TaxWrapper, then finds taxable profit and
 * capital by repeated approximation. Those figures depend on the taxes that are themselves
 * computed from them. The public method collects rates and inputs and hands them to the outer
 * Calculate. That method loops the inner Calculate, feeding each pass's output back as the next
 * pass's input, until cantonal taxable profit changes by at most 0.01 or the pass limit is
 * reached. The final figures are clamped at zero and copied into the returned result.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.TaxReformOasiFinancing;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using System;
using System.Linq;

internal class ProfitCapitalTaxReformCalculator
{
    /// <summary>
    /// Caps the loop in the outer Calculate: the counter is checked at 19, 18, …, 1 before
    /// recomputing, so there are at most 19 passes after the first, 20 inner evaluations in all.
    /// </summary>
    private const int MaxIterationNumber = 19;

    /// <summary>
    /// Steps run in a fixed order: relief, research deduction and entry tax are stored on
    /// calculationResult before the outer Calculate runs, because that method reads them from
    /// calculationResult.
    /// </summary>
    public ProfitCapitalTaxReformOasiFinancingResult CalculateProfitCapitalTaxReform(
        ProfitCapitalDomicile profitCapitalDomicile,
        ProfitCapitalVariant profitCapitalVariant,
        TaxPayerHolder taxPayers,
        int period)
    {
        var calculationResult = new TaxReformOasiFinancingCalculationResult();
        var year = profitCapitalVariant.Year;
        var canton = profitCapitalDomicile.DomicileData.Canton.ToString();

        var tarifReliefProfitPatentbox = TaxWrapper.Instance.GetPatentBoxDeductionTaxRateValue(year, canton);
        var tarifResearchDevelopmentAdditionalDeduction = TaxWrapper.Instance.GetPatentBoxResearchDevelopmentDeductionTaxRateValue(year, canton);
        var tarifdeductionLimitedStaf = TaxWrapper.Instance.GetPatentBoxLimitationDeductionTaxRateValue(year, canton);
        var profitCapitalTaxReformOasiFinancing = profitCapitalDomicile.ProfitCapitalTaxReformOasiFinancing;
        decimal grossProfitPatentbox = profitCapitalTaxReformOasiFinancing.GrossProfitPatentbox;
        decimal releaseHiddenReserve = profitCapitalTaxReformOasiFinancing.ReleaseHiddenReserves.GetValueOrDefault();


        var researchDevelopment = profitCapitalTaxReformOasiFinancing.ResearchDevelopment.GetValueOrDefault();


        // Hidden reserves released reduce the patent box profit before the rate applies, never
        // below zero. For example, gross 500, release 200 and rate 0.9 give 270; a release of 600
        // gives 0.
        calculationResult.ReliefProfitPatentbox = Math.Max(0,
        grossProfitPatentbox - releaseHiddenReserve) * tarifReliefProfitPatentbox;
        calculationResult.ResearchDevelopmentAdditionalDeduction =
            researchDevelopment * tarifResearchDevelopmentAdditionalDeduction;

        // A null total research and development is passed as 0, and a null tax from the wrapper
        // becomes 0.
        calculationResult.SpecialEntryTax = TaxWrapper.Instance.GetBoxEntrySpecialTax(year, canton, profitCapitalTaxReformOasiFinancing.TotalResearchDevelopment.GetValueOrDefault()).GetValueOrDefault();
        calculationResult.TaxReformOasiFinancingApproxResult = Calculate(profitCapitalTaxReformOasiFinancing, calculationResult, tarifdeductionLimitedStaf, profitCapitalVariant, profitCapitalDomicile, taxPayers.TaxPayer, taxPayers.TaxPayerResult, period);
        TaxReformOasiFinancingApproxResult ipcantonResult = calculationResult.TaxReformOasiFinancingApproxResult;
        var lossesCarriedForwardLocal = profitCapitalDomicile.ProfitCapitalDetails.LossesCarriedForward.Sum(x => x.AnnualLossCanton);
        // Rebuilds the ordinary profit by adding back the limited deduction, cantonal losses
        // carried forward and the offsetting entry to the converged taxable profit, then removing
        // released hidden reserves.
        decimal beneficiMesTrameCantonal = ipcantonResult.TaxableProfitCanton + ipcantonResult.LimitedDeductionProfitCanton + lossesCarriedForwardLocal + profitCapitalTaxReformOasiFinancing.OffsettingEntry.GetValueOrDefault() - profitCapitalTaxReformOasiFinancing.ReleaseHiddenReserves.GetValueOrDefault();


        calculationResult.DeductionTotalLimited = ipcantonResult.LimitedDeductionProfitCanton;
        calculationResult.OrdinaryProfitBefore = beneficiMesTrameCantonal;
        calculationResult.TotalDeductions = ipcantonResult.DeductionProfitCanton;

        // Negative converged values are reported as zero. The unclamped values still feed
        // OrdinaryProfitBefore and the deduction fields above.
        var taxableProfitCanton = ipcantonResult.TaxableProfitCanton < 0 ? decimal.Zero : ipcantonResult.TaxableProfitCanton;
        var taxableProfitFederation = ipcantonResult.TaxableProfitFederal < 0 ? decimal.Zero : ipcantonResult.TaxableProfitFederal;
        var taxableCapital = ipcantonResult.TaxableCapital < 0 ? decimal.Zero : ipcantonResult.TaxableCapital;
        ProfitCapitalTaxReformOasiFinancingResult result = new ProfitCapitalTaxReformOasiFinancingResult
        {
            ReliefProfitPatentbox = calculationResult.ReliefProfitPatentbox,
            ResearchDevelopmentAdditionalDeduction = calculationResult.ResearchDevelopmentAdditionalDeduction,
            SpecialEntryTax = calculationResult.SpecialEntryTax,
            GrossProfitPatentbox = profitCapitalTaxReformOasiFinancing.GrossProfitPatentbox,
            ReleaseHiddenReserves = profitCapitalTaxReformOasiFinancing.ReleaseHiddenReserves,
            OffsettingEntry = profitCapitalTaxReformOasiFinancing.OffsettingEntry,
            TotalResearchDevelopment = profitCapitalTaxReformOasiFinancing.TotalResearchDevelopment,
            AdditionalTaxableCapitalHiddenReserves = profitCapitalTaxReformOasiFinancing.AdditionalTaxableCapitalHiddenReserves,
            ResearchDevelopment = profitCapitalTaxReformOasiFinancing.ResearchDevelopment,
            DeductionSelfFinancing = profitCapitalTaxReformOasiFinancing.DeductionSelfFinancing,
            TaxableProfitCanton = taxableProfitCanton,
            TaxableProfitFederation = taxableProfitFederation,
            TaxableCapital = taxableCapital,
            RateDefProfitFederation = ipcantonResult.RateDefProfitFederation,
            RateDefProfitCanton = ipcantonResult.RateDefProfitCanton,
            RateDefCapital = ipcantonResult.RateDefCapital,
        };

        // The deduction breakdown is copied only when the total cantonal deduction is zero or
        // negative; otherwise those three fields keep their defaults.
        if (calculationResult.TotalDeductions <= 0)
        {
            result.DeductionTotalLimited = calculationResult.DeductionTotalLimited;
            result.OrdinaryProfitBefore = calculationResult.OrdinaryProfitBefore;
            result.TotalDeductions = calculationResult.TotalDeductions;
        }
        return result;
    }

    /// <summary>
    /// Builds the fixed inputs for the approximation, runs a first pass, then repeats passes until
    /// the cantonal taxable profit settles. The returned figures are those of the last pass,
    /// whether it converged or the pass limit stopped it.
    /// </summary>
    private TaxReformOasiFinancingApproxResult Calculate(ProfitCapitalTaxReformOasiFinancing profitCapitalTaxReformOasiFinancing, TaxReformOasiFinancingCalculationResult calculationResult, decimal deductionLimitedStafCalculation, ProfitCapitalVariant profitCapitalVariant, ProfitCapitalDomicile profitCapitalDomicile, ProfitCapitalTaxPayer profitCapitalTaxPayer, ProfitCapitalTaxPayerResult profitCapitalTaxPayerResult, int period)
    {
        var capitalBeforeTax = profitCapitalDomicile.ProfitCapitalDetails.Capital;
        var lossesCarriedForwardCanton = profitCapitalDomicile.ProfitCapitalDetails.LossesCarriedForward.Sum(x => x.AnnualLossCanton);
        // Losses carried forward are summed separately per level: AnnualLossCanton reduces the
        // cantonal profit and AnnualLossFederation the federal one.
        var profitCanton = profitCapitalDomicile.ProfitCapitalDetails.ProfitCanton - lossesCarriedForwardCanton;
        var profitFederation = profitCapitalDomicile.ProfitCapitalDetails.ProfitFederation - profitCapitalDomicile.ProfitCapitalDetails.LossesCarriedForward.Sum(x => x.AnnualLossFederation);

        // Starting estimate of taxable capital, before any tax is deducted.
        var taxableCapital = capitalBeforeTax + profitCanton;
        var offsettingEntry = profitCapitalTaxReformOasiFinancing.OffsettingEntry.GetValueOrDefault();
        var releaseHiddenReserves = profitCapitalTaxReformOasiFinancing.ReleaseHiddenReserves.GetValueOrDefault();
        var deductionSelfFinancing = profitCapitalTaxReformOasiFinancing.DeductionSelfFinancing.GetValueOrDefault();
        // Upper bound for the limited deduction: relief, research deduction and self-financing
        // deduction added together; the inner Calculate never lets the limited deduction exceed
        // it.
        var deductionLimitedStaf = calculationResult.ReliefProfitPatentbox + calculationResult.ResearchDevelopmentAdditionalDeduction + deductionSelfFinancing;
        // Combined with the taxable profit in the base that the limitation rate is applied to in
        // the inner Calculate.
        var hiddenReserves = lossesCarriedForwardCanton + offsettingEntry - releaseHiddenReserves;
        var entryTaxesAndOffsetEntry = calculationResult.SpecialEntryTax + offsettingEntry;

        var param = new TaxReformOasiFinancingApproxParams
        {
            CapitalBeforeTaxes = capitalBeforeTax,
            ProfitFederal = profitFederation,
            ProfitCanton = profitCanton,
            DeductionCanton = 0,
            HiddenReserves = hiddenReserves,
            EntryTaxesAndOffsetEntry = entryTaxesAndOffsetEntry,
            LimitationDeductionRate = deductionLimitedStafCalculation,
            DeductionLimitedStaf = deductionLimitedStaf,
            CalcDeductionLimitedStaf = 0,
            TaxableProfitCanton = profitCanton,
            TaxableProfitFederal = profitFederation,
            TaxableCapital = taxableCapital
        };

        // First pass: DeductionCanton and CalcDeductionLimitedStaf are 0 and the taxable figures
        // equal the raw profits, so this pass only deducts the taxes computed on those raw
        // profits.
        var ipcantonCalculationResult = Calculate(param, profitCapitalVariant, profitCapitalDomicile, profitCapitalTaxPayer, profitCapitalTaxPayerResult, period);
        var approx = MaxIterationNumber;
        var delta = (decimal)0.01;

        // Convergence compares this pass's output profit with the profit that was fed into it. A
        // difference of 0.01 or less stops the loop.
        while (Math.Abs(ipcantonCalculationResult.TaxableProfitCanton - param.TaxableProfitCanton) > delta)
        {
            if (approx-- == 0)
                break;
            // The output of one pass becomes the input of the next. The cantonal deduction is
            // added to profit, and the limited deduction enters the limitation base on the next
            // pass.
            param.DeductionCanton = ipcantonCalculationResult.DeductionProfitCanton;

            param.TaxableProfitCanton = ipcantonCalculationResult.TaxableProfitCanton;
            param.CalcDeductionLimitedStaf = ipcantonCalculationResult.LimitedDeductionProfitCanton;
            param.TaxableProfitFederal = ipcantonCalculationResult.TaxableProfitFederal;
            param.TaxableCapital = ipcantonCalculationResult.TaxableCapital;
            ipcantonCalculationResult = Calculate(param, profitCapitalVariant, profitCapitalDomicile, profitCapitalTaxPayer, profitCapitalTaxPayerResult, period);
        }

        return new TaxReformOasiFinancingApproxResult
        {
            DeductionProfitCanton = ipcantonCalculationResult.DeductionProfitCanton,
            LimitedDeductionProfitCanton = ipcantonCalculationResult.LimitedDeductionProfitCanton,
            TaxableProfitCanton = ipcantonCalculationResult.TaxableProfitCanton,
            TaxableProfitFederal = ipcantonCalculationResult.TaxableProfitFederal,
            TaxableCapital = ipcantonCalculationResult.TaxableCapital,
            RateDefProfitFederation = ipcantonCalculationResult.RateDefProfitFederation,
            RateDefProfitCanton = ipcantonCalculationResult.RateDefProfitCanton,
            RateDefCapital = ipcantonCalculationResult.RateDefCapital,
        };
    }

    /// <summary>
    /// One approximation pass. It computes taxes on the incoming estimates, subtracts them from the
    /// raw profits, and rebuilds capital and the rate-defining values. It then derives the limited
    /// deduction and the net cantonal deduction from the new cantonal profit.
    /// </summary>
    private TaxReformOasiFinancingApproxIntermediateResult Calculate(TaxReformOasiFinancingApproxParams taxReformOasiFinancingApproxParams,
        ProfitCapitalVariant profitCapitalVariant,
        ProfitCapitalDomicile profitCapitalDomicile,
        ProfitCapitalTaxPayer profitCapitalTaxPayer,
        ProfitCapitalTaxPayerResult profitCapitalTaxPayerResult,
        int period)
    {
        var profitFederal = taxReformOasiFinancingApproxParams.ProfitFederal;
        var profitCanton = taxReformOasiFinancingApproxParams.ProfitCanton;
        var capitalBeforeTaxes = taxReformOasiFinancingApproxParams.CapitalBeforeTaxes;
        var taxableProfitFederal = taxReformOasiFinancingApproxParams.TaxableProfitFederal;
        var taxableProfitCanton = taxReformOasiFinancingApproxParams.TaxableProfitCanton;
        var taxableCapital = taxReformOasiFinancingApproxParams.TaxableCapital;

        // Day count for the domicile's own start and end dates, used as the divisor below.
        var numDaysForRateDefiningValuesv = (decimal)TaxWrapper.Instance.GetNumDaysForRateDefiningValues(profitCapitalVariant.Year, profitCapitalDomicile.DomicileData.Canton, profitCapitalDomicile.StartDate, profitCapitalDomicile.EndDate);
        // Day count for the whole year and canton, used as the numerator below.
        var numDaysForRateDefiningValues = (decimal)TaxWrapper.Instance.GetNumDaysForRateDefiningValues(profitCapitalVariant.Year, profitCapitalDomicile.DomicileData.Canton);
        decimal rate = default;
        // A zero day count for the domicile leaves rate at 0, so all rate-defining values become 0
        // instead of dividing by zero.
        if (numDaysForRateDefiningValuesv > 0)
        {
            rate = numDaysForRateDefiningValues / numDaysForRateDefiningValuesv;
        }

        // Rate-defining values scale the taxable values by the day ratio: with 360 year days over
        // 180 domicile days the rate is 2, so a taxable profit of 1000 yields 2000.
        var rateDefProfitCanton = taxableProfitCanton * rate;
        var rateDefProfitFederation = taxableProfitFederal * rate;
        var rateDefCapital = taxableCapital * rate;
        // Only TotalTaxes from the wrapper's result is used. It is computed on the incoming
        // estimates, not on the values derived below.
        decimal calculedIpci = CalculTaxes(profitCapitalVariant, profitCapitalDomicile, profitCapitalTaxPayer, profitCapitalTaxPayerResult, period, taxableProfitCanton, taxableProfitFederal, taxableCapital, rateDefProfitCanton, rateDefProfitFederation, rateDefCapital).TotalTaxes;
        // The federal profit is reduced by the taxes only; the cantonal deduction is not applied
        // at federal level.
        taxableProfitFederal = profitFederal - calculedIpci;

        taxableProfitCanton = profitCanton - calculedIpci + taxReformOasiFinancingApproxParams.DeductionCanton;
        // Capital is rebuilt from the new cantonal taxable profit.
        taxableCapital = capitalBeforeTaxes + taxableProfitCanton;
        // Rate-defining values are recomputed so that those returned match the updated taxable
        // figures.
        rateDefProfitCanton = taxableProfitCanton * rate;
        rateDefProfitFederation = taxableProfitFederal * rate;
        rateDefCapital = taxableCapital * rate;

        // The limited deduction is the smaller of the rate-limited base and the cap. With taxable
        // profit 1000, previous limited deduction 0, hidden reserves 200 and rate 0.5, the base
        // gives 600; a cap of 400 yields 400.
        decimal deductionTotalLimitedStaf = Math.Min((taxableProfitCanton + taxReformOasiFinancingApproxParams.CalcDeductionLimitedStaf + taxReformOasiFinancingApproxParams.HiddenReserves) * taxReformOasiFinancingApproxParams.LimitationDeductionRate, taxReformOasiFinancingApproxParams.DeductionLimitedStaf);
        // The sign is flipped so the limited deduction reduces profit when this value is added on
        // the next pass. Continuing the example with entry taxes and offset 50, the result is -400
        // + 50 = -350.
        decimal deductionProfitCanton = -deductionTotalLimitedStaf + taxReformOasiFinancingApproxParams.EntryTaxesAndOffsetEntry;

        return new TaxReformOasiFinancingApproxIntermediateResult
        {
            TaxableCapital = taxableCapital,
            LimitedDeductionProfitCanton = deductionTotalLimitedStaf,
            DeductionProfitCanton = deductionProfitCanton,
            TaxableProfitCanton = taxableProfitCanton,
            TaxableProfitFederal = taxableProfitFederal,
            RateDefProfitCanton = rateDefProfitCanton,
            RateDefProfitFederation = rateDefProfitFederation,
            RateDefCapital = rateDefCapital
        };
    }

    /// <summary>
    /// Asks TaxWrapper for legal-entity taxes using the current estimates and the domicile's
    /// taxable values. Null participation rates, dividend and special-rate cantonal profit are
    /// passed as 0.
    /// </summary>
    private ProfitCapitalTaxesResult CalculTaxes(ProfitCapitalVariant profitCapitalVariant, ProfitCapitalDomicile profitCapitalDomicile, ProfitCapitalTaxPayer profitCapitalTaxPayer, ProfitCapitalTaxPayerResult profitCapitalTaxPayerResult, int period, decimal taxableProfitCanton, decimal taxableProfitFederal, decimal taxableCapital, decimal rateDefProfitCanton, decimal rateDefProfitFederation, decimal rateDefCapital)
    {
        return TaxWrapper.Instance.GetTaxesLegalBodiesAfterTaxes(profitCapitalVariant.Year,
            profitCapitalDomicile.DomicileData.Canton,
            profitCapitalDomicile.DomicileData.Municipality,
            profitCapitalTaxPayerResult.LegalFormType,
            taxableProfitFederal,
            taxableProfitCanton,
            decimal.Zero,
            taxableCapital,
            profitCapitalDomicile.ProfitCapitalTaxableValues.ParticipationRateFederation.GetValueOrDefault(),
            profitCapitalDomicile.ProfitCapitalTaxableValues.ParticipationRateCanton.GetValueOrDefault(),
            profitCapitalDomicile.ProfitCapitalTaxableValues.ParticipationRateCapital.GetValueOrDefault(),
            profitCapitalDomicile.ProfitCapitalTaxableValues.ProportionalCapital,
            profitCapitalDomicile.ProfitCapitalTaxableValues.DividendNextYear.GetValueOrDefault(),
            decimal.Zero,
            true,
            rateDefProfitFederation,
            rateDefProfitCanton,
            decimal.Zero,
            rateDefCapital,
            period,
            profitCapitalDomicile.ProfitCapitalTaxableValues.RealEstatesValue,
            decimal.Zero,
            decimal.Zero,
            decimal.Zero,
            profitCapitalDomicile.ProfitCapitalDetails.CapitalPaidIn,
            profitCapitalDomicile.ProfitCapitalTaxableValues.TaxableProfitSpecialRateCanton.GetValueOrDefault(),
            profitCapitalTaxPayer.IsIdealPurpose);
    }
}
