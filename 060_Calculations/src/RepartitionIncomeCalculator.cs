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
    /// Runs the whole repartition twice over the same domiciles and returns the per-domicile
    /// results captured before the second pass starts. Taxpayer-level totals on incomeResult and
    /// each domicile's DetailResult keep the values of the second pass.
    /// </summary>
    public Dictionary<int, IncomeDomicileRepartitionIncomeResult> CalculateDomicileRepartitionIncome(
        int taxYear,
        IncomeTaxPayer incomeTaxPayer,
        IncomeTaxPayerResult incomeResult,
        Family family,
        PartnershipType partnershipType)
    {
        if (incomeTaxPayer.IncomeTaxPayerRepartitionIncome is null)
        {
            Log.Error("Income repartition data has not been set in taxpayer");
            throw new InvalidRepartitionDataException("Income repartition data has not been set in taxpayer");
        }

        // Single throws unless exactly one domicile qualifies. The First call also throws for any
        // domicile whose type does not match and that has no PersonalData address asset.
        IncomeDomicile incomeTaxPayerPrimaryDomicile = incomeTaxPayer.Domiciles.Single(x => x.Type == DomicileType.PrimaryDomicileAndFiscalDomicileInAnotherCanton ||
                                                                                        x.AddressAssets.OfType<PersonalData>().First().IsFiscalDomicile);

         // The primary domicile must have exactly one matching result, or Single throws.
         IncomeDomicileResult incomeTaxPayerPrimaryIncomeDomicileResult = 
            incomeResult.DomicileResults.Single(x => x.IdIncomeDomicile == incomeTaxPayerPrimaryDomicile.Id);

        List<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> incomeDomicileAndResults = new List<KeyValuePair<IncomeDomicile, IncomeDomicileResult>>();
        foreach (IncomeDomicile incomeDomicile in incomeTaxPayer.Domiciles)
        {
            // Every domicile needs income details. One missing entry stops the whole repartition
            // before any result is reset.
            if (incomeDomicile.IncomeDetails is null)
            {
                Log.Error("Cannot calculate repartition, income details for a domicile are missing");
                throw new InvalidRepartitionDataException("Repartition: Not all domiciles have details");
            }

            IncomeDomicileResult incomeDomicileResult = 
                incomeResult.DomicileResults.Single(x => x.IdIncomeDomicile == incomeDomicile.Id);

            incomeDomicileAndResults.Add(new KeyValuePair<IncomeDomicile, IncomeDomicileResult>(incomeDomicile, incomeDomicileResult));
        }

        Dictionary<int, IncomeDomicileRepartitionIncomeResult> detailResults = new Dictionary<int, IncomeDomicileRepartitionIncomeResult>();
        for (int i = 0; i < 2; i++)
        {
            bool calculateForIncomeInPension = (i == 1);
            // Rebuilt on every pass, because the flag depends on which pass is running. A domicile
            // with no country is always true; otherwise it is true on the pension pass only when
            // recovery losses were incurred abroad, and on the first pass only when they were not.
            Dictionary<int, bool> hasDomicilePositiveRecoveredLosses = incomeDomicileAndResults.ToDictionary(x => x.Key.Id,
                                                                                                         x => (x.Key.DomicileData.Country is null) ||
                                                                                                         (incomeResult.RepartitionAssets.AreRecoveryLossesIncurredAbroad && calculateForIncomeInPension) ||
                                                                                                         (!incomeResult.RepartitionAssets.AreRecoveryLossesIncurredAbroad && !calculateForIncomeInPension));
            if (calculateForIncomeInPension)
            {
                // This snapshot must be taken before the reset below, because the reset replaces
                // each domicile's RepartitionIncome with a new object; the first pass's objects
                // survive only through this dictionary.
                detailResults = incomeDomicileAndResults.ToDictionary(x => x.Key.Id, x => x.Value.DetailResult.RepartitionIncome);
            }

            // Both the taxpayer totals and each domicile's repartition are started from empty on
            // every pass, so the pension pass does not add onto the sums from the first pass.
            incomeResult.RepartitionIncome = new IncomeTaxPayerRepartitionIncomeResult();
            foreach (KeyValuePair<IncomeDomicile, IncomeDomicileResult> incomeDomicilePositiveResult in incomeDomicileAndResults)
            {
                incomeDomicilePositiveResult.Value.DetailResult.RepartitionIncome = new IncomeDomicileRepartitionIncomeResult();
            }

            AddRealEstateIncome(incomeResult, incomeDomicileAndResults);

            DistributeIncome(taxYear, incomeResult, incomeTaxPayerPrimaryIncomeDomicileResult, incomeDomicileAndResults);

            DistributeAssetIncome(taxYear, incomeTaxPayer, incomeResult, incomeTaxPayerPrimaryDomicile, incomeTaxPayerPrimaryIncomeDomicileResult,
                                  incomeDomicileAndResults);

            // The per-domicile asset repartition reads the real estate, income and asset yield
            // values distributed above, so it has to come after those three steps.
            incomeDomicileAndResults.ForEach(x => x.Value.CalculateRepartitionForAssets());

            incomeResult.RepartitionIncome.NetYieldAssetsOneCantonal = 
                incomeResult.RepartitionIncome.RealEstateIncomeNetCantonal + incomeResult.RepartitionIncome.NetYieldMovableAssetsCantonal;

            incomeResult.RepartitionIncome.NetYieldAssetsOneFederal = 
                incomeResult.RepartitionIncome.RealEstateIncomeNetFederal + incomeResult.RepartitionIncome.NetYieldMovableAssetsFederal;

            // Prorated cantonal income is computed after the federal and cantonal net yield totals
            // have been set.
            incomeDomicileAndResults.ForEach(x => x.Value.CalculateIncomeProratedCantonal());

            incomeResult.RepartitionIncome.EliminationOfProductionsCostsSurplusCantonal = incomeDomicileAndResults.Sum(x => x.Value.EliminationOfProductionsCostsSurplusCantonal);
            incomeResult.RepartitionIncome.ManualAllocationNetYieldAssetsOneCantonal = incomeDomicileAndResults.Sum(x => x.Value.ManualAllocationNetYieldAssetsOneCantonal);
            
            // The cantonal asset prorata runs after the elimination and manual allocation totals
            // are summed, and the cantonal yield total is then summed from its per-domicile
            // results.
            incomeDomicileAndResults.ForEach(x => x.Value.CalculateProrataAssetsCantonal());
            
            incomeResult.RepartitionIncome.YieldAssetsTotalCantonal = incomeDomicileAndResults.Sum(x => x.Value.YieldAssetsTotalCantonal);
            // Federal figures are not summed per domicile. They are built from taxpayer totals
            // plus the taxpayer's manual allocation.
            incomeResult.RepartitionIncome.YieldAssetsTotalFederal = incomeResult.RepartitionIncome.NetYieldAssetsOneFederal +
                                                                     incomeTaxPayer.IncomeTaxPayerRepartitionIncome.ManualAllocationNetYieldAssetsOne;

            ApplyRepartition(incomeResult, incomeDomicileAndResults, incomeTaxPayerPrimaryDomicile, taxYear, hasDomicilePositiveRecoveredLosses);

            incomeDomicileAndResults.ForEach(x => x.Value.CalculateRepartitionOfAdditionalIncome());

            incomeResult.RepartitionIncome.AdditionalIncomeCantonal = incomeDomicileAndResults.Sum(x => x.Value.AdditionalIncomeCantonal);
            incomeResult.RepartitionIncome.AdditionalIncomeFederal = incomeDomicileAndResults.Sum(x => x.Value.AdditionalIncomeFederal);
            
            incomeResult.RepartitionIncome.ManualAllocationEarnedIncomeCantonal = 
                incomeDomicileAndResults.Sum(x => x.Value.ManualAllocationEarnedIncomeCantonal);
            
            incomeDomicileAndResults.ForEach(x => x.Value.CalculatePureIncomeCantonal());
            
            incomeResult.RepartitionIncome.PureIncomeCantonal = incomeDomicileAndResults.Sum(x => x.Value.PureIncomeCantonal);
            incomeResult.RepartitionIncome.PureIncomeFederal = incomeResult.RepartitionIncome.YieldAssetsAfterRepartitionFederal +
                                                               incomeResult.RepartitionIncome.EarnedIncomeTotalFederal +
                                                               incomeResult.RepartitionIncome.AdditionalIncomeFederal +
                                                               incomeTaxPayer.IncomeTaxPayerRepartitionIncome.ManualAllocationEarnedIncome;

            // Loss allocation reads the pure income totals computed just above, and it uses the
            // same per-pass recovered-loss flags as ApplyRepartition.
            AllocateLossAdjustments(incomeResult, incomeDomicileAndResults, incomeTaxPayerPrimaryDomicile, incomeTaxPayerPrimaryIncomeDomicileResult,
                                    hasDomicilePositiveRecoveredLosses);

            ApplyForeignCountryCorrections(incomeDomicileAndResults, incomeResult);

            DistributeDeductions(incomeTaxPayer, incomeResult, incomeDomicileAndResults, incomeTaxPayerPrimaryDomicile,
                                 incomeTaxPayerPrimaryIncomeDomicileResult, taxYear);

            ApplyDeductions(incomeTaxPayer, incomeResult, incomeDomicileAndResults, taxYear, family, partnershipType);

            // This uses += and not =, so the total keeps whatever was already on the new
            // RepartitionIncome object before the per-domicile sum is added.
            incomeResult.RepartitionIncome.ManualAllocationSocialDeductionsCantonal += 
                incomeDomicileAndResults.Sum(x => x.Value.ManualAllocationSocialDeductionsCantonal);

            ApplyPrivilegedDividendReductions(taxYear, incomeTaxPayer, incomeResult, incomeDomicileAndResults);
        }

        return detailResults;
    }
}
