/*
 * Spreads a taxpayer's debt interests across income domiciles and then pushes any debt-interest
 * surplus of some domiciles onto others, writing both per-domicile and cantonal/federal totals
 * into the result objects. ApplyRepartition fills cantonal sums and each domicile's share in a
 * fixed order, because later sums read fields set by earlier steps. A loop then redistributes the
 * surplus, recording one DebtInterestsSurplusRepartition per domicile and one aggregate for each
 * accepted pass, until no surplus is left or a pass changes nothing.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using System.Collections.Generic;
using System.Linq;

internal partial class RepartitionIncomeCalculator
{
    /// <summary>
    /// Expects exactly one entry marked IsMainTaxDomicile, unique domicile Ids, a
    /// countryResidentFederalTax entry for every Id, and incomeDomicile among the listed domiciles;
    /// otherwise First, ToDictionary or a dictionary lookup throws.
    /// </summary>
    private void ApplyRepartition(IncomeTaxPayerResult taxPayerResult, List<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> incomeDomicileResults, IncomeDomicile incomeDomicile, int calculationYear, Dictionary<int, bool> countryResidentFederalTax)
    {
        // Sums each domicile's quota, so the cantonal figure is the total quota rather than an
        // amount.
        taxPayerResult.RepartitionIncome.FirstRepartitionInterestsOnDebtQuotaCantonal = incomeDomicileResults.Sum(m => m.Value.DetailResult.RepartitionIncome.FirstRepartitionInterestsOnDebtQuota);
        // Debt and mortgage interests are stored as negative amounts.
        incomeDomicileResults.ForEach(m => m.Value.DetailResult.RepartitionIncome.InterestsOnDebt = m.Value.DetailResult.TotalDebtIncomeCanton + m.Value.DetailResult.TotalRealestateMortgagesInterestsCanton);

        // Because the summed amounts are negative, this cantonal total is zero or below.
        taxPayerResult.RepartitionIncome.InterestsOnDebtCantonal = incomeDomicileResults.Sum(m => m.Value.DetailResult.RepartitionIncome.InterestsOnDebt);

        var assetsAndRealEstatesTotal = incomeDomicileResults.Sum(m => m.Value.DetailResult.RepartitionIncome.NetYieldAssetsOne);
        // The surcharge is stored only on the main domicile, so the cantonal surcharge equals that
        // one value.
        var detailResult = incomeDomicileResults.First(m => m.Key.IsMainTaxDomicile).Value.DetailResult;
        detailResult.RepartitionIncome.SurchargeOnDebts = IncomeTaxCalculator.CalculateUnusedDebtInterest(assetsAndRealEstatesTotal, taxPayerResult.RepartitionIncome.InterestsOnDebtCantonal, calculationYear);
        taxPayerResult.RepartitionIncome.SurchargeOnDebtsCantonal = detailResult.RepartitionIncome.SurchargeOnDebts;

        // Uses net real-estate income instead of NetYieldAssetsOne; the result feeds only the
        // federal figure below.
        var surchargeEquityCapital = IncomeTaxCalculator.CalculateUnusedDebtInterest(incomeDomicileResults.Sum(m => m.Value.DetailResult.RepartitionIncome.RealEstateIncomeNet), taxPayerResult.RepartitionIncome.InterestsOnDebtCantonal, calculationYear);

        List<IncomeDetailBusiness> incomeDetailBusinesses;
        foreach (var incomeDomicileResult in incomeDomicileResults)
        {
            var currentIncomeDomicile = incomeDomicileResult.Key;
            var incomeDomicileResultTemp = incomeDomicileResult.Value;
            // Keeps only business entries whose dates pass IsInPeriod against the domicile's own
            // start and end dates.
            incomeDetailBusinesses = currentIncomeDomicile.IncomeDetails.Business.Where(m => LorroTia.SelneRel.TaxCalculation.Calculations.Common.CommonLogic.IsInPeriod(currentIncomeDomicile.StartDate, currentIncomeDomicile.EndDate, m.StartDate, m.EndDate)).ToList();
            // A domicile with no such entries keeps whatever InterestsBusinesses it already holds.
            if (!incomeDetailBusinesses.Any())
            {
                continue;
            }

            var incomeDomicileRepartitionIncome = incomeDomicileResultTemp.DetailResult.RepartitionIncome;
            // The interests on the business debts are negated.
            incomeDomicileRepartitionIncome.InterestsBusinesses = -incomeDetailBusinesses.Sum(m => m.InterestsOnDebts);
        }

        taxPayerResult.RepartitionIncome.InterestsBusinessesCantonal = incomeDomicileResults.Sum(m => m.Value.DetailResult.RepartitionIncome.InterestsBusinesses);
        taxPayerResult.RepartitionIncome.FirstRepartitionInterestsOnDebtCantonal = taxPayerResult.RepartitionIncome.InterestsOnDebtCantonal + taxPayerResult.RepartitionIncome.SurchargeOnDebtsCantonal + taxPayerResult.RepartitionIncome.InterestsBusinessesCantonal;
        // Domiciles with no country have their quotas summed; that quota sum scales the federal
        // share of cantonal and business interests.
        var totalFederalTax = incomeDomicileResults.Where(m => m.Key.DomicileData.Country == null).Sum(m => m.Value.DetailResult.RepartitionIncome.FirstRepartitionInterestsOnDebtQuota);
        taxPayerResult.RepartitionIncome.FirstRepartitionInterestsOnDebtFederal = ((taxPayerResult.RepartitionIncome.InterestsOnDebtCantonal + taxPayerResult.RepartitionIncome.InterestsBusinessesCantonal) * totalFederalTax) + surchargeEquityCapital;

        // Each domicile gets the cantonal total times its quota, e.g. a total of -1000 and a quota
        // of 0.4 give -400.
        incomeDomicileResults.ForEach(m => m.Value.DetailResult.RepartitionIncome.FirstRepartitionInterestsOnDebt = taxPayerResult.RepartitionIncome.FirstRepartitionInterestsOnDebtCantonal * m.Value.DetailResult.RepartitionIncome.FirstRepartitionInterestsOnDebtQuota);
        // A negative share lowers the domicile's yield, so NetYieldAssetsTwo can drop below zero.
        incomeDomicileResults.ForEach(m => m.Value.DetailResult.RepartitionIncome.NetYieldAssetsTwo = m.Value.DetailResult.RepartitionIncome.YieldAssetsTotal + m.Value.DetailResult.RepartitionIncome.FirstRepartitionInterestsOnDebt);

        taxPayerResult.RepartitionIncome.NetYieldAssetsTwoCantonal = taxPayerResult.RepartitionIncome.YieldAssetsTotalCantonal + taxPayerResult.RepartitionIncome.FirstRepartitionInterestsOnDebtCantonal;
        taxPayerResult.RepartitionIncome.NetYieldAssetsTwoFederal = taxPayerResult.RepartitionIncome.YieldAssetsTotalFederal + taxPayerResult.RepartitionIncome.FirstRepartitionInterestsOnDebtFederal;

        taxPayerResult.RepartitionIncome.ManualAllocationFirstRepartitionInterestsOnDebtCantonal = incomeDomicileResults.Sum(m => m.Key.IncomeDetails.RepartitionIncome.ManualAllocationFirstRepartitionInterestsOnDebt);
        incomeDomicileResults.ForEach(m => m.Value.DetailResult.RepartitionIncome.NetYieldAssetsTwoAfterManualAllocation = m.Value.DetailResult.RepartitionIncome.NetYieldAssetsTwo + m.Key.IncomeDetails.RepartitionIncome.ManualAllocationNetYieldAssetsTwo);

        taxPayerResult.RepartitionIncome.NetYieldAssetsTwoAfterManualAllocationCantonal = incomeDomicileResults.Sum(m => m.Value.DetailResult.RepartitionIncome.NetYieldAssetsTwoAfterManualAllocation);
        // Working yields by domicile Id; replaced only when a surplus pass actually changes
        // something.
        var yieldAssetsById = incomeDomicileResults.ToDictionary(m => m.Key.Id, m => m.Value.DetailResult.RepartitionIncome.NetYieldAssetsTwoAfterManualAllocation);
        int countResult = 0;
        bool hasInterestsSurplus;
        do
        {
            // A fresh set for each pass, so a pass that is rejected leaves nothing behind.
            Dictionary<int, DebtInterestsSurplusRepartition> surplusRepartitionsById = null;
            surplusRepartitionsById = incomeDomicileResults.ToDictionary(m => m.Key.Id, m => new DebtInterestsSurplusRepartition
            {
                Sequence = countResult,
                YieldAssets = yieldAssetsById[m.Key.Id]
            });
            // Only domiciles flagged in countryResidentFederalTax get a before-surplus here: the
            // negated yield, so a negative yield becomes a positive surplus.
            incomeDomicileResults.Where(m => countryResidentFederalTax[m.Key.Id]).
                ForEach(m => surplusRepartitionsById[m.Key.Id].DebtInterestsSurplusBeforeRepartition = -yieldAssetsById[m.Key.Id]);

            var debtInterestsSurplusRepartitionBefore = surplusRepartitionsById.Sum(m => m.Value.DebtInterestsSurplusBeforeRepartition);
            // A surplus exists only when the flagged amounts sum above zero.
            hasInterestsSurplus = debtInterestsSurplusRepartitionBefore > 0;
            if (hasInterestsSurplus)
            {
                var debtInterestsSurplusRepartition = new DebtInterestsSurplusRepartition
                {
                    DebtInterestsSurplusBeforeRepartition = debtInterestsSurplusRepartitionBefore,
                    Sequence = countResult
                };

                // Only unflagged domiciles with a positive yield can absorb the surplus.
                incomeDomicileResults.Where(m => yieldAssetsById[m.Key.Id] > 0 && !countryResidentFederalTax[m.Key.Id]).
                    ForEach(m => surplusRepartitionsById[m.Key.Id].AssetsWithPositiveYield = yieldAssetsById[m.Key.Id]);

                debtInterestsSurplusRepartition.AssetsWithPositiveYield = surplusRepartitionsById.Sum(m => m.Value.AssetsWithPositiveYield);
                if (debtInterestsSurplusRepartition.AssetsWithPositiveYield > 0)
                {
                    // Shares in proportion to positive yield, e.g. yields 600 and 200 give quotas
                    // 0.75 and 0.25.
                    surplusRepartitionsById.ForEach(m => m.Value.AssetsQuota = m.Value.AssetsWithPositiveYield / debtInterestsSurplusRepartition.AssetsWithPositiveYield);
                }

                debtInterestsSurplusRepartition.AssetsQuota = surplusRepartitionsById.Sum(m => m.Value.AssetsQuota);
                if (debtInterestsSurplusRepartition.AssetsQuota == 0)
                {
                    // If no domicile can absorb it, the whole surplus is charged back to
                    // incomeDomicile.
                    surplusRepartitionsById[incomeDomicile.Id].DebtInterestsSurplusAfterRepartition = -debtInterestsSurplusRepartition.DebtInterestsSurplusBeforeRepartition;
                }
                else
                {
                    // E.g. a surplus of 300 with quotas 0.75 and 0.25 gives -225 and -75.
                    surplusRepartitionsById.ForEach(m => m.Value.DebtInterestsSurplusAfterRepartition = -debtInterestsSurplusRepartition.DebtInterestsSurplusBeforeRepartition * m.Value.AssetsQuota);
                }

                debtInterestsSurplusRepartition.DebtInterestsSurplusAfterRepartition = surplusRepartitionsById.Sum(m => m.Value.DebtInterestsSurplusAfterRepartition);
                // With flagged A at -300, B at 600 and C at 200 (A's unset amounts at zero), the
                // pass yields A 0, B 375 and C 125, and the next pass finds no surplus.
                surplusRepartitionsById.ForEach(m => m.Value.YieldAssets = yieldAssetsById[m.Key] + m.Value.DebtInterestsSurplusBeforeRepartition + m.Value.DebtInterestsSurplusAfterRepartition);

                debtInterestsSurplusRepartition.YieldAssets = surplusRepartitionsById.Sum(m => m.Value.YieldAssets);
                // Stops when nothing moved; for instance, a single flagged domicile that is also
                // incomeDomicile gets its surplus added and then subtracted, so without this check
                // the loop would repeat forever.
                if (surplusRepartitionsById.All(m => m.Value.YieldAssets == yieldAssetsById[m.Key]))
                {
                    hasInterestsSurplus = false;
                }
                else
                {
                    // Accepted passes are logged per domicile and in the cantonal list, with
                    // Sequence giving the pass number.
                    incomeDomicileResults.ForEach(m => m.Value.DetailResult.RepartitionIncome.DebtInterestsSurplusRepartitions.Add(surplusRepartitionsById[m.Key.Id]));
                    taxPayerResult.RepartitionIncome.DebtInterestsSurplusRepartitionsCantonal.Add(debtInterestsSurplusRepartition);

                    yieldAssetsById = surplusRepartitionsById.ToDictionary(m => m.Key, m => m.Value.YieldAssets);
                }
            }

            // Counts every pass, the last one included, so Sequence values stay in order.
            countResult++;
        } while (hasInterestsSurplus);

        taxPayerResult.RepartitionIncome.AdjustmentEquityCapitalInterestCantonal = incomeDomicileResults.Sum(m => m.Value.DetailResult.RepartitionIncome.AdjustmentEquityCapitalInterest);

        // The cached delegate runs on each entry first, so the sum below reads the values it
        // leaves.
        incomeDomicileResults.ForEach(DelegateCache.Instance.NegateProductionCostsSurplus);
        taxPayerResult.RepartitionIncome.ProductionCostsSurplusOffsetCantonal = incomeDomicileResults.Sum(m => m.Value.DetailResult.RepartitionIncome.ProductionCostsSurplusOffset);
        taxPayerResult.RepartitionIncome.ManualAllocationNetYieldAsstesTwoCantonal = incomeDomicileResults.Sum(m => m.Key.IncomeDetails.RepartitionIncome.ManualAllocationNetYieldAssetsTwo);

        // Holds the yields from the last accepted pass, or the manual-allocation yields if no pass
        // was accepted.
        incomeDomicileResults.ForEach(m => m.Value.DetailResult.RepartitionIncome.YieldAssetsAfterRepartition = yieldAssetsById[m.Key.Id]);

        taxPayerResult.RepartitionIncome.YieldAssetsAfterRepartitionCantonal = incomeDomicileResults.Sum(m => m.Value.DetailResult.RepartitionIncome.YieldAssetsAfterRepartition);

        // The federal figure takes no part in the surplus loop and is copied unchanged.
        taxPayerResult.RepartitionIncome.YieldAssetsAfterRepartitionFederal = taxPayerResult.RepartitionIncome.NetYieldAssetsTwoFederal;
    }
}
