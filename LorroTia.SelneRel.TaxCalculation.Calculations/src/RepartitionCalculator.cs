/*
 * Splits a taxpayer's assets, debts, social deductions and qualified-participation reductions
 * across its tax domiciles and writes per-domicile and taxpayer-wide repartition figures into the
 * result objects. CalculateRepartition pairs each domicile with its result in _domicileResults,
 * which the private helpers read. It then runs fixed phases: per-domicile possession detail
 * (non-main first, main last), the sale-cap adjustment, repartition values and asset totals, debt
 * shares and net assets, quotas, social deductions, clamped taxable assets and credit payments.
 * Taxpayer totals build up with += over these phases. Cantonal factors, thresholds and
 * participation limits come from TaxWrapper.Instance, and possession fractions come from
 * FinancialCalculator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

/// <summary>
/// Instances keep per-run state in _domicileResults, so one instance should serve one
/// CalculateRepartition call at a time. Every private method below assumes that list is already
/// filled for the current taxpayer.
/// </summary>
internal class RepartitionCalculator
{
    private static readonly ILogger _logger = LogManager.GetLogger(typeof(RepartitionCalculator));

    /// <summary>
    /// Holds each domicile paired with its result, in the taxpayer's domicile order. It is rebuilt
    /// at the start of each CalculateRepartition and read by most helpers, for example to sum
    /// non-main values for the main domicile.
    /// </summary>
    private List<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> _domicileResults;

    /// <summary>
    /// Writes into incomeTaxPayerResult and the domicile results it holds, and returns nothing.
    /// Missing repartition data, missing income details, or no domicile in the perspective canton
    /// raise InvalidRepartitionDataException after logging. A missing or duplicated main domicile
    /// or domicile result makes Single throw instead.
    /// </summary>
    public void CalculateRepartition(IncomeTaxPayer incomeTaxPayer, IncomeTaxPayerResult incomeTaxPayerResult, int taxYear) {
        IncomeDomicileResult mainDomicileResult;

        if (incomeTaxPayer.IncomeTaxPayerRepartitionAssets == null) {
            _logger.Error("Assets repartition data has not been set in taxpayer");
            throw new InvalidRepartitionDataException("Assets repartition data has not been set in taxpayer");
        }

        // Single throws unless exactly one domicile is flagged as the main tax domicile, so an
        // empty domicile list also fails here.
        var mainDomicile = incomeTaxPayer.Domiciles.Single(d => d.IsMainTaxDomicile);

        // A new list on each run keeps domiciles from a previous taxpayer out of this one.
        _domicileResults = new List<KeyValuePair<IncomeDomicile, IncomeDomicileResult>>();

        mainDomicileResult = incomeTaxPayerResult.DomicileResults.Single(d => d.DomicileId == mainDomicile.Id);

        // Each domicile must have income details and exactly one result with its Id. These checks
        // finish before anything is written to the taxpayer result, so a bad domicile stops the
        // run with that result untouched.
        foreach (var domicile in incomeTaxPayer.Domiciles) {
            if (domicile.IncomeDetails == null) {
                _logger.Error("Cannot calculate repartition, income details for a domicile are missing");
                throw new InvalidRepartitionDataException("Cannot calculate repartition, income details for a domicile are missing");
            }

            var domicileResult = incomeTaxPayerResult.DomicileResults.Single(d => d.DomicileId == domicile.Id);

            _domicileResults.Add(new KeyValuePair<IncomeDomicile, IncomeDomicileResult>(domicile, domicileResult));
        }

        if (_domicileResults.Any()) {
            var additionalData = incomeTaxPayer.IncomeTaxPayerRepartitionAssets;

            var perspectiveOfCanton = additionalData.PerspectiveOfCanton;

            // A fresh result object makes the += totals below start from its initial values rather
            // than from a previous run's sums.
            incomeTaxPayerResult.RepartitionAssets = new IncomeTaxPayerRepartitionAssetsResult();

            // At least one domicile must lie in the perspective canton, because later steps look
            // up that domicile's factor, social deductions and participation reductions.
            if (_domicileResults.All(d => d.Key.DomicileData.Canton != perspectiveOfCanton)) {
                _logger.Error($"Cannot calculate repartitino, perspective canton is not available for a domicile");
                throw new InvalidRepartitionDataException($"Cannot calculate repartitino, perspective canton is not available for a domicile");
            }

            // The main domicile's own repartition factor and the wrapper's factor for its canton
            // go through Utilities.GetValueFromOverriddenOrDefaultValue. The result is used only
            // to express non-main purchases and sales from the main domicile's view.
            var perspectiveOfCantonRepartitionFactor = Utilities.GetValueFromOverriddenOrDefaultValue(mainDomicile.IncomeDetails.RepartitionAssets.RepartitionFactor, TaxWrapper.Instance.GetRepartitionFactor(taxYear, mainDomicile.DomicileData.Canton, false));

            // Non-main domiciles go first. For the main domicile, the allocation purchase, sale,
            // main-view sale and business commencement and closure are the negated sums of the
            // others' values, so those values must exist before it is processed.
            foreach (var domicile in _domicileResults.Where(d => !d.Key.IsMainTaxDomicile)) {
                CalculatePossessionDetail(domicile, incomeTaxPayerResult, taxYear, perspectiveOfCantonRepartitionFactor);
            }

            CalculatePossessionDetail(new KeyValuePair<IncomeDomicile, IncomeDomicileResult>(mainDomicile, mainDomicileResult), incomeTaxPayerResult, taxYear, perspectiveOfCantonRepartitionFactor);

            // The taxpayer-level flag uses the perspective canton, while each domicile's own flag,
            // set in CalculatePossessionDetail, uses its own canton.
            incomeTaxPayerResult.RepartitionAssets.AreRecoveryLossesIncurredAbroad = TaxWrapper.Instance.AreRecoveryLossesIncurredAbroad(taxYear, perspectiveOfCanton);

            // The main domicile's sale is capped first. AllocateAssetAdjustment then spreads the
            // resulting adjustment over the non-main domiciles, and AllocateTaxableAssetAdjusted
            // needs every adjustment in place.
            CalculateAdjustment(mainDomicileResult);

            foreach (var domicile in _domicileResults.Where(d => !d.Key.IsMainTaxDomicile)) {
                AllocateAssetAdjustment(domicile.Value, mainDomicileResult);
            }

            // Takes the factor of the first domicile in the perspective canton; the earlier check
            // guarantees one exists, so Value is not null here. This factor turns every domicile's
            // repartition value into the perspective canton's view.
            var mainDomicileDomicileResult = _domicileResults.FirstOrDefault(d => d.Key.DomicileData.Canton == perspectiveOfCanton);
            var netAssetPerspectivCanton = mainDomicileDomicileResult.Value.DetailResult.RepartitionAssets.RepartitionFactor;

            // Must run before DebtsTotal is summed and before CalculateTaxableAssets, because both
            // need DebtsForDomicile and the complete taxpayer AssetsTotal.
            foreach (var pair in _domicileResults) {
                AllocateTaxableAssetAdjusted(pair.Value, pair.Key, incomeTaxPayerResult, netAssetPerspectivCanton, perspectiveOfCanton);
            }
            
            incomeTaxPayerResult.RepartitionAssets.DebtsTotal = _domicileResults.Sum(d => d.Value.DetailResult.RepartitionAssets.DebtsForDomicile);

            // This is a separate pass because the inter-cantonal quota divides by the taxpayer
            // AssetsTotal, which is complete only after the previous loop has visited every
            // domicile.
            foreach (var pair in _domicileResults) {
                CalculateTaxableAssets(pair.Value, pair.Key, incomeTaxPayerResult);
            }

            // Needs NetAssetsTwoPositive summed over all domiciles by the previous loop.
            CalcNetAssetsTwoQuota(incomeTaxPayerResult);

            // Finds the same perspective-canton domicile as above. If none matched, FirstOrDefault
            // returns a default pair whose Value is null, and the first domicile is used instead.
            var mainDomicileWithPerspectiveOfCanton = _domicileResults.FirstOrDefault(draa => draa.Key.DomicileData.Canton == perspectiveOfCanton);

            if (mainDomicileWithPerspectiveOfCanton.Value == null) {
                mainDomicileWithPerspectiveOfCanton = _domicileResults.First();
            }

            // This domicile runs first with its own deductions. The call stores them on its result
            // as SocialDeductionsForCanton and SocialDeductionsCorrection, and the loop below
            // passes those values to every other domicile.
            CalculateSocialAllocationResult(mainDomicileWithPerspectiveOfCanton, incomeTaxPayerResult, taxYear);

            foreach (var domicile in _domicileResults.Where(d => d.Key.Id != mainDomicileWithPerspectiveOfCanton.Key.Id)) {
                CalculateSocialAllocationResult(domicile.Value, domicile.Key, incomeTaxPayerResult, taxYear, mainDomicileWithPerspectiveOfCanton.Value.DetailResult.RepartitionAssets.SocialDeductionsForCanton, mainDomicileWithPerspectiveOfCanton.Value.DetailResult.RepartitionAssets.SocialDeductionsCorrection);
            }

            // The taxpayer reduction is copied from the perspective-canton domicile alone, not
            // summed over domiciles; First throws if no domicile is in that canton.
            incomeTaxPayerResult.RepartitionAssets.ReductionsForQualifiedParticipations = _domicileResults.First(d => d.Key.DomicileData.Canton == perspectiveOfCanton).Value.DetailResult.RepartitionAssets.ReductionsForQualifiedParticipations;

            // Each domicile is clamped on its own. The taxpayer value below is clamped from the
            // taxpayer's own sums, so pre-reduction values of -50 and 200 give domicile results 0
            // and 200, while the taxpayer starts from 150.
            foreach (var pair in _domicileResults) {
                CalculateTaxableAsset(pair.Value);
            }

            incomeTaxPayerResult.RepartitionAssets.TaxableAssets = Math.Max(0, incomeTaxPayerResult.RepartitionAssets.TaxableAssetsBeforeReductionsForQualifiedParticipations + incomeTaxPayerResult.RepartitionAssets.ReductionsForQualifiedParticipations);

            // AddRange appends, so entries already in CreditPaymentResults are kept.
            incomeTaxPayerResult.RepartitionAssets.CreditPaymentResults.AddRange(GetCreditTypePaymentsPerTaxpayer(incomeTaxPayerResult));
        }
    }

    /// <summary>
    /// Gives each domicile's share of the positive net assets. For example, positive values 300 and
    /// 100 give quotas 0.75 and 0.25 and a taxpayer quota of 1. When the total is zero, no quota is
    /// written and each keeps its initial value.
    /// </summary>
    private void CalcNetAssetsTwoQuota(IncomeTaxPayerResult incomeTaxPayerResult) {
        if (incomeTaxPayerResult.RepartitionAssets.NetAssetsTwoPositive != 0) {
            foreach (var domicile in _domicileResults) {
                domicile.Value.DetailResult.RepartitionAssets.NetAssetsTwoQuota = domicile.Value.DetailResult.RepartitionAssets.NetAssetsTwoPositive / incomeTaxPayerResult.RepartitionAssets.NetAssetsTwoPositive;
                incomeTaxPayerResult.RepartitionAssets.NetAssetsTwoQuota += domicile.Value.DetailResult.RepartitionAssets.NetAssetsTwoQuota;
            }
        }
    }

    /// <summary>
    /// Reductions are stored as negative numbers, so adding them lowers the value. For example, 500
    /// with a reduction of -700 gives 0, not -200.
    /// </summary>
    private void CalculateTaxableAsset(IncomeDomicileResult domicileData)
    {
        domicileData.DetailResult.RepartitionAssets.TaxableAssets = Math.Max(0, domicileData.DetailResult.RepartitionAssets.TaxableAssetsBeforeReductionsForQualifiedParticipations + domicileData.DetailResult.RepartitionAssets.ReductionsForQualifiedParticipations);
    }

    /// <summary>
    /// Overload for the perspective-canton domicile: its own DeductionAssets and
    /// OtherSocialDeductionsAssets are the amounts shared out.
    /// </summary>
    private void CalculateSocialAllocationResult(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicileData, IncomeTaxPayerResult incomeTaxPayerResult, int taxYear) {
        CalculateSocialAllocationResult(domicileData.Value, domicileData.Key, incomeTaxPayerResult, taxYear, domicileData.Value.DetailResult.DeductionAssets, domicileData.Key.IncomeDetails.Various.OtherSocialDeductionsAssets);
    }
    /// <summary>
    /// Shares the given social deductions by quota and builds the pre-reduction taxable assets. For
    /// the main domicile, or a domicile that ends below zero, it also works out the
    /// qualified-participation reduction. It relies on CalculateTaxableAssets and
    /// CalcNetAssetsTwoQuota having filled NetAssetsTwo, the quotas and the taxpayer totals.
    /// </summary>
    private void CalculateSocialAllocationResult(IncomeDomicileResult domicileData, IncomeDomicile domicile, IncomeTaxPayerResult incomeTaxPayerResult, int taxYear, decimal socialDeductionsForCanton, decimal socialDeductionsCorrection)
    {
        // Example: quota 0.25 with deductions of 40,000 and a correction of 2,000 gives 10,500.
        domicileData.DetailResult.RepartitionAssets.SocialDeductionsByQuota = domicileData.DetailResult.RepartitionAssets.NetAssetsTwoQuota * (socialDeductionsForCanton + socialDeductionsCorrection);

        incomeTaxPayerResult.RepartitionAssets.SocialDeductionsByQuota += domicileData.DetailResult.RepartitionAssets.SocialDeductionsByQuota;

        // Stores this domicile's own amounts whatever was passed in. For the perspective-canton
        // domicile, these stored values are what the other domiciles receive.
        domicileData.DetailResult.RepartitionAssets.SocialDeductionsForCanton = domicileData.DetailResult.DeductionAssets;

        domicileData.DetailResult.RepartitionAssets.SocialDeductionsCorrection =
            domicile.IncomeDetails.Various.OtherSocialDeductionsAssets;

        // Needs the taxpayer NetAssetsOne, SeparateAssetsCollective, ManualAllocationNetAssets and
        // RepartitionValueTwo to be complete, which holds once every domicile has passed
        // AllocateTaxableAssetAdjusted and CalculateTaxableAssets.
        domicileData.DetailResult.RepartitionAssets.NetAssetsTwoQuotaDomicileView =
            CalculateNetAssetsTwoQuotaDomicileView(domicileData, domicile, incomeTaxPayerResult);

        domicileData.DetailResult.RepartitionAssets.SocialDeductionsDeductionAfterQuota = domicileData.DetailResult.RepartitionAssets.NetAssetsTwoQuotaDomicileView * (socialDeductionsForCanton + socialDeductionsCorrection);

        incomeTaxPayerResult.RepartitionAssets.ManualAllocationTaxableAssets += domicile.IncomeDetails.RepartitionAssets.ManualAllocationTaxableAssets;

        // Adds net assets after repartition, the quota share of social deductions and the manual
        // allocation. For example, 300,000 + 10,500 + 0 = 310,500.
        domicileData.DetailResult.RepartitionAssets.TaxableAssetsBeforeReductionsForQualifiedParticipations = domicileData.DetailResult.RepartitionAssets.NetAssetsTwo +
                                                                                        domicileData.DetailResult.RepartitionAssets.SocialDeductionsByQuota +
                                                                                        domicile.IncomeDetails.RepartitionAssets.ManualAllocationTaxableAssets;

        incomeTaxPayerResult.RepartitionAssets.TaxableAssetsBeforeReductionsForQualifiedParticipations += domicileData.DetailResult.RepartitionAssets.TaxableAssetsBeforeReductionsForQualifiedParticipations;

        // The main domicile gets a reduction whenever the taxpayer holds qualified participations;
        // other domiciles get one only when their pre-reduction taxable assets are negative.
        if (domicile.IsMainTaxDomicile)
        {
            ParticipationAssetResult participationAssetMax;
            decimal participationReduction;

            // An early return leaves ReductionsForQualifiedParticipations at its initial value,
            // while the taxpayer totals above are already updated.
            if (incomeTaxPayerResult.RepartitionAssets.MovablePropertyQualifiedParticipations <= 0) {
                return;
            }

            // Requests the whole taxpayer participation amount, at part 1 and with no income, in
            // this domicile's canton and year; the wrapper's answer supplies the Asset that is
            // kept.
            var participation = new Participation
            {
                IsAssetTypeParticipation = true,
                IsBusiness = false,
                AmountAsset = incomeTaxPayerResult.RepartitionAssets.MovablePropertyQualifiedParticipations,
                AmountIncome = 0,
                ParticipationPart = 1,
                IsCH = false,
                Canton = domicile.DomicileData.Canton,
                TaxYear = taxYear,
            };
            participationAssetMax = TaxWrapper.Instance.GetParticipationAsset(participation);

            // Example: participations of 1,000,000 and a returned Asset of 600,000 give a
            // reduction of 400,000, stored as -400,000.
            participationReduction = incomeTaxPayerResult.RepartitionAssets.MovablePropertyQualifiedParticipations - participationAssetMax.Asset;

            domicileData.DetailResult.RepartitionAssets.ReductionsForQualifiedParticipations = participationReduction * -1;
        }
        else
        {
            // Goes on only when the domicile is below zero and the taxpayer holds qualified
            // participations; otherwise it returns with no reduction set.
            if (domicileData.DetailResult.RepartitionAssets.TaxableAssetsBeforeReductionsForQualifiedParticipations >= 0 || incomeTaxPayerResult.RepartitionAssets.MovablePropertyQualifiedParticipations <= 0) {
                return;
            }

            var participation = new Participation
            {
                IsAssetTypeParticipation = true,
                IsBusiness = false,
                AmountAsset = incomeTaxPayerResult.RepartitionAssets.MovablePropertyQualifiedParticipations,
                AmountIncome = 0,
                ParticipationPart = 1,
                IsCH = false,
                Canton = domicile.DomicileData.Canton,
                TaxYear = taxYear,
            };
            // Makes the same request as for the main domicile but with this domicile's canton, so
            // that canton's limits decide the result.
            var participationAsset = TaxWrapper.Instance.GetParticipationAsset(participation);

            var participationReduction = incomeTaxPayerResult.RepartitionAssets.MovablePropertyQualifiedParticipations - participationAsset.Asset;

            domicileData.DetailResult.RepartitionAssets.ReductionsForQualifiedParticipations = participationReduction * -1;
        }
    }

    /// <summary>
    /// Share of the net assets as seen from this domicile's canton: repartition values are
    /// converted back through the factor and only the part above the raw value is kept. Example: a
    /// value of 120 with factor 1.2 adds 100 - 120 = -20. The result is 0 when the factor or the
    /// denominator is zero.
    /// </summary>
    private decimal CalculateNetAssetsTwoQuotaDomicileView(IncomeDomicileResult domicileData, IncomeDomicile domicile, IncomeTaxPayerResult incomeTaxPayerResult) {
        if (domicileData.DetailResult.RepartitionAssets.RepartitionFactor == decimal.Zero)
        {
            return 0;
        }
        var value = incomeTaxPayerResult.RepartitionAssets.RepartitionValueTwo / domicileData.DetailResult.RepartitionAssets.RepartitionFactor - incomeTaxPayerResult.RepartitionAssets.RepartitionValueTwo;
        var denominator = incomeTaxPayerResult.RepartitionAssets.NetAssetsOne + value + incomeTaxPayerResult.RepartitionAssets.SeparateAssetsCollective + incomeTaxPayerResult.RepartitionAssets.ManualAllocationNetAssets;
        if (denominator != 0)
        {
            // Applies the same back-conversion through the domicile's factor to this domicile's
            // own repartition value, forming the numerator's counterpart to the taxpayer-wide
            // value above.
            var domicileDomicileView = (domicileData.DetailResult.RepartitionAssets.RepartitionValueTwo / domicileData.DetailResult.RepartitionAssets.RepartitionFactor - domicileData.DetailResult.RepartitionAssets.RepartitionValueTwo);

            return (domicileData.DetailResult.RepartitionAssets.NetAssetsOne + domicileData.DetailResult.RepartitionAssets.SeparateAssetsCollective + domicile.IncomeDetails.RepartitionAssets.ManualAllocationNetAssets + domicileDomicileView) / denominator;
        }

        return 0;
    }

    /// <summary>
    /// Works out a domicile's share of the taxpayer's debts from its asset quotas, then builds net
    /// assets one and two. Needs the taxpayer AssetsTotal and DebtsTotal complete, so it runs only
    /// after every domicile has passed AllocateTaxableAssetAdjusted.
    /// </summary>
    private void CalculateTaxableAssets(IncomeDomicileResult domicileData, IncomeDomicile domicile, IncomeTaxPayerResult incomeTaxPayerResult)
    {
        decimal assetsWithoutRepartitionTotal;
        decimal assetsTotal;

        // Domiciles without a country are pooled with the other country-less domiciles in the same
        // canton, so the intra-cantonal split is made inside that group. A domicile with a country
        // stands alone.
        if (!domicile.DomicileData.Country.HasValue)
        {
            var domicilesInCanton = _domicileResults.Where(d => d.Key.DomicileData.Canton == domicile.DomicileData.Canton && !d.Key.DomicileData.Country.HasValue);

            assetsWithoutRepartitionTotal = domicilesInCanton.Sum(d => d.Value.DetailResult.RepartitionAssets.AssetsWithoutRepartitionTotal);
            assetsTotal = domicilesInCanton.Sum(d => d.Value.DetailResult.RepartitionAssets.AssetsTotal);
        }
        else
        {
            assetsWithoutRepartitionTotal = domicileData.DetailResult.RepartitionAssets.AssetsWithoutRepartitionTotal;
            assetsTotal = domicileData.DetailResult.RepartitionAssets.AssetsTotal;
        }

        if (incomeTaxPayerResult.RepartitionAssets.AssetsTotal != 0)
        {
            // Example: a canton group with AssetsTotal 1,000 against a taxpayer total of 2,000
            // gives 0.5 to each member. When the taxpayer total is zero, the quota keeps its
            // initial value.
            domicileData.DetailResult.RepartitionAssets.AssetsQuotaInterCantonal = assetsTotal / incomeTaxPayerResult.RepartitionAssets.AssetsTotal;
        }

        if (assetsWithoutRepartitionTotal != 0)
        {
            // Splits the group's inter-cantonal quota by each member's assets without repartition.
            // For example, members with 200 and 300 get 200/500 * 0.5 = 0.2 and 0.3. With a
            // country the pool is the domicile itself, so the result equals its inter-cantonal
            // quota.
            domicileData.DetailResult.RepartitionAssets.AssetsQuotaIntraCantonal = domicileData.DetailResult.RepartitionAssets.AssetsWithoutRepartitionTotal / assetsWithoutRepartitionTotal * domicileData.DetailResult.RepartitionAssets.AssetsQuotaInterCantonal;
            incomeTaxPayerResult.RepartitionAssets.AssetsQuotaIntraCantonal += domicileData.DetailResult.RepartitionAssets.AssetsQuotaIntraCantonal;
        }

        // Each domicile carries the taxpayer's summed debts in proportion to its intra-cantonal
        // quota; a quota of 0.2 carries 20% of all debts.
        domicileData.DetailResult.RepartitionAssets.DebtsTotal = incomeTaxPayerResult.RepartitionAssets.DebtsTotal * domicileData.DetailResult.RepartitionAssets.AssetsQuotaIntraCantonal;
        domicileData.DetailResult.RepartitionAssets.OutsideCapitalTotal = domicileData.DetailResult.BusinessResults.Sum(d => d.OutsideCapital);

        incomeTaxPayerResult.RepartitionAssets.OutsideCapitalTotal += domicileData.DetailResult.RepartitionAssets.OutsideCapitalTotal;
        // DebtsTotal is added as it stands, so its sign comes from the mortgage, debt and
        // outside-capital values summed into DebtsForDomicile.
        domicileData.DetailResult.RepartitionAssets.NetAssetsOne = domicileData.DetailResult.RepartitionAssets.AssetsTotal + domicileData.DetailResult.RepartitionAssets.DebtsTotal;
        incomeTaxPayerResult.RepartitionAssets.NetAssetsOne += domicileData.DetailResult.RepartitionAssets.NetAssetsOne;
        // Example: a perspective-canton value of 1,000 against a repartition value of 1,200 gives
        // a difference of -200.
        domicileData.DetailResult.RepartitionAssets.RepartitionDifference = domicileData.DetailResult.RepartitionAssets.TaxableValuePerspectiveOfCanton - domicileData.DetailResult.RepartitionAssets.RepartitionValueTwo;
        incomeTaxPayerResult.RepartitionAssets.RepartitionDifference += domicileData.DetailResult.RepartitionAssets.RepartitionDifference;

        // Only collective-company businesses count as separate assets, and their business results
        // are matched by Id.
        var separateAssetsBusinessIds = domicile.IncomeDetails.Business.Where(b => b.BusinessType == BusinessType.CollectiveCompany).Select(b => b.Id);
        domicileData.DetailResult.RepartitionAssets.SeparateAssetsCollective = domicileData.DetailResult.BusinessResults.Where(b => separateAssetsBusinessIds.Contains(b.Id)).Sum(b => b.Assets);

        incomeTaxPayerResult.RepartitionAssets.SeparateAssetsCollective += domicileData.DetailResult.RepartitionAssets.SeparateAssetsCollective;
        incomeTaxPayerResult.RepartitionAssets.ManualAllocationNetAssets += domicile.IncomeDetails.RepartitionAssets.ManualAllocationNetAssets;
        // Example: net assets one of 500, a difference of -200, collective assets of 50 and a
        // manual allocation of 0 give 350.
        domicileData.DetailResult.RepartitionAssets.NetAssetsTwo = domicileData.DetailResult.RepartitionAssets.NetAssetsOne + domicileData.DetailResult.RepartitionAssets.RepartitionDifference + domicileData.DetailResult.RepartitionAssets.SeparateAssetsCollective + domicile.IncomeDetails.RepartitionAssets.ManualAllocationNetAssets;
        incomeTaxPayerResult.RepartitionAssets.NetAssetsTwo += domicileData.DetailResult.RepartitionAssets.NetAssetsTwo;
        // Negative net assets count as zero in the positive total that CalcNetAssetsTwoQuota
        // divides by.
        domicileData.DetailResult.RepartitionAssets.NetAssetsTwoPositive = Math.Max(0, domicileData.DetailResult.RepartitionAssets.NetAssetsTwo);
        incomeTaxPayerResult.RepartitionAssets.NetAssetsTwoPositive += domicileData.DetailResult.RepartitionAssets.NetAssetsTwoPositive;
    }

    /// <summary>
    /// Builds the adjusted repartition value, its perspective-canton view, the asset totals and the
    /// domicile's own debts. It needs AssetAdjustment from CalculateAdjustment and
    /// AllocateAssetAdjustment already set.
    /// </summary>
    private void AllocateTaxableAssetAdjusted(IncomeDomicileResult domicileData, IncomeDomicile domicile, IncomeTaxPayerResult incomeTaxPayerResult, decimal perspectiveOfCantonRepartitionFactor, CantonType perspectiveOfCanton)
    {
        // The taxpayer sum uses the same four terms as the domicile value set right after it.
        incomeTaxPayerResult.RepartitionAssets.RepartitionValueTwo += domicileData.DetailResult.RepartitionAssets.RepartitionValueOne + domicileData.DetailResult.RepartitionAssets.AllocationPurchase + domicileData.DetailResult.RepartitionAssets.AllocationSale + domicileData.DetailResult.RepartitionAssets.AssetAdjustment;
        domicileData.DetailResult.RepartitionAssets.RepartitionValueTwo = domicileData.DetailResult.RepartitionAssets.RepartitionValueOne + domicileData.DetailResult.RepartitionAssets.AllocationPurchase +
                                                          domicileData.DetailResult.RepartitionAssets.AllocationSale +
                                                          domicileData.DetailResult.RepartitionAssets.AssetAdjustment;
        // Example: 1,200 with factor 1.2 gives 1,000. The factor is the perspective-canton
        // domicile's, and a zero factor makes the decimal division throw DivideByZeroException.
        domicileData.DetailResult.RepartitionAssets.TaxableValuePerspectiveOfCanton = domicileData.DetailResult.RepartitionAssets.RepartitionValueTwo / perspectiveOfCantonRepartitionFactor;
        incomeTaxPayerResult.RepartitionAssets.TaxableValuePerspectiveOfCanton += domicileData.DetailResult.RepartitionAssets.TaxableValuePerspectiveOfCanton;

        // Main and perspective-canton domiciles use the main-view sale in place of their purchase
        // and sale; other domiciles add their own purchase and sale.
        if (domicile.IsMainTaxDomicile)
        {
            domicileData.DetailResult.RepartitionAssets.AssetsWithoutRepartitionTotal = domicileData.DetailResult.RepartitionAssets.RealEstatesTotal + domicileData.DetailResult.RepartitionAssets.AllocationSaleFromThePerspectiveOfTheMainTaxDomicile + domicileData.DetailResult.RepartitionAssets.MovablePropertyTotal;
        }
        else if (domicile.DomicileData.Canton == perspectiveOfCanton) {
            domicileData.DetailResult.RepartitionAssets.AssetsWithoutRepartitionTotal = domicileData.DetailResult.RepartitionAssets.RealEstatesTotal + domicileData.DetailResult.RepartitionAssets.MovablePropertyTotal + domicileData.DetailResult.RepartitionAssets.AllocationSaleFromThePerspectiveOfTheMainTaxDomicile;
        }
        else
        {
            domicileData.DetailResult.RepartitionAssets.AssetsWithoutRepartitionTotal = domicileData.DetailResult.RepartitionAssets.RealEstatesTotal + domicileData.DetailResult.RepartitionAssets.MovablePropertyTotal + domicileData.DetailResult.RepartitionAssets.AllocationPurchase + domicileData.DetailResult.RepartitionAssets.AllocationSale;
        }

        incomeTaxPayerResult.RepartitionAssets.AssetsWithoutRepartitionTotal += domicileData.DetailResult.RepartitionAssets.AssetsWithoutRepartitionTotal;

        // AssetsTotal
        domicileData.DetailResult.RepartitionAssets.AssetsTotal = domicileData.DetailResult.RepartitionAssets.MovablePropertyTotal +
                                                                  domicileData.DetailResult.RepartitionAssets.RepartitionValueTwo + domicile.IncomeDetails.RepartitionAssets.ManualAllocationAssetsTotal;
        // AssetsTotal combines movable property, the adjusted repartition value and manual assets.
        // The taxpayer sum is what CalculateTaxableAssets divides by for the inter-cantonal quota.
        incomeTaxPayerResult.RepartitionAssets.AssetsTotal += domicileData.DetailResult.RepartitionAssets.AssetsTotal;
        incomeTaxPayerResult.RepartitionAssets.ManualAllocationAssetsTotal += domicile.IncomeDetails.RepartitionAssets.ManualAllocationAssetsTotal;

        // Mortgages, other debts and business outside capital make up the domicile's own debts.
        // CalculateRepartition sums them into the taxpayer DebtsTotal, which
        // CalculateTaxableAssets then shares out by quota.
        domicileData.DetailResult.RepartitionAssets.DebtsForDomicile =
            domicileData.DetailResult.RealEstateResults.Sum(d => d.Mortgage) +
            domicileData.DetailResult.DebtResults.Sum(d => d.Amount) +
            domicileData.DetailResult.BusinessResults.Sum(d => d.OutsideCapital);
    }

    /// <summary>
    /// Used for the main domicile only: when its sale allocation is larger in size than its movable
    /// property, the adjustment takes back the excess. For example, movable property of 100 and a
    /// sale of -150 give -(100 - 150) = 50, while a sale of -80 gives 0.
    /// </summary>
    private void CalculateAdjustment(IncomeDomicileResult domicileData)
    {
        var maxAllocationSale = domicileData.DetailResult.RepartitionAssets.MovablePropertyTotal;

        if (Math.Abs(domicileData.DetailResult.RepartitionAssets.AllocationSale) > maxAllocationSale)
        {
            domicileData.DetailResult.RepartitionAssets.AssetAdjustment = decimal.Negate(maxAllocationSale + domicileData.DetailResult.RepartitionAssets.AllocationSale);
        } 
        else
        {
            domicileData.DetailResult.RepartitionAssets.AssetAdjustment = 0;
        }
    }

    /// <summary>
    /// Gives each non-main domicile part of the main adjustment in proportion to its own sale. For
    /// example, sales of 60 and 40 with a main adjustment of 50 give -30 and -20, which together
    /// offset the main domicile's 50.
    /// </summary>
    private void AllocateAssetAdjustment(IncomeDomicileResult primaryDomicileResult, IncomeDomicileResult mainDomicileResult)
    {
        // The total leaves out the main domicile, whose sale is the negated sum of the others'.
        // Rounding to 4 places lets the zero check catch leftover decimal noise.
        var totalAllocationSaleForAdjusting = _domicileResults.Where(d => !d.Key.IsMainTaxDomicile).Sum(d => d.Value.DetailResult.RepartitionAssets.AllocationSale);
        totalAllocationSaleForAdjusting = Math.Round(totalAllocationSaleForAdjusting, 4);

        if (totalAllocationSaleForAdjusting != 0) {
            primaryDomicileResult.DetailResult.RepartitionAssets.AssetAdjustment = (-primaryDomicileResult.DetailResult.RepartitionAssets.AllocationSale / totalAllocationSaleForAdjusting) * mainDomicileResult.DetailResult.RepartitionAssets.AssetAdjustment;
        }
        else {
            primaryDomicileResult.DetailResult.RepartitionAssets.AssetAdjustment = 0;
        }
    }

    /// <summary>
    /// Fills one domicile's details from scratch, because fresh result objects for the domicile,
    /// its real estates and its businesses discard earlier values. The steps run in order because
    /// each uses the one before: purchase and sale feed the main-view sale, BusinessCalculation
    /// feeds the main business total, and both feed MovablePropertyCalculation.
    /// </summary>
    private void CalculatePossessionDetail(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile, IncomeTaxPayerResult incomeTaxPayerResult, int taxYear, decimal perspectiveOfCantonRepartitionFactor)
    {
        domicile.Value.DetailResult.RepartitionAssets = new IncomeDomicileRepartitionAssetsResult();

        var incomeDomicile = domicile.Key;
        var incomeDomicileResult = domicile.Value;

        incomeDomicileResult.DetailResult.RealEstateResults.ForEach(r => r.RepartitionAssets = new DetailRealEstateRepartitionAssetsResult());
        incomeDomicileResult.DetailResult.BusinessResults.ForEach(b => b.RepartitionAssets = new DetailBusinessRepartitionAssetsResult());

        incomeDomicileResult.DetailResult.RepartitionAssets.DomicileType = GetRepartitionDomicileType(incomeDomicileResult, incomeDomicile.IsMainTaxDomicile);

        incomeDomicileResult.DetailResult.RepartitionAssets.AreRecoveryLossesIncurredAbroad = TaxWrapper.Instance.AreRecoveryLossesIncurredAbroad(taxYear, incomeDomicile.DomicileData.Canton);

        // PurchaseValue and SellValue are set only for a buy or sale date in the tax year. The
        // allocation methods use them only when they are not null.
        foreach (var detailRealEState in incomeDomicileResult.DetailResult.RealEstateResults)
        {
            var incomeDetailRealEstate = incomeDomicile.IncomeDetails.RealEstates.Single(r => r.Id == detailRealEState.Id);

            detailRealEState.RepartitionAssets.TaxablePropertyValue = detailRealEState.TaxablePropertyValue;

            if (incomeDetailRealEstate.BuyDate != null)
            {
                if (incomeDetailRealEstate.BuyDate.Value.Year == taxYear)
                {
                    detailRealEState.RepartitionAssets.PurchaseValue = incomeDetailRealEstate.TaxablePropertyValue;
                }
            }

            if (incomeDetailRealEstate.SellDate != null)
            {
                if (incomeDetailRealEstate.SellDate.Value.Year == taxYear)
                {
                    detailRealEState.RepartitionAssets.SellValue = incomeDetailRealEstate.TaxablePropertyValue;
                }
            }

            incomeDomicileResult.DetailResult.RepartitionAssets.RealEstatesTotal += detailRealEState.RepartitionAssets.TaxablePropertyValue;
        }

        // A domicile with a country gets factor 1, so its values are not rescaled unless its
        // income details supply an override through
        // Utilities.GetValueFromOverriddenOrDefaultValue.
        var repartitionFactor = TaxWrapper.Instance.GetRepartitionFactor(taxYear, incomeDomicile.DomicileData.Canton, false);

        if (incomeDomicile.DomicileData.Country.HasValue)
        {
            repartitionFactor = 1;
        }

        incomeDomicileResult.DetailResult.RepartitionAssets.RepartitionFactor = Utilities.GetValueFromOverriddenOrDefaultValue(incomeDomicile.IncomeDetails.RepartitionAssets.RepartitionFactor, repartitionFactor);

        // Covers every property of the domicile, not only bought ones. For example, taxable values
        // of 300,000 and 200,000 with factor 1.1 give 550,000.
        var buyValue = incomeDomicileResult.DetailResult.RealEstateResults.Sum(d => d.RepartitionAssets.TaxablePropertyValue) * incomeDomicileResult.DetailResult.RepartitionAssets.RepartitionFactor;

        incomeDomicileResult.DetailResult.RepartitionAssets.RepartitionValueOne = buyValue;
        incomeTaxPayerResult.RepartitionAssets.RepartitionValueOne += buyValue;

        CalculateAllocationPurchase(incomeDomicileResult, incomeDomicile, taxYear);

        CalculateAllocationSale(incomeDomicileResult, incomeDomicile, taxYear);

        CalculateAllocationSaleFromThePerspectiveOfTheMainTaxDomicile(incomeDomicileResult, incomeDomicile, perspectiveOfCantonRepartitionFactor);

        BusinessCalculation(incomeDomicileResult, incomeDomicile, incomeTaxPayerResult, taxYear);

        CalculateMainTaxDomicileBusinessTotal(incomeDomicileResult, incomeDomicile, incomeTaxPayerResult);

        MovablePropertyCalculation(incomeDomicileResult, incomeDomicile, incomeTaxPayerResult, taxYear);
    }

    /// <summary>
    /// Non-main domiciles with no business results count as real-estate domiciles, and those with
    /// any business result count as business domiciles.
    /// </summary>
    private RepartitionDomicileType GetRepartitionDomicileType(IncomeDomicileResult incomeDomicileResult, bool isMainTaxDomicile)
    {
        if (isMainTaxDomicile)
        {
            return RepartitionDomicileType.Main;
        }

        if (!incomeDomicileResult.DetailResult.BusinessResults.Any())
        {
            return RepartitionDomicileType.RealEstate;
        }

        return RepartitionDomicileType.Business;
    }

    /// <summary>
    /// Non-main domiciles record a negative allocation for properties bought during their period.
    /// The main domicile takes the negated total, so the allocation summed over all domiciles is
    /// zero.
    /// </summary>
    private void CalculateAllocationPurchase(IncomeDomicileResult incomeDomicileResult, IncomeDomicile incomeDomicile, int taxYear) {
        if (incomeDomicile.IsMainTaxDomicile) {
            incomeDomicileResult.DetailResult.RepartitionAssets.AllocationPurchaseWithoutRepartition = -_domicileResults.Where(d => !d.Key.IsMainTaxDomicile).Sum(d => d.Value.DetailResult.RepartitionAssets.AllocationPurchaseWithoutRepartition);
            incomeDomicileResult.DetailResult.RepartitionAssets.AllocationPurchase = -_domicileResults.Where(d => !d.Key.IsMainTaxDomicile).Sum(d => d.Value.DetailResult.RepartitionAssets.AllocationPurchase);
            return;
        }

        foreach (var realEstateResult in incomeDomicileResult.DetailResult.RealEstateResults) {
            var incomeDetailRealEstate = incomeDomicile.IncomeDetails.RealEstates.Single(r => r.Id == realEstateResult.Id);

            // The buy date must fall within the domicile's start and end dates, inclusive.
            if (incomeDetailRealEstate.BuyDate != null &&
                incomeDetailRealEstate.BuyDate.Value >= incomeDomicile.StartDate &&
                incomeDetailRealEstate.BuyDate.Value <= incomeDomicile.EndDate) {
                // Uses one minus the possession-duration factor from FinancialCalculator; a
                // returned 0.25 gives 0.75.
                var possession = 1 - FinancialCalculator.GetPossessionDurationFactor(taxYear, incomeDomicile.DomicileData.Canton, incomeDomicile.StartDate, incomeDomicile.EndDate, incomeDetailRealEstate.BuyDate, null);

                if (realEstateResult.RepartitionAssets.PurchaseValue != null) {
                    // Example: a purchase value of 400,000 with 0.75 subtracts 300,000, and factor
                    // 1.2 then gives an AllocationPurchase of -360,000. The value is recomputed
                    // from the running total, so several purchases end as their summed total times
                    // the factor.
                    incomeDomicileResult.DetailResult.RepartitionAssets.AllocationPurchaseWithoutRepartition -= realEstateResult.RepartitionAssets.PurchaseValue.Value * possession;

                    incomeDomicileResult.DetailResult.RepartitionAssets.AllocationPurchase =
                        incomeDomicileResult.DetailResult.RepartitionAssets.AllocationPurchaseWithoutRepartition *
                        incomeDomicileResult.DetailResult.RepartitionAssets.RepartitionFactor;
                }
            }
        }
    }

    /// <summary>
    /// Mirrors the purchase allocation with the opposite sign: sold properties add to the
    /// domicile's value, and the main domicile takes the negated total.
    /// </summary>
    private void CalculateAllocationSale(IncomeDomicileResult incomeDomicileResult, IncomeDomicile incomeDomicile, int taxYear) {
        if (incomeDomicile.IsMainTaxDomicile) {
            incomeDomicileResult.DetailResult.RepartitionAssets.AllocationSaleWithoutRepartition = -_domicileResults.Where(d => !d.Key.IsMainTaxDomicile).Sum(d => d.Value.DetailResult.RepartitionAssets.AllocationSaleWithoutRepartition);
            incomeDomicileResult.DetailResult.RepartitionAssets.AllocationSale = -_domicileResults.Where(d => !d.Key.IsMainTaxDomicile).Sum(d => d.Value.DetailResult.RepartitionAssets.AllocationSale);
            return;
        }

        foreach (var realEstateResult in incomeDomicileResult.DetailResult.RealEstateResults) {
            var incomeDetailRealEstate = incomeDomicile.IncomeDetails.RealEstates.Single(r => r.Id == realEstateResult.Id);

            if (incomeDetailRealEstate.SellDate != null && 
                incomeDetailRealEstate.SellDate.Value >= incomeDomicile.StartDate && 
                incomeDetailRealEstate.SellDate.Value <= incomeDomicile.EndDate) {
                // Uses the raw possession factor here, not one minus it as for purchases.
                var possession = FinancialCalculator.GetPossessionDurationFactor(taxYear, incomeDomicile.DomicileData.Canton, incomeDomicile.StartDate, incomeDomicile.EndDate, null, incomeDetailRealEstate.SellDate);

                if (realEstateResult.RepartitionAssets.SellValue != null) {
                    // Both fields accumulate over every sold property.
                    incomeDomicileResult.DetailResult.RepartitionAssets.AllocationSaleWithoutRepartition += realEstateResult.RepartitionAssets.SellValue.Value * possession;

                    incomeDomicileResult.DetailResult.RepartitionAssets.AllocationSale =
                        incomeDomicileResult.DetailResult.RepartitionAssets.AllocationSaleWithoutRepartition *
                        incomeDomicileResult.DetailResult.RepartitionAssets.RepartitionFactor;
                }
            }
        }
    }

    /// <summary>
    /// For non-main domiciles, purchase plus sale is divided by the main domicile's factor; for
    /// example, (-360,000 + 0) / 1.2 = -300,000. The main domicile takes the negated sum.
    /// </summary>
    private void CalculateAllocationSaleFromThePerspectiveOfTheMainTaxDomicile(IncomeDomicileResult incomeDomicileResult, IncomeDomicile incomeDomicile, decimal perspectiveOfCantonRepartitionFactor) {
        if (incomeDomicile.IsMainTaxDomicile) {
            incomeDomicileResult.DetailResult.RepartitionAssets.AllocationSaleFromThePerspectiveOfTheMainTaxDomicile = -_domicileResults.Where(d => !d.Key.IsMainTaxDomicile).Sum(d => d.Value.DetailResult.RepartitionAssets.AllocationSaleFromThePerspectiveOfTheMainTaxDomicile);
            return;
        }

        incomeDomicileResult.DetailResult.RepartitionAssets.AllocationSaleFromThePerspectiveOfTheMainTaxDomicile =
            (incomeDomicileResult.DetailResult.RepartitionAssets.AllocationPurchase + incomeDomicileResult.DetailResult.RepartitionAssets.AllocationSale) / perspectiveOfCantonRepartitionFactor;
    }

    /// <summary>
    /// Runs after BusinessCalculation and replaces the main domicile's BusinessTotal. The new total
    /// is the assets of all its business results of any type, plus the negated commencement and
    /// closure of the other domiciles, plus its business securities.
    /// </summary>
    private void CalculateMainTaxDomicileBusinessTotal(IncomeDomicileResult incomeDomicileResult, IncomeDomicile incomeDomicile, IncomeTaxPayerResult incomeTaxPayerResult)
    {
        if (!incomeDomicile.IsMainTaxDomicile)
        {
            return;
        }

        incomeDomicileResult.DetailResult.RepartitionAssets.BusinessAllocationCommencement = -_domicileResults.Where(d => !d.Key.IsMainTaxDomicile).Sum(d => d.Value.DetailResult.RepartitionAssets.BusinessAllocationCommencement);
        incomeDomicileResult.DetailResult.RepartitionAssets.BusinessAllocationClosure = -_domicileResults.Where(d => !d.Key.IsMainTaxDomicile).Sum(d => d.Value.DetailResult.RepartitionAssets.BusinessAllocationClosure);

        incomeDomicileResult.DetailResult.RepartitionAssets.BusinessTotal = incomeDomicileResult.DetailResult.BusinessResults.Sum(b => b.Assets)
                                                                           + incomeDomicileResult.DetailResult.RepartitionAssets.BusinessAllocationCommencement
                                                                           + incomeDomicileResult.DetailResult.RepartitionAssets.BusinessAllocationClosure
                                                                           + incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertyQualifiedParticipationsBusinessAssets.GetValueOrDefault()
                                                                           + incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertySecuritiesWithoutQualifiedParticipationsBusinessAssets.GetValueOrDefault();

        // Subtracting the main domicile's values, which are the negated non-main sums, offsets the
        // taxpayer totals. For example, a non-main commencement of 30 added 30 to the taxpayer and
        // -30 to its domicile; the main domicile gets 30, and the taxpayer total drops back by 30.
        incomeTaxPayerResult.RepartitionAssets.BusinessAllocationClosure -= incomeDomicileResult.DetailResult.RepartitionAssets.BusinessAllocationClosure;
        incomeTaxPayerResult.RepartitionAssets.BusinessAllocationCommencement -= incomeDomicileResult.DetailResult.RepartitionAssets.BusinessAllocationCommencement;

        // The main domicile is processed last, so every domicile's BusinessTotal is set when this
        // sum runs.
        incomeTaxPayerResult.RepartitionAssets.BusinessTotal = _domicileResults.Sum(d => d.Value.DetailResult.RepartitionAssets.BusinessTotal);
    }

    /// <summary>
    /// Splits a domicile's private securities into qualified participations and the rest by the
    /// canton's thresholds, then builds its movable property total. That total includes
    /// BusinessTotal, so the business steps must run first. Only the main domicile also counts
    /// accounts, life insurance, vehicles, undistributed inheritances and miscellaneous assets.
    /// </summary>
    private void MovablePropertyCalculation(IncomeDomicileResult incomeDomicileResult, IncomeDomicile incomeDomicile, IncomeTaxPayerResult incomeTaxPayerResult, int taxYear)
    {
        decimal movableTotalCanton;
        decimal qualifiedParticipationMin = TaxWrapper.Instance.QualParticipationMinPart(taxYear, incomeDomicile.DomicileData.Canton);
        decimal qualifiedParticipationMinValue = TaxWrapper.Instance.QualParticipationMinValue(taxYear, incomeDomicile.DomicileData.Canton);

        // A security qualifies when its participation part reaches the minimum, or when its value
        // reaches the minimum value and that minimum is above zero. A zero minimum value therefore
        // does not make every security qualify.
        var movablePropertyQualifiedParticipations = incomeDomicile.IncomeDetails.Assets.Where(a => a.AssetType == AssetType.Securities && a.IsBusinessAsset == false && (a.ParticipationPart >= qualifiedParticipationMin || (a.Value >= qualifiedParticipationMinValue && qualifiedParticipationMinValue > 0))).Sum(a => a.Value);
        // Takes the remainder of all private securities after the qualified ones. For example,
        // securities of 500 and 300 where only the first qualifies give 500 qualified and 300
        // other.
        var movablePropertySecuritiesWithoutQualifiedParticipations = incomeDomicile.IncomeDetails.Assets.Where(a => (a.AssetType == AssetType.Securities || a.AssetType == AssetType.Securities) && a.IsBusinessAsset == false).Sum(a => a.Value) -
                                                                      movablePropertyQualifiedParticipations;

        if (!incomeDomicile.IsMainTaxDomicile)
        {
            incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertySecuritiesWithoutQualifiedParticipations = movablePropertySecuritiesWithoutQualifiedParticipations;
            incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertyQualifiedParticipations = movablePropertyQualifiedParticipations;

            incomeTaxPayerResult.RepartitionAssets.MovablePropertySecuritiesWithoutQualifiedParticipations += movablePropertySecuritiesWithoutQualifiedParticipations;
            incomeTaxPayerResult.RepartitionAssets.MovablePropertyQualifiedParticipations += movablePropertyQualifiedParticipations;

            // Both Value reads come right after the fields were assigned. For non-main domiciles
            // the total is just BusinessTotal plus the two securities parts.
            incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertyTotal =
                incomeDomicileResult.DetailResult.RepartitionAssets.BusinessTotal +
                incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertySecuritiesWithoutQualifiedParticipations.Value +
                incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertyQualifiedParticipations.Value;

            incomeTaxPayerResult.RepartitionAssets.MovablePropertyTotalCanton += incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertyTotal;

            return;
        }

        var movablePropertyAccounts = incomeDomicile.IncomeDetails.Assets.Where(a => a.AssetType == AssetType.Account || a.AssetType == AssetType.Account).Sum(a => a.Value);
        var movablePropertyLifeInsurance = incomeDomicile.IncomeDetails.Assets.Where(a => a.AssetType == AssetType.LifeInsurance).Sum(a => a.Value);
        var movablePropertyVehicles = incomeDomicile.IncomeDetails.Assets.Where(a => a.AssetType == AssetType.Vehicles).Sum(a => a.Value);
        var movablePropertyUndistributedInheritances = incomeDomicile.IncomeDetails.Assets.Where(a => a.AssetType == AssetType.UndistributedInheritance).Sum(a => a.Value);
        var movablePropertyOtherAssets = incomeDomicile.IncomeDetails.Assets.Where(a => a.AssetType == AssetType.Misc).Sum(a => a.Value);

        incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertyLifeInsurance = movablePropertyLifeInsurance;

        incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertyAccounts = movablePropertyAccounts;

        incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertySecuritiesWithoutQualifiedParticipations = movablePropertySecuritiesWithoutQualifiedParticipations;

        incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertyQualifiedParticipations = movablePropertyQualifiedParticipations;

        incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertyVehicles = movablePropertyVehicles;

        incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertyUndistributedInheritances = movablePropertyUndistributedInheritances;

        incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertyOtherAssets = movablePropertyOtherAssets;

        // This total for the main domicile later serves as the cap on its allocation sale in
        // CalculateAdjustment.
        movableTotalCanton = movablePropertyLifeInsurance + movablePropertySecuritiesWithoutQualifiedParticipations +
                             movablePropertyQualifiedParticipations + movablePropertyVehicles + movablePropertyUndistributedInheritances +
                             movablePropertyAccounts + movablePropertyOtherAssets + incomeDomicileResult.DetailResult.RepartitionAssets.BusinessTotal;

        incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertyTotal = movableTotalCanton;

        incomeTaxPayerResult.RepartitionAssets.MovablePropertyTotalCanton += movableTotalCanton;

        incomeTaxPayerResult.RepartitionAssets.MovablePropertyLifeInsurance += movablePropertyLifeInsurance;
        incomeTaxPayerResult.RepartitionAssets.MovablePropertySecuritiesWithoutQualifiedParticipations += movablePropertySecuritiesWithoutQualifiedParticipations;
        incomeTaxPayerResult.RepartitionAssets.MovablePropertyQualifiedParticipations += movablePropertyQualifiedParticipations;
        incomeTaxPayerResult.RepartitionAssets.MovablePropertyVehicles += movablePropertyVehicles;
        incomeTaxPayerResult.RepartitionAssets.MovablePropertyUndistributedInheritances += movablePropertyUndistributedInheritances;
        incomeTaxPayerResult.RepartitionAssets.MovablePropertyOtherAssets += movablePropertyOtherAssets;
        incomeTaxPayerResult.RepartitionAssets.MovablePropertyAccounts += movablePropertyAccounts;
    }

    /// <summary>
    /// Business allocations run first because the BusinessTotal below includes the commencement and
    /// closure they produce.
    /// </summary>
    private void BusinessCalculation(IncomeDomicileResult incomeDomicileResult, IncomeDomicile incomeDomicile, IncomeTaxPayerResult incomeTaxPayerResult, int taxYear) {
        CalculateBusinessAllocation(incomeDomicileResult, incomeDomicile, incomeTaxPayerResult, taxYear);

        decimal qualifiedParticipationMin = TaxWrapper.Instance.QualParticipationMinPart(taxYear, incomeDomicile.DomicileData.Canton);
        decimal qualifiedParticipationMinValue = TaxWrapper.Instance.QualParticipationMinValue(taxYear, incomeDomicile.DomicileData.Canton);

        // Applies the same qualification test as MovablePropertyCalculation, but to securities
        // held as business assets.
        var businessQualifiedParticipations = incomeDomicile.IncomeDetails.Assets.Where(a => a.AssetType == AssetType.Securities && a.IsBusinessAsset && (a.ParticipationPart >= qualifiedParticipationMin || (a.Value >= qualifiedParticipationMinValue && qualifiedParticipationMinValue > 0))).Sum(a => a.Value);
        var businessSecuritiesWithoutQualifiedParticipations = incomeDomicile.IncomeDetails.Assets.Where(a => (a.AssetType == AssetType.Securities || a.AssetType == AssetType.Securities) && a.IsBusinessAsset).Sum(a => a.Value) -
                                                               businessQualifiedParticipations;

        incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertyQualifiedParticipationsBusinessAssets = businessQualifiedParticipations;
        incomeDomicileResult.DetailResult.RepartitionAssets.MovablePropertySecuritiesWithoutQualifiedParticipationsBusinessAssets = businessSecuritiesWithoutQualifiedParticipations;
        incomeTaxPayerResult.RepartitionAssets.MovablePropertyQualifiedParticipationsBusinessAssets += businessQualifiedParticipations;
        incomeTaxPayerResult.RepartitionAssets.MovablePropertySecuritiesWithoutQualifiedParticipationsBusinessAssets += businessSecuritiesWithoutQualifiedParticipations;

        // hevBusinesses holds only sole proprietorships, so other business types are left out of
        // this BusinessTotal.
        var hevBusinesses = incomeDomicile.IncomeDetails.Business.Where(b => b.BusinessType == BusinessType.SoleProprietorship);

        incomeDomicileResult.DetailResult.RepartitionAssets.BusinessTotal = incomeDomicileResult.DetailResult.BusinessResults
                                                                               .Where(b => hevBusinesses.Select(h => h.Id).Contains(b.Id))
                                                                               .Sum(b => b.Assets)
                                                                               + incomeDomicileResult.DetailResult.RepartitionAssets.BusinessAllocationCommencement
                                                                               + incomeDomicileResult.DetailResult.RepartitionAssets.BusinessAllocationClosure
                                                                               + businessQualifiedParticipations
                                                                               + businessSecuritiesWithoutQualifiedParticipations;
    }

    /// <summary>
    /// For each business result matched by Id, records sole-proprietorship assets. For businesses
    /// started or ended within the domicile's period, it adds a time-weighted opening or
    /// liquidation balance. Balances are copied only for non-main domiciles.
    /// </summary>
    private void CalculateBusinessAllocation(IncomeDomicileResult incomeDomicileResult, IncomeDomicile incomeDomicile, IncomeTaxPayerResult incomeTaxPayerResult, int taxYear) {
        foreach (var detailBusinessResult in incomeDomicileResult.DetailResult.BusinessResults) {
            var businessDetails = incomeDomicile.IncomeDetails.Business.Single(b => b.Id == detailBusinessResult.Id);

            detailBusinessResult.RepartitionAssets.BusinessAssets = businessDetails.BusinessType == BusinessType.SoleProprietorship ? detailBusinessResult.Assets : 0;

            if (!incomeDomicile.IsMainTaxDomicile) {
                detailBusinessResult.RepartitionAssets.OpeningBalance = businessDetails.OpeningBalance.GetValueOrDefault();
                detailBusinessResult.RepartitionAssets.LiquidationBalance = businessDetails.LiquidationBalance.GetValueOrDefault();
                detailBusinessResult.RepartitionAssets.OutsideCapitalLiquidation = businessDetails.OutsideCapitalLiquidation.GetValueOrDefault();
            }

            if (businessDetails.StartDate != null && businessDetails.StartDate >= incomeDomicile.StartDate && businessDetails.StartDate <= incomeDomicile.EndDate) {
                // Example: an opening balance of 100,000 and a returned factor of 0.4 give 60,000.
                // The domicile total drops by this amount and the taxpayer total rises by it.
                decimal possessionFactor = 1 - FinancialCalculator.GetPossessionDurationFactor(taxYear, incomeDomicile.DomicileData.Canton, incomeDomicile.StartDate, incomeDomicile.EndDate, businessDetails.StartDate, null);

                detailBusinessResult.RepartitionAssets.BusinessAllocationCommencement = detailBusinessResult.RepartitionAssets.OpeningBalance * possessionFactor;

                incomeDomicileResult.DetailResult.RepartitionAssets.BusinessAllocationCommencement -= detailBusinessResult.RepartitionAssets.BusinessAllocationCommencement;

                // Only this business's amount is carried into the taxpayer total on each pass.
                incomeTaxPayerResult.RepartitionAssets.BusinessAllocationCommencement += detailBusinessResult.RepartitionAssets.BusinessAllocationCommencement;
            }

            if (businessDetails.EndDate != null && businessDetails.EndDate >= incomeDomicile.StartDate && businessDetails.EndDate <= incomeDomicile.EndDate) {
                // Closure uses the raw factor, and the domicile total rises while the taxpayer
                // total falls, the reverse of commencement.
                decimal possessionFactor = FinancialCalculator.GetPossessionDurationFactor(taxYear, incomeDomicile.DomicileData.Canton, incomeDomicile.StartDate, incomeDomicile.EndDate, null, businessDetails.EndDate);

                detailBusinessResult.RepartitionAssets.BusinessAllocationClosure = detailBusinessResult.RepartitionAssets.LiquidationBalance * possessionFactor;

                incomeDomicileResult.DetailResult.RepartitionAssets.BusinessAllocationClosure += detailBusinessResult.RepartitionAssets.BusinessAllocationClosure;

                incomeTaxPayerResult.RepartitionAssets.BusinessAllocationClosure -= detailBusinessResult.RepartitionAssets.BusinessAllocationClosure;
            }
        }
    }

    /// <summary>
    /// Builds one entry per credit type, in the localizer's sequence order, summing every
    /// domicile's payments of that type with missing amounts counted as zero. Types where both sums
    /// are zero are left out.
    /// </summary>
    private Collection<CreditPaymentResult> GetCreditTypePaymentsPerTaxpayer(IncomeTaxPayerResult incomeTaxPayerResult)
    {
        CreditPaymentResult creditPaymentResult;
        var resultList = new Collection<CreditPaymentResult>();

        foreach (var creditType in new CreditTypeLocalizer().GetLocalizedEnumListOrderBySequence())
        {
            var allDomicileCreditPayment =
                incomeTaxPayerResult.DomicileResults.SelectMany(r => r.CreditPaymentResults)
                    .Where(c => c.CreditType == creditType.Value)
                    .Select(x => x)
                    .ToList();

            creditPaymentResult = new CreditPaymentResult
            {
                CreditType = creditType.Value,
                TotalPaymentsWithoutFederal = allDomicileCreditPayment.Sum(r => r.TotalPaymentsWithoutFederal.GetValueOrDefault()),
                FederalPayments = allDomicileCreditPayment.Sum(r => r.FederalPayments.GetValueOrDefault())
            };

            if (creditPaymentResult.TotalPaymentsWithoutFederal == 0 && creditPaymentResult.FederalPayments == 0)
            {
                continue;
            }

            resultList.Add(creditPaymentResult);
        }

        return resultList;
    }
}
