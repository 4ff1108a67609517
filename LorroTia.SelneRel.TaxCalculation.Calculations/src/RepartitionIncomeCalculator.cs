/*
 * Splits a taxpayer's income, yields, additional income and deductions across the taxpayer's
 * domiciles. It builds cantonal totals by summing over domiciles and federal totals from
 * taxpayer-level figures. CalculateDomicileRepartitionIncome pairs each domicile with its result
 * and then runs the whole chain of helper calls twice: a first pass, and a pass for income in
 * pension. The two passes differ in which domiciles are flagged for recovered losses. Each pass
 * starts by replacing the taxpayer-level and per-domicile RepartitionIncome objects, and the sums
 * after each helper read fields from those fresh objects. The returned dictionary holds the first
 * pass's per-domicile results, while incomeResult is left holding the second pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

internal partial class RepartitionIncomeCalculator
{
    /// <summary>
    /// Throws InvalidRepartitionDataException when the taxpayer's repartition data or any
    /// domicile's income details are missing, and lets Single throw when a domicile has no result
    /// or more than one.
    /// </summary>
    public Dictionary<int, IncomeDomicileRepartitionIncomeResult> CalculateDomicileRepartitionIncome(
        int taxYear,
        IncomeTaxPayer incomeTaxPayer,
        IncomeTaxPayerResult incomeResult,
        Family family,
        PartnershipType partnershipType)
    {
        // The federal totals further down read taxpayer-level manual allocations from this object,
        // so it is checked before any work starts.
        if (incomeTaxPayer.IncomeTaxPayerRepartitionIncome is null)
        {
            Log.Error("Income repartition data has not been set in taxpayer");
            throw new InvalidRepartitionDataException("Income repartition data has not been set in taxpayer");
        }

        // Single throws unless exactly one domicile is the main tax domicile.
        IncomeDomicile incomeTaxPayerPrimaryDomicile = incomeTaxPayer.Domiciles.Single(x => x.IsMainTaxDomicile);

         // Single throws if no result, or more than one result, carries the primary domicile's Id.
         IncomeDomicileResult incomeTaxPayerPrimaryIncomeDomicileResult = 
            incomeResult.DomicileResults.Single(x => x.DomicileId == incomeTaxPayerPrimaryDomicile.Id);

        // The pairs keep the order of incomeTaxPayer.Domiciles, and every later per-domicile step
        // and sum runs over this list.
        List<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> incomeDomicileAndResults = new List<KeyValuePair<IncomeDomicile, IncomeDomicileResult>>();
        foreach (IncomeDomicile incomeDomicile in incomeTaxPayer.Domiciles)
        {
            // Checked up front so that neither pass starts with a domicile whose IncomeDetails the
            // manual-allocation sums below would dereference.
            if (incomeDomicile.IncomeDetails is null)
            {
                Log.Error("Cannot calculate repartition, income details for a domicile are missing");
                throw new InvalidRepartitionDataException("Repartition: Not all domiciles have details");
            }

            IncomeDomicileResult incomeDomicileResult = 
                incomeResult.DomicileResults.Single(x => x.DomicileId == incomeDomicile.Id);

            incomeDomicileAndResults.Add(new KeyValuePair<IncomeDomicile, IncomeDomicileResult>(incomeDomicile, incomeDomicileResult));
        }

        // Stays empty during the first pass and is filled at the start of the second.
        Dictionary<int, IncomeDomicileRepartitionIncomeResult> detailResults = new Dictionary<int, IncomeDomicileRepartitionIncomeResult>();
        // Pass 0 is the ordinary calculation and pass 1 is the calculation for income in pension;
        // both run the same steps on freshly reset result objects.
        for (int i = 0; i < 2; i++)
        {
            bool calculateForIncomeInPension = (i == 1);
            // A domicile without a country is flagged true in both passes, while a domicile with a
            // country is flagged true in exactly one pass, chosen by
            // AreRecoveryLossesIncurredAbroad. For example, with the flag true it gives false in
            // pass 0 and true in pass 1, and with the flag false it gives true in pass 0 and false
            // in pass 1. ToDictionary throws if two domiciles share an Id.
            Dictionary<int, bool> hasDomicilePositiveRecoveredLosses = incomeDomicileAndResults.ToDictionary(x => x.Key.Id,
                                                                                                         x => (x.Key.DomicileData.Country is null) ||
                                                                                                         (incomeResult.RepartitionAssets.AreRecoveryLossesIncurredAbroad && calculateForIncomeInPension) ||
                                                                                                         (!incomeResult.RepartitionAssets.AreRecoveryLossesIncurredAbroad && !calculateForIncomeInPension));
            if (calculateForIncomeInPension)
            {
                // These references are captured before the reset below assigns new objects, so
                // they keep the first pass's per-domicile figures while the second pass writes
                // into other objects.
                detailResults = incomeDomicileAndResults.ToDictionary(x => x.Key.Id, x => x.Value.DetailResult.RepartitionIncome);
            }

            // Resetting here discards the first pass's taxpayer-level totals, so after the loop
            // incomeResult holds the pension pass.
            incomeResult.RepartitionIncome = new IncomeTaxPayerRepartitionIncomeResult();
            foreach (KeyValuePair<IncomeDomicile, IncomeDomicileResult> incomeDomicilePositiveResult in incomeDomicileAndResults)
            {
                incomeDomicilePositiveResult.Value.DetailResult.RepartitionIncome = new IncomeDomicileRepartitionIncomeResult();
            }

            // The net yield sums after these calls read RealEstateIncomeNet and
            // NetYieldMovableAssets from the fresh objects, and any such field not written during
            // this pass keeps the new object's default.
            AddRealEstateIncome(incomeResult, incomeDomicileAndResults);

            DistributeIncome(taxYear, incomeResult, incomeTaxPayerPrimaryIncomeDomicileResult, incomeDomicileAndResults);

            DistributeAssetIncome(taxYear, incomeTaxPayer, incomeResult, incomeTaxPayerPrimaryDomicile, incomeTaxPayerPrimaryIncomeDomicileResult,
                                  incomeDomicileAndResults);

            // Debt interests are shared out by the domiciles' quota of the assets (from the asset
            // repartition, which IACalculator runs before this).
            incomeDomicileAndResults.ForEach(x => x.Value.DetailResult.RepartitionIncome.FirstRepartitionInterestsOnDebtQuota = x.Value.DetailResult.RepartitionAssets.AssetsQuotaInterCantonal);

            // For example, a real estate net of 10,000 plus movable assets of 2,500 gives 12,500.
            incomeResult.RepartitionIncome.NetYieldAssetsOneCantonal = 
                incomeResult.RepartitionIncome.RealEstateIncomeNetCantonal + incomeResult.RepartitionIncome.NetYieldMovableAssetsCantonal;

            incomeResult.RepartitionIncome.NetYieldAssetsOneFederal = 
                incomeResult.RepartitionIncome.RealEstateIncomeNetFederal + incomeResult.RepartitionIncome.NetYieldMovableAssetsFederal;

            // Prorated cantonal income is computed after the federal and cantonal net yield totals
            // have been set.
            // Per domicile likewise; a negative net yield (production costs above the yield) is
            // eliminated there and offset later.
            incomeDomicileAndResults.ForEach(x => x.Value.DetailResult.RepartitionIncome.NetYieldAssetsOne = x.Value.DetailResult.RepartitionIncome.RealEstateIncomeNet + x.Value.DetailResult.RepartitionIncome.NetYieldMovableAssets);
            // A NetYieldAssetsOne of -1,200 gives an elimination of 1,200, and one of 800 gives 0.
            incomeDomicileAndResults.ForEach(x => x.Value.DetailResult.RepartitionIncome.EliminationOfProductionsCostsSurplus = Math.Max(decimal.Zero, -x.Value.DetailResult.RepartitionIncome.NetYieldAssetsOne));

            incomeResult.RepartitionIncome.EliminationOfProductionsCostsSurplusCantonal = incomeDomicileAndResults.Sum(x => x.Value.DetailResult.RepartitionIncome.EliminationOfProductionsCostsSurplus);
            incomeResult.RepartitionIncome.ManualAllocationNetYieldAssetsOneCantonal = incomeDomicileAndResults.Sum(x => x.Key.IncomeDetails.RepartitionIncome.ManualAllocationNetYieldAssetsOne);
            
            // Adding the elimination back floors the yield at zero before the manual allocation is
            // added: -1,200 + 1,200 + 300 = 300, while 800 + 0 + 300 = 1,100.
            incomeDomicileAndResults.ForEach(x => x.Value.DetailResult.RepartitionIncome.YieldAssetsTotal = x.Value.DetailResult.RepartitionIncome.NetYieldAssetsOne + x.Value.DetailResult.RepartitionIncome.EliminationOfProductionsCostsSurplus + x.Key.IncomeDetails.RepartitionIncome.ManualAllocationNetYieldAssetsOne);
            
            incomeResult.RepartitionIncome.YieldAssetsTotalCantonal = incomeDomicileAndResults.Sum(x => x.Value.DetailResult.RepartitionIncome.YieldAssetsTotal);
            // The federal total adds the taxpayer-level manual allocation to the federal net yield
            // with no elimination step, so it can stay negative.
            incomeResult.RepartitionIncome.YieldAssetsTotalFederal = incomeResult.RepartitionIncome.NetYieldAssetsOneFederal +
                                                                     incomeTaxPayer.IncomeTaxPayerRepartitionIncome.ManualAllocationNetYieldAssetsOne;

            // This pass's recovered-loss flags reach the calculation here and again in
            // AllocateLossAdjustments.
            ApplyRepartition(incomeResult, incomeDomicileAndResults, incomeTaxPayerPrimaryDomicile, taxYear, hasDomicilePositiveRecoveredLosses);

            // Pensions, alimony and other income may be null, and GetValueOrDefault counts a
            // missing value as zero.
            incomeDomicileAndResults.ForEach(x => x.Value.DetailResult.RepartitionIncome.AdditionalIncome = x.Value.DetailResult.RepartitionIncome.PensionsTotal.GetValueOrDefault() + x.Value.DetailResult.RepartitionIncome.Alimony.GetValueOrDefault() + x.Value.DetailResult.RepartitionIncome.OtherIncome.GetValueOrDefault() +
                                                  x.Value.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedWithParticipations + x.Value.DetailResult.RepartitionIncome.PropertyValueGainIncrease +
                                                  x.Value.DetailResult.RepartitionIncome.DividendsOnBusinessAssetPriviledged + x.Value.DetailResult.RepartitionIncome.DividendsOnBusinessAssetNonPriviledged +
                                                  x.Value.DetailResult.RepartitionIncome.SecondPillarBuyIn + x.Value.DetailResult.RepartitionIncome.ThirdPillarContribution);

            // The cantonal figure sums the domiciles, whereas the federal figure below is built
            // from taxpayer-level federal fields.
            incomeResult.RepartitionIncome.AdditionalIncomeCantonal = incomeDomicileAndResults.Sum(x => x.Value.DetailResult.RepartitionIncome.AdditionalIncome);
            IncomeTaxPayerRepartitionIncomeResult totals = incomeResult.RepartitionIncome;
            totals.AdditionalIncomeFederal = totals.PensionsTotalFederal + totals.AlimonyFederal + totals.OtherIncomeFederal + totals.ProfitBusinessDebtInterestsExcludedWithParticipationsFederal +
                                             totals.DividendsOnBusinessAssetPriviledgedFederal + totals.DividendsOnBusinessAssetNonPriviledgedFederal + totals.SecondPillarBuyInFederal + totals.ThirdPillarContributionFederal;
            
            incomeResult.RepartitionIncome.ManualAllocationEarnedIncomeCantonal = 
                incomeDomicileAndResults.Sum(x => x.Key.IncomeDetails.RepartitionIncome.ManualAllocationEarnedIncome);
            
            // As the federal figure below, per domicile.
            incomeDomicileAndResults.ForEach(x => x.Value.DetailResult.RepartitionIncome.PureIncome = x.Value.DetailResult.RepartitionIncome.YieldAssetsAfterRepartition + x.Value.DetailResult.RepartitionIncome.EarnedIncomeTotal + x.Value.DetailResult.RepartitionIncome.AdditionalIncome +
                                                  x.Key.IncomeDetails.RepartitionIncome.ManualAllocationEarnedIncome);
            
            // The cantonal total is the sum of per-domicile pure income, whereas the federal total
            // is built from the federal subtotals plus the taxpayer-level manual earned income.
            incomeResult.RepartitionIncome.PureIncomeCantonal = incomeDomicileAndResults.Sum(x => x.Value.DetailResult.RepartitionIncome.PureIncome);
            incomeResult.RepartitionIncome.PureIncomeFederal = incomeResult.RepartitionIncome.YieldAssetsAfterRepartitionFederal +
                                                               incomeResult.RepartitionIncome.EarnedIncomeTotalFederal +
                                                               incomeResult.RepartitionIncome.AdditionalIncomeFederal +
                                                               incomeTaxPayer.IncomeTaxPayerRepartitionIncome.ManualAllocationEarnedIncome;

            // Loss adjustments, foreign-country corrections and deductions run only after pure
            // income has been set for every domicile and in total.
            AllocateLossAdjustments(incomeResult, incomeDomicileAndResults, incomeTaxPayerPrimaryDomicile, incomeTaxPayerPrimaryIncomeDomicileResult,
                                    hasDomicilePositiveRecoveredLosses);

            ApplyForeignCountryCorrections(incomeDomicileAndResults, incomeResult);

            DistributeDeductions(incomeTaxPayer, incomeResult, incomeDomicileAndResults, incomeTaxPayerPrimaryDomicile,
                                 incomeTaxPayerPrimaryIncomeDomicileResult, taxYear);

            // family and partnershipType are used only by this call.
            ApplyDeductions(incomeTaxPayer, incomeResult, incomeDomicileAndResults, taxYear, family, partnershipType);

            // The += keeps whatever the calls above put into this total during this pass and adds
            // the domiciles' manual social deduction allocations. Because the object was replaced
            // at the start of the pass, nothing carries over from pass 0.
            incomeResult.RepartitionIncome.ManualAllocationSocialDeductionsCantonal += 
                incomeDomicileAndResults.Sum(x => x.Key.IncomeDetails.RepartitionIncome.ManualAllocationSocialDeductions);

            // This is the last step of each pass; any change it makes to per-domicile results
            // during the first pass ends up in the returned dictionary.
            ApplyPrivilegedDividendReductions(taxYear, incomeTaxPayer, incomeResult, incomeDomicileAndResults);
        }

        // Returns the first pass's per-domicile results keyed by domicile Id, while the
        // pension-pass results stay on each domicile's DetailResult.
        return detailResults;
    }
}
