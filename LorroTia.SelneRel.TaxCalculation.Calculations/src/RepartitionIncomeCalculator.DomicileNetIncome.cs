/*
 * Splits a taxpayer's income across domiciles. Foreign domiciles get a negative correction that
 * offsets their own income, and these corrections are summed into a federal correction. Each
 * domicile's share of the positive pure income becomes its quota for social deductions. Privileged
 * dividend reductions are then applied, and per-domicile and federal taxable income are floored at
 * zero. Federal taxable income reads CorrectionForeignCountryFederal, which
 * ApplyForeignCountryCorrections accumulates, so that step should run before
 * ApplyPrivilegedDividendReductions. AssignDomicileNetIncome separately gives every domestic
 * domicile one shared cantonal net income.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using CountryType = LorroTia.SelneRel.BusinessObjects.CountryType;

internal partial class RepartitionIncomeCalculator
{
    /// <summary>
    /// Writes a foreign-country correction on each foreign domicile and quotas on every domicile,
    /// and adds to the taxpayer-level federal correction and quota fields.
    /// </summary>
    private void ApplyForeignCountryCorrections(
        List<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> informationResultsPerDomicile,
        IncomeTaxPayerResult tmpIncomeTaxPayerResult)
    {
        // calc equalizationForeignCountryReductionsOnDeductions

        // only foreign domiciles get a correction
        foreach (var kvp in informationResultsPerDomicile.Where(n => n.Key.DomicileData.Country != null))
        {
            IncomeDomicileResult informationIncomeDomicileResultPerDomicile = kvp.Value;
            IncomeDomicileRepartitionIncomeResult informationRepartitionIncome = informationIncomeDomicileResultPerDomicile.DetailResult.RepartitionIncome;
            decimal foreignCountry = (informationIncomeDomicileResultPerDomicile.DetailResult.RepartitionIncome.RealEstateIncomeNet + informationIncomeDomicileResultPerDomicile.DetailResult.RepartitionIncome.EarnedIncomeTotal);
            // Example: real estate 10000, earned 40000 and canton corrections summing to -5000
            // give a correction of -45000.
            informationRepartitionIncome.CorrectionForeignCountry = -(foreignCountry + informationIncomeDomicileResultPerDomicile.DetailResult.CorrectionResults.Sum(n => n.IncomeCanton));
        }
        // Sums over all domiciles, so domestic ones add their current value too; the += means a
        // second call would count the corrections twice.
        tmpIncomeTaxPayerResult.RepartitionIncome.CorrectionForeignCountryFederal += informationResultsPerDomicile.Sum(n => n.Value.DetailResult.RepartitionIncome.CorrectionForeignCountry);


        // if there is any positive income we calc QuotaForSocialDeductions
        decimal TotalRepartitionBase = informationResultsPerDomicile.Sum(n => Math.Max(decimal.Zero, n.Value.DetailResult.RepartitionIncome.PureIncomeAfterEqualization));
        // With no positive income, quotas are left untouched, which also avoids dividing by zero.
        if (TotalRepartitionBase > decimal.Zero)
        {
            // Example: pure incomes 60000, 40000 and -10000 give quotas 0.6, 0.4 and 0.
            informationResultsPerDomicile.ForEach(n => n.Value.DetailResult.RepartitionIncome.QuotaForSocialDeductions = Math.Max(decimal.Zero, n.Value.DetailResult.RepartitionIncome.PureIncomeAfterEqualization) / TotalRepartitionBase);
        }

        // calc QuotaForSocialDeductionsCantonal / QuotaForSocialDeductionsFederal
        tmpIncomeTaxPayerResult.RepartitionIncome.QuotaForSocialDeductionsCantonal = Math.Min(decimal.One, informationResultsPerDomicile.Sum(n => n.Value.DetailResult.RepartitionIncome.QuotaForSocialDeductions));
        if (tmpIncomeTaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationFederal > decimal.Zero)
        {
            // Example: federal pure income 100000 with correction -45000 gives 0.55; a positive
            // correction is capped at 1, and a non-positive base leaves the quota unchanged.
            tmpIncomeTaxPayerResult.RepartitionIncome.QuotaForSocialDeductionsFederal = Math.Min(decimal.One, (tmpIncomeTaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationFederal + tmpIncomeTaxPayerResult.RepartitionIncome.CorrectionForeignCountryFederal) / tmpIncomeTaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationFederal);
        }
    }

    /// <summary>
    /// Single throws unless exactly one domicile is marked as main.
    /// </summary>
    public void AssignDomicileNetIncome(IncomeTaxPayer incomeTaxPayer, IncomeTaxPayerResult tmpIncomeTaxPayerResult, int informationIdTaxYear)
    {
        IncomeDomicile mainDomicile = incomeTaxPayer.Domiciles.Single(n => n.IsMainTaxDomicile);
        decimal DeductionInsurancePrimesCanton = tmpIncomeTaxPayerResult.DomicileResults.Single(n => n.DomicileId == mainDomicile.Id).DetailResult.DeductionInsurancePrimesCanton;
        // Cantonal taxable income is built from taxpayer-level cantonal totals plus the main
        // domicile's insurance premium deduction.
        decimal TaxableIncomeCanton = tmpIncomeTaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationCantonal + tmpIncomeTaxPayerResult.RepartitionIncome.OtherDeductionsTotalCantonal + DeductionInsurancePrimesCanton;
        foreach (var cur in tmpIncomeTaxPayerResult.DomicileResults)
        {
            // Throws if a result's DomicileId matches no domicile, or more than one.
            IncomeDomicile informationDomicileCheckNull = incomeTaxPayer.Domiciles.Single(n => n.Id == cur.DomicileId);
            if (!informationDomicileCheckNull.DomicileData.Country.HasValue)
            {
                // Foreign domiciles are skipped; each domestic one passes its stored NetIncome and
                // the shared cantonal figure to the helper that chooses between them.
                cur.TaxableValueResult.NetIncome = Utilities.GetValueFromOverriddenOrDefaultValue<decimal>(informationDomicileCheckNull.TaxableValues.NetIncome, TaxableIncomeCanton);
            }
        }
    }

    /// <summary>
    /// Computes privileged dividend reductions and taxable income per domicile and for the federal
    /// level.
    /// </summary>
    private void ApplyPrivilegedDividendReductions(int idTaxYear, IncomeTaxPayer incomeTaxPayer, IncomeTaxPayerResult incomeTaxPayerResult, List<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> tmpResultsPerDomicile)
    {
        // Gates the cantonal reduction for the year and the canton taken as perspective.
        bool factorPrivilegedDividends = TaxWrapper.Instance.QualParticipationReductionIncome(idTaxYear, incomeTaxPayer.IncomeTaxPayerRepartitionAssets.PerspectiveOfCanton);
        // The cantonal quotes use the perspective canton and the federal quotes pass null; the
        // last argument is false for ordinary dividends and true for business-asset dividends.
        decimal quoteParticipationTaxPartCantonal = TaxWrapper.Instance.GetQualParticipationTaxPart(idTaxYear, incomeTaxPayer.IncomeTaxPayerRepartitionAssets.PerspectiveOfCanton, false, 1, decimal.Zero, false);
        decimal quoteParticipationTaxPartDividedCantonal = TaxWrapper.Instance.GetQualParticipationTaxPart(idTaxYear, incomeTaxPayer.IncomeTaxPayerRepartitionAssets.PerspectiveOfCanton, false, 1, decimal.Zero, true);
        decimal quoteParticipationTaxPartFederal = TaxWrapper.Instance.GetQualParticipationTaxPart(idTaxYear, null, false, 1, decimal.Zero, false);
        decimal quoteParticipationTaxPartDividedfederal = TaxWrapper.Instance.GetQualParticipationTaxPart(idTaxYear, null, false, 1, decimal.Zero, true);
        foreach (var cur in tmpResultsPerDomicile)
        {
            CountryType? currentCountry = cur.Key.DomicileData.Country;

            /// calc of <see cref="IncomeDomicileRepartitionIncomeResult.ReductionPrivilegedTaxation"/>
            if (factorPrivilegedDividends && currentCountry == null)
            {
                // Stays zero when PriviledgedDividends is null.
                decimal reductionPrivilegedDividendsCanton = default(decimal);
                if (cur.Value.DetailResult.RepartitionIncome.PriviledgedDividends != null)
                {
                    decimal privilegDividends = (decimal)cur.Value.DetailResult.RepartitionIncome.PriviledgedDividends;
                    // Example: dividends 10000 at quote 0.7 give a reduction of 3000.
                    reductionPrivilegedDividendsCanton = privilegDividends - privilegDividends * quoteParticipationTaxPartCantonal;
                }
                decimal reductionChampionBusinessAssetDividendsCanton = cur.Value.DetailResult.RepartitionIncome.DividendsOnBusinessAssetPriviledged - cur.Value.DetailResult.RepartitionIncome.DividendsOnBusinessAssetPriviledged * quoteParticipationTaxPartDividedCantonal;
                // Stored as a negative amount so that it lowers taxable income when added below.
                cur.Value.DetailResult.RepartitionIncome.ReductionPrivilegedTaxation = -(reductionPrivilegedDividendsCanton + reductionChampionBusinessAssetDividendsCanton);
                incomeTaxPayerResult.RepartitionIncome.ReductionPrivilegedTaxationCantonal += cur.Value.DetailResult.RepartitionIncome.ReductionPrivilegedTaxation;
            }

            // Unlike the cantonal part, the federal reduction is computed for every domicile,
            // foreign ones included.
            decimal reductionPrivilegedDividendsFederal = default(decimal);
            if (cur.Value.DetailResult.RepartitionIncome.PriviledgedDividends != null)
            {
                decimal privilegDividends = (decimal)cur.Value.DetailResult.RepartitionIncome.PriviledgedDividends;
                reductionPrivilegedDividendsFederal = privilegDividends - privilegDividends * quoteParticipationTaxPartFederal;
            }
            decimal reductionChampionBusinessAssetDividendsFederal = cur.Value.DetailResult.RepartitionIncome.DividendsOnBusinessAssetPriviledged - cur.Value.DetailResult.RepartitionIncome.DividendsOnBusinessAssetPriviledged * quoteParticipationTaxPartDividedfederal;
            // Subtracting makes the federal total more negative with each domicile.
            incomeTaxPayerResult.RepartitionIncome.ReductionPrivilegedTaxationFederal -= (reductionPrivilegedDividendsFederal + reductionChampionBusinessAssetDividendsFederal);

            // When the cantonal branch was skipped, this adds whatever ReductionPrivilegedTaxation
            // already holds.
            decimal TaxableIncome = cur.Value.DetailResult.RepartitionIncome.PureIncomeAfterEqualization + cur.Value.DetailResult.RepartitionIncome.DeductionsAccordingToQuotaTotal + cur.Value.DetailResult.RepartitionIncome.ReductionPrivilegedTaxation + cur.Key.IncomeDetails.RepartitionIncome.ManualAllocationSocialDeductions;
            cur.Value.DetailResult.RepartitionIncome.TaxableIncome = Math.Max(decimal.Zero, TaxableIncome);
        }

        // The federal figure also includes the foreign-country correction and the taxpayer-level
        // manual allocation, neither of which enters the per-domicile sum.
        decimal TaxableIncomeGroup = incomeTaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationFederal + incomeTaxPayerResult.RepartitionIncome.DeductionsAccordingToQuotaTotalFederal + incomeTaxPayerResult.RepartitionIncome.CorrectionForeignCountryFederal + incomeTaxPayerResult.RepartitionIncome.ReductionPrivilegedTaxationFederal + incomeTaxPayer.IncomeTaxPayerRepartitionIncome.ManualAllocationSocialDeductions;
        incomeTaxPayerResult.RepartitionIncome.TaxableIncomeFederal = Math.Max(decimal.Zero, TaxableIncomeGroup);
    }
}
