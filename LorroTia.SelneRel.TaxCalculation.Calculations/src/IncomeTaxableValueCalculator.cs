/*
 * Computes the taxable income and asset figures for one taxpayer domicile from a
 * TaxPayerCalculationState and returns them in a TaxableValueHolder together with an optional
 * rebate amount. When the state is active, the figures are derived from domicile detail results,
 * per-asset reduction details and canton rules read through TaxWrapper.Instance. Otherwise the
 * stored TaxableValue figures are taken over, with negative taxable amounts raised to zero. Many
 * figures are only produced when the year and canton have the matching special field, and are null
 * otherwise. Whether IACalculator.HasRepartition holds for the taxpayer switches several figures
 * to TaxRepartitionCalculator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

/// <summary>
/// Klasse, die die steuerbaren Vermögens- und Einkommenswerte berechnet.
/// </summary>
internal class IncomeTaxableValueCalculator
{
    /// <summary>
    /// Erstellt die steuerbaren Vermögens- und Einkommenswerte.
    /// </summary>
    /// <param name="calcData">Alle benötigten Daten für die Berechnung.</param>
    /// <returns>Resultat der Berechnung.</returns>
    public TaxableValueHolder CalculateIncomeTaxableValue(TaxPayerCalculationState calcData)
    {
        IncomeTaxableValueResult taxableIAResult;

        // Only an IsActive equal to true leads to computed figures; any other value takes over the
        // stored figures.
        if (calcData.IsActive == true)
        {
            taxableIAResult = this.CalculateTaxableValues(calcData);
        }
        else
        {
            taxableIAResult = this.GetOverriddenTaxableValues(calcData);
        }

        // The Id is copied from the stored TaxableValue in both branches, so the result refers to
        // the same record as its input.
        taxableIAResult.Id = calcData.TaxableValue.Id;

        // The rebate is computed after the branch above because it needs SecondIncome. That is the
        // computed value, or null without the special field, when active; it is the stored value
        // or zero when inactive. The holder and the result end up carrying the same rebate amount.
        TaxableValueHolder holder = new TaxableValueHolder { OptionalAmount = this.CalculateRebateGe(calcData, taxableIAResult.SecondIncome) };
        taxableIAResult.RebateGe = holder.OptionalAmount;

        // With repartition, the rate-determining figures are taken from TaxRepartitionCalculator
        // over the taxpayer's results, not from the taxable figures set above. Each is then passed
        // to the override helper together with the matching stored Ratedef field.
        if (IACalculator.HasRepartition(calcData.TaxPayer) == true)
        {
            decimal decIncomeCanton = TaxRepartitionCalculator.CalculateCantonalTaxableIncome(calcData.DomicileResult, calcData.Domicile, calcData.TaxPayerResult, calcData.AssetYear, calcData.Canton);
            taxableIAResult.RatedefIncomeCanton = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.RatedefIncomeCanton, decIncomeCanton);

            decimal decIncomeFederation = TaxRepartitionCalculator.CalculateFederalTaxableIncome(calcData.TaxPayer, calcData.TaxPayerResult, calcData.AssetYear);
            taxableIAResult.RatedefIncomeFederation = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.RatedefIncomeFederation, decIncomeFederation);

            decimal decAssets = TaxRepartitionCalculator.CalculateTaxableAssets(calcData.DomicileResult, calcData.Domicile, calcData.TaxPayerResult);
            taxableIAResult.RatedefAssets = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.RatedefAssets, decAssets);
        }
        else
        {
            // Without repartition, the rate-determining figures are built from the taxable figures
            // already set on the result. For example, a taxable cantonal income of 80000 with no
            // stored RatedefIncomeCanton is handed on as 80000.
            taxableIAResult.RatedefIncomeCanton = this.GetRatedefIncomeCanton(calcData, taxableIAResult.TaxableIncomeCanton);
            taxableIAResult.RatedefIncomeFederation = this.GetRatedefIncomeFederation(calcData, taxableIAResult.TaxableIncomeFederation);
            taxableIAResult.RatedefAssets = this.GetRatedefAssets(calcData, taxableIAResult.TaxableAssets);
        }

        // GetOverriddenTaxableValues does not set NetIncome, so the stored value is copied here as
        // it is, null included, without the override helper.
        if (calcData.IsActive == false)
        {
            taxableIAResult.NetIncome = calcData.TaxableValue.NetIncome;
        }

        holder.TaxableValueResult = taxableIAResult;
        return holder;
    }

    /// <summary>
    /// Builds the result only from stored TaxableValue fields. Nullable privileged and
    /// second-income fields go through the override helper with zero as the default.
    /// InvestmentIncome, NetIncomeDeducted, TotalSocialDeductions and MovablePropertyIncome are
    /// copied unchanged, so they may stay null. CalculatedInvestmentIncome and the participation
    /// figures are left unset.
    /// </summary>
    private IncomeTaxableValueResult GetOverriddenTaxableValues(TaxPayerCalculationState calcData)
    {
        IncomeTaxableValueResult taxableIAResult = new IncomeTaxableValueResult
        {
            SecondIncome = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.SecondIncome, decimal.Zero),
            InvestmentIncome = calcData.TaxableValue.InvestmentIncome,
            NetIncomeDeducted = calcData.TaxableValue.NetIncomeDeducted,
            TotalSocialDeductions = calcData.TaxableValue.TotalSocialDeductions,
            PrivilegedTotalAssets = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.PrivilegedAssets, decimal.Zero),
            PrivilegedIncomeTotalCanton = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.PrivilegedIncomeCanton, decimal.Zero),
            PrivilegedIncomeTotalFederation = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.PrivilegedIncomeFederation, decimal.Zero),
            PrivilegedDividend = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.PrivilegedDividend, decimal.Zero)
        };

        // Each stored taxable figure defaults to zero and is floored at zero. For example, a
        // stored value of -5000 becomes 0, and 120000 stays 120000.
        decimal decTaxableAssets = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.TaxableAssets, decimal.Zero);
        taxableIAResult.TaxableAssets = decTaxableAssets < decimal.Zero ? decimal.Zero : decTaxableAssets;

        decimal decTaxableIncomeCanton = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.TaxableIncomeCanton, decimal.Zero);
        taxableIAResult.TaxableIncomeCanton = decTaxableIncomeCanton < decimal.Zero ? decimal.Zero : decTaxableIncomeCanton;

        decimal decTaxableIncomeFederation = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.TaxableIncomeFederation, decimal.Zero);
        taxableIAResult.TaxableIncomeFederation = decTaxableIncomeFederation < decimal.Zero ? decimal.Zero : decTaxableIncomeFederation;

        taxableIAResult.MovablePropertyIncome = calcData.TaxableValue.MovablePropertyIncome;

        return taxableIAResult;
    }

    /// <summary>
    /// Computes every figure from the calculation state. The initializer fills the figures that
    /// stand alone. The investment, privileged and participation figures are then written into the
    /// same result object, and the taxable income and assets come last.
    /// </summary>
    private IncomeTaxableValueResult CalculateTaxableValues(TaxPayerCalculationState calcData)
    {
        IncomeTaxableValueResult taxableIAResult = new IncomeTaxableValueResult
        {
            SecondIncome = this.CalculateSecondIncome(calcData),
            NetIncome = this.CalculateNetIncome(calcData),
            NetIncomeDeducted = this.CalculateNetIncomeDeducted(calcData),
            MovablePropertyIncome = this.CalculateMovablePropertyIncome(calcData),
            TotalSocialDeductions = this.CalculateSocialDeductions(calcData)
        };

        this.CalculateInvestmentIncome(taxableIAResult, calcData);
        this.CalculatePrivilegedValues(taxableIAResult, calcData);

        // Participation income is split into private and business parts by the isBusiness flag,
        // and each total is the plain sum of the two. For example, private 1200 and business 3000
        // give a total of 4200.
        taxableIAResult.TaxableIncomeOfPrivateParticipationsCanton = this.GetParticipationIncomeCanton(calcData, false);
        taxableIAResult.TaxableIncomeOfBusinessParticipationsCanton = this.GetParticipationIncomeCanton(calcData, true);
        taxableIAResult.TaxableIncomeOfParticipationsTotalCanton = taxableIAResult.TaxableIncomeOfBusinessParticipationsCanton + taxableIAResult.TaxableIncomeOfPrivateParticipationsCanton;
        taxableIAResult.TaxableIncomeOfPrivateParticipationsFederation = this.GetParticipationIncomeFederal(calcData, false);
        taxableIAResult.TaxableIncomeOfBusinessParticipationsFederation = this.GetParticipationIncomeFederal(calcData, true);
        taxableIAResult.TaxableIncomeOfParticipationsTotalFederation = taxableIAResult.TaxableIncomeOfBusinessParticipationsFederation + taxableIAResult.TaxableIncomeOfPrivateParticipationsFederation;

        this.CalculateTaxableIncomeAndAssets(taxableIAResult, calcData);

        return taxableIAResult;
    }

    /// <summary>
    /// Returns null unless the canton has the MovablePropertyIncome special field for the asset
    /// year. It also returns null when the current domicile or its income details are missing.
    /// </summary>
    private decimal? CalculateMovablePropertyIncome(TaxPayerCalculationState calcData)
    {
        if (TaxWrapper.Instance.HasSpecialField(calcData.AssetYear, calcData.Canton, SpecialFieldType.MovablePropertyIncome) == false)
        {
            return null;
        }

        // This is the cantonal minimum participation part, read for the asset year and canton.
        decimal decRateParticipationMin = TaxWrapper.Instance.QualParticipationMinPart(calcData.AssetYear, calcData.Canton);

        // If the domicile or its income details are null, this yields null and the method returns
        // null. Life insurance is never counted. A stock is counted only
        // while its participation part is below the cantonal minimum for a qualified
        // participation; for example, with a minimum of 10, a 5 part counts and a 10 part does
        // not.
        IEnumerable<int> assetIds = calcData.Domicile?.IncomeDetails?.Assets
            .Where(x => x.AssetType != AssetType.LifeInsurance
                        && (x.AssetType != AssetType.Participation || x.ParticipationPart < decRateParticipationMin))
            .Select(x => x.Id);

        // assetIds is a deferred LINQ query, so it is enumerated again for every Contains check in
        // the sum below.
        if (assetIds == null)
        {
            return null;
        }

        // Sums the cantonal income of the matching asset results of the current domicile, leaving
        // out results flagged as partial-taxation income. The sum then goes to the override helper
        // together with the stored MovablePropertyIncome.
        decimal decMovablePropertyIncome = calcData.DomicileResult.DetailResult.AssetsResults.Where(x => assetIds.Contains(x.Id) == true && x.PartialTaxationIncome == false).Sum(x => x.IncomeCanton);
        return Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.MovablePropertyIncome, decMovablePropertyIncome);
    }

    /// <summary>
    /// Fills the privileged asset and income figures for private and business assets and then the
    /// totals. The totals come from repartition results or from the private and business sums.
    /// PrivilegedDividend is filled last and depends on its special field.
    /// </summary>
    private void CalculatePrivilegedValues(IncomeTaxableValueResult taxableIAResult, TaxPayerCalculationState calcData)
    {
        taxableIAResult.PrivilegedPrivateAssets = this.GetPrivilegedAssets(calcData, false);
        taxableIAResult.PrivilegedBusinessAssets = this.GetPrivilegedAssets(calcData, true);
        taxableIAResult.ParticipationIncomePrivateTotal = this.GetParticipationIncome(calcData, false);
        taxableIAResult.ParticipationIncomeBusinessTotal = this.GetParticipationIncome(calcData, true);
        taxableIAResult.PrivilegedIncomePrivateCanton = this.GetPrivilegedIncomeCanton(calcData, false);
        taxableIAResult.PrivilegedIncomeBusinessCanton = this.GetPrivilegedIncomeCanton(calcData, true);
        taxableIAResult.PrivilegedIncomePrivateFederation = this.GetPrivilegedIncomeFederal(calcData, false);
        taxableIAResult.PrivilegedIncomeBusinessFederation = this.GetPrivilegedIncomeFederal(calcData, true);

        if (IACalculator.HasRepartition(calcData.TaxPayer) == true)
        {
            // The canton used here is the domicile's own canton, not calcData.Canton. When
            // TaxWrapper reports QualParticipationReductionIncome, the privileged income is zero.
            // Otherwise it is the privileged dividends, with null read as zero, plus the
            // privileged dividends on business assets.
            decimal decPrivilegedIncome = TaxWrapper.Instance.QualParticipationReductionIncome(calcData.AssetYear, calcData.Domicile.DomicileData.Canton)
                ? decimal.Zero
                : (calcData.DomicileResult.DetailResult.RepartitionIncome.PriviledgedDividends ?? decimal.Zero) + calcData.DomicileResult.DetailResult.RepartitionIncome.DividendsOnBusinessAssetPriviledged;

            decimal decPrivilegedAssets = TaxWrapper.Instance.QualParticipationReductionAssets(calcData.AssetYear, calcData.Domicile.DomicileData.Canton)
                ? decimal.Zero
                : calcData.DomicileResult.DetailResult.RepartitionAssets.MovablePropertyQualifiedParticipations ?? decimal.Zero;

            // In this branch the stored values come from Domicile.TaxableValues rather than
            // calcData.TaxableValue. The federal total has zero as its computed default.
            taxableIAResult.PrivilegedIncomeTotalFederation = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.Domicile.TaxableValues.PrivilegedIncomeFederation, decimal.Zero);
            taxableIAResult.PrivilegedIncomeTotalCanton = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.Domicile.TaxableValues.PrivilegedIncomeCanton, decPrivilegedIncome);
            taxableIAResult.PrivilegedTotalAssets = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.Domicile.TaxableValues.PrivilegedAssets, decPrivilegedAssets);
        }
        else
        {
            // Without repartition, each total is the private sum plus the business sum, passed to
            // the override helper together with its stored counterpart.
            taxableIAResult.PrivilegedTotalAssets = this.GetPrivilegedTotalAssets(taxableIAResult.PrivilegedBusinessAssets + taxableIAResult.PrivilegedPrivateAssets, calcData);
            taxableIAResult.PrivilegedIncomeTotalCanton = this.GetValueFromOverriddenOrCalculated(taxableIAResult.PrivilegedIncomePrivateCanton + taxableIAResult.PrivilegedIncomeBusinessCanton, calcData.TaxableValue.PrivilegedIncomeCanton);
            taxableIAResult.PrivilegedIncomeTotalFederation = this.GetValueFromOverriddenOrCalculated(taxableIAResult.PrivilegedIncomePrivateFederation + taxableIAResult.PrivilegedIncomeBusinessFederation, calcData.TaxableValue.PrivilegedIncomeFederation);
        }

        // Without the TaxPrivilegedDividend special field, the dividend is explicitly nulled and
        // the method ends here.
        if (TaxWrapper.Instance.HasSpecialField(calcData.AssetYear, calcData.Canton, SpecialFieldType.TaxPrivilegedDividend) == false)
        {
            taxableIAResult.PrivilegedDividend = null;
            return;
        }

        // The default is the sum of PrivilegedDividend over all asset results of the current
        // domicile.
        taxableIAResult.PrivilegedDividend = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.Domicile.TaxableValues.PrivilegedDividend, calcData.DomicileResult.DetailResult.AssetsResults.Sum(x => x.PrivilegedDividend));
    }

    /// <summary>
    /// Starts from the domicile totals computed without repartition and replaces all three when the
    /// taxpayer has repartition. A null total becomes zero through GetValueOrDefault before the
    /// override helper is applied.
    /// </summary>
    private void CalculateTaxableIncomeAndAssets(IncomeTaxableValueResult taxableIAResult, TaxPayerCalculationState calcData)
    {
        decimal? decTaxableIncomeFederation = calcData.DetailResult.TotalIncomeFederalWithoutRepartition;
        decimal? decTaxableIncomeCanton = calcData.DetailResult.TotalIncomeCantonWithoutRepartition;
        decimal? decTaxableAssets = calcData.DetailResult.TotalAssetWithoutRepartition;

        if (IACalculator.HasRepartition(calcData.TaxPayer) == true)
        {
            // Only the main tax domicile carries the federal taxable income under repartition;
            // every other domicile gets zero.
            decTaxableIncomeFederation = calcData.Domicile.IsMainTaxDomicile == true ? calcData.TaxPayerResult.RepartitionIncome.TaxableIncomeFederal : decimal.Zero;
            decTaxableIncomeCanton = TaxRepartitionCalculator.CalculateDomicileIncomeAfterDeductions(calcData.TaxPayerResult, calcData.DomicileResult, calcData.Domicile, calcData.Domicile.DomicileData.Canton, calcData.AssetYear, calcData.RepartitionIncomeResult);
            decTaxableAssets = TaxRepartitionCalculator.CalculateDomicileTaxableAssets(calcData.DomicileResult, calcData.Domicile, calcData.TaxPayerResult);
        }

        taxableIAResult.TaxableAssets = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.TaxableAssets, decTaxableAssets.GetValueOrDefault());
        taxableIAResult.TaxableIncomeCanton = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.TaxableIncomeCanton, decTaxableIncomeCanton.GetValueOrDefault());
        taxableIAResult.TaxableIncomeFederation = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.TaxableIncomeFederation, decTaxableIncomeFederation.GetValueOrDefault());
    }

    /// <summary>
    /// The stored federal rate-determining income is offered against the taxable federal income
    /// passed in.
    /// </summary>
    private decimal GetRatedefIncomeFederation(TaxPayerCalculationState calcData, decimal taxableIncomeFederation)
    {
        return Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.RatedefIncomeFederation, taxableIncomeFederation);
    }

    private decimal GetRatedefIncomeCanton(TaxPayerCalculationState calcData, decimal taxableIncomeCanton)
    {
        return Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.RatedefIncomeCanton, taxableIncomeCanton);
    }

    private decimal GetRatedefAssets(TaxPayerCalculationState calcData, decimal taxableAssets)
    {
        return Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.RatedefAssets, taxableAssets);
    }

    /// <summary>
    /// Sums AssetReduced over the asset details whose key matches the business flag, across all
    /// asset types. An empty set gives zero.
    /// </summary>
    private decimal GetPrivilegedAssets(TaxPayerCalculationState calcData, bool isBusiness)
    {
        return calcData.AssetDetails.Where(x => x.Key.IsBusinessAsset == isBusiness).Sum(x => x.Value.AssetReduced);
    }

    private decimal GetPrivilegedTotalAssets(decimal privilegedAssets, TaxPayerCalculationState calcData)
    {
        return Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.PrivilegedAssets, privilegedAssets);
    }

    /// <summary>
    /// Unlike the cantonal and federal variants below, this sums the raw Income of the asset key
    /// rather than a computed result value, and only for participations.
    /// </summary>
    private decimal GetParticipationIncome(TaxPayerCalculationState calcData, bool isBusiness)
    {
        return calcData.AssetDetails.Where(x => x.Key.IsBusinessAsset == isBusiness && x.Key.AssetType == AssetType.Participation).Sum(x => x.Key.Income);
    }

    private decimal GetPrivilegedIncomeCanton(TaxPayerCalculationState calcData, bool isBusiness)
    {
        return calcData.AssetDetails.Where(x => x.Key.IsBusinessAsset == isBusiness).Sum(x => x.Value.IncomeReducedCanton);
    }

    /// <summary>
    /// Swaps the argument order of the shared helper, so the override comes first in that call and
    /// the calculated value second.
    /// </summary>
    private decimal GetValueFromOverriddenOrCalculated(decimal calculatedValue, decimal? overriddenValue)
    {
        return Utilities.GetValueFromOverriddenOrDefaultValue(overriddenValue, calculatedValue);
    }

    private decimal GetPrivilegedIncomeFederal(TaxPayerCalculationState calcData, bool isBusiness)
    {
        return calcData.AssetDetails.Where(x => x.Key.IsBusinessAsset == isBusiness).Sum(x => x.Value.IncomeReducedFederal);
    }

    /// <summary>
    /// Sums the cantonal income from the computed detail value of participation assets that match
    /// the business flag.
    /// </summary>
    private decimal GetParticipationIncomeCanton(TaxPayerCalculationState calcData, bool isBusiness)
    {
        return calcData.AssetDetails.Where(x => x.Key.IsBusinessAsset == isBusiness && x.Key.AssetType == AssetType.Participation).Sum(x => x.Value.IncomeCanton);
    }

    private decimal GetParticipationIncomeFederal(TaxPayerCalculationState calcData, bool isBusiness)
    {
        return calcData.AssetDetails.Where(x => x.Key.IsBusinessAsset == isBusiness && x.Key.AssetType == AssetType.Participation).Sum(x => x.Value.IncomeFederal);
    }

    /// <summary>
    /// Returns null unless the SecondaryIncome special field exists. Otherwise it computes an
    /// income for the leading person and one for the second person on the main domicile, and keeps
    /// the lower one.
    /// </summary>
    private decimal? CalculateSecondIncome(TaxPayerCalculationState calcData)
    {
        if (TaxWrapper.Instance.HasSpecialField(calcData.AssetYear, calcData.Canton, SpecialFieldType.SecondaryIncome) == false)
        {
            return null;
        }

        // Single throws unless exactly one domicile is flagged as the main tax domicile and
        // exactly one result carries its Id.
        IncomeDomicile mainDomicile = calcData.TaxPayer.Domiciles.Single(x => x.IsMainTaxDomicile);
        DetailPurchaseResult purchaseResult = calcData.TaxPayerResult.DomicileResults.Single(x => x.DomicileId == mainDomicile.Id).DetailResult.PurchaseResult;

        Collection<IncomeDetailBusiness> businessDetails = new Collection<IncomeDetailBusiness>();
        // Business details from every domicile are gathered into one collection, so each person's
        // business profit covers all domiciles. The purchase data comes only from the main
        // domicile.
        ForEachAction.ForEach(calcData.TaxPayer.Domiciles, domicile => CollectionExtensions.AddRange(businessDetails, domicile.IncomeDetails.Business));

        decimal decBusinessProfitLeading = IncomeTaxCalculator.SumBusinessProfit(TargetPersonType.Leading, businessDetails);
        decimal decBusinessProfitSecond = IncomeTaxCalculator.SumBusinessProfit(TargetPersonType.Second, businessDetails);

        // Each person's income combines net income, cantonal occupational expenses, business
        // profit and other income through SumNonNegativeTotal.
        decimal decLeadIncome = IncomeTaxCalculator.SumNonNegativeTotal(purchaseResult.NetIncomeLeading, purchaseResult.OccupationalExpensesTotalCantonLeading, decBusinessProfitLeading, mainDomicile.IncomeDetails.Purchase.OtherIncomeLeading);
        decimal decSecondIncome = IncomeTaxCalculator.SumNonNegativeTotal(purchaseResult.NetIncomeSecond, purchaseResult.OccupationalExpensesTotalCantonSecond, decBusinessProfitSecond, mainDomicile.IncomeDetails.Purchase.OtherIncomeSecond);

        // For example, a leading income of 90000 and a second income of 40000 give 40000 as the
        // second income.
        decimal decLowerIncome = this.GetLowerTaxableValue(decLeadIncome, decSecondIncome);
        return Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.SecondIncome, decLowerIncome);
    }

    /// <summary>
    /// Returns null without the PureIncome special field. Otherwise it sums PureIncomeCanton over
    /// all domicile results of the taxpayer, not only the current domicile.
    /// </summary>
    private decimal? CalculateNetIncome(TaxPayerCalculationState calcData)
    {
        if (TaxWrapper.Instance.HasSpecialField(calcData.AssetYear, calcData.Canton, SpecialFieldType.PureIncome) == false)
        {
            return null;
        }

        decimal decNetIncome = calcData.TaxPayerResult.DomicileResults.Sum(x => x.DetailResult.PureIncomeCanton);
        return Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.NetIncome, decNetIncome);
    }

    /// <summary>
    /// Returns null without the RebateGe special field. The rebate is looked up from the asset
    /// year, domicile year, second income and period months. If the lookup yields no value, the
    /// stored RebateGe is returned as it is, possibly null.
    /// </summary>
    private decimal? CalculateRebateGe(TaxPayerCalculationState calcData, decimal? decSecondIncome)
    {
        if (TaxWrapper.Instance.HasSpecialField(calcData.AssetYear, calcData.Canton, SpecialFieldType.RebateGe) == false)
        {
            return null;
        }

        decimal? decRebateGe = TaxWrapper.Instance.GetRebateGe(calcData.AssetYear, calcData.DomicileYear, decSecondIncome, calcData.PeriodMonths);
        if (decRebateGe.HasValue)
        {
            return Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.RebateGe, decRebateGe.Value);
        }

        return calcData.TaxableValue.RebateGe;
    }

    /// <summary>
    /// Returns null without the NetProfitReducedType special field or when the current domicile has
    /// no detail result. It adds pure income over all domiciles to this domicile's social deduction
    /// and various expenses, then subtracts the insurance premium deductions.
    /// </summary>
    private decimal? CalculateNetIncomeDeducted(TaxPayerCalculationState calcData)
    {
        if (TaxWrapper.Instance.HasSpecialField(calcData.AssetYear, calcData.Canton, SpecialFieldType.NetProfitReducedType) == false)
        {
            return null;
        }

        IncomeDetailResult detail = calcData.DomicileResult.DetailResult;

        if (detail == null)
        {
            return null;
        }

        decimal decNetIncomeDeducted = calcData.TaxPayerResult.DomicileResults.Sum(x => x.DetailResult.PureIncomeCanton)
                            + detail.SocialDeductionCanton
                            + detail.VariousResult.VariousExpensesTotalCanton;

        // HealthInsurancePrimesCanton is nullable, so a null health premium makes this lifted sum
        // null, and then nothing is subtracted at all. For example, with pure income 100000,
        // social -8000, various -2000 and premiums -3000 and -1000, the result is 100000 - 8000 -
        // 2000 + 4000 = 94000.
        decimal? decRelevantSocDeductions = detail.DeductionInsurancePrimesCanton + detail.VariousResult.HealthInsurancePrimesCanton;
        decNetIncomeDeducted += decRelevantSocDeductions.GetValueOrDefault() * -1;

        return Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.NetIncomeDeducted, decNetIncomeDeducted);
    }

    /// <summary>
    /// Does nothing without the InvestmentIncome special field. Otherwise it writes both the raw
    /// total and the total passed through the override helper into the result.
    /// </summary>
    private void CalculateInvestmentIncome(IncomeTaxableValueResult taxableIAResult, TaxPayerCalculationState calcData)
    {
        if (TaxWrapper.Instance.HasSpecialField(calcData.AssetYear, calcData.Canton, SpecialFieldType.InvestmentIncome) == false)
        {
            return;
        }

        decimal decInvestmentIncome = decimal.Zero;
        List<int> domicileIds = new List<int>();
        IEnumerable<int> relevantDomicileIds;

        // For LU, only domiciles located in LU count. For every other canton, all of the
        // taxpayer's domiciles count.
        if (calcData.Canton != CantonType.LU)
        {
            relevantDomicileIds = calcData.TaxPayer.Domiciles.Select(x => x.Id);
        }
        else
        {
            relevantDomicileIds = calcData.TaxPayer.Domiciles.Where(x => x.DomicileData.Canton == CantonType.LU).Select(x => x.Id);
        }

        domicileIds.AddRange(relevantDomicileIds);

        decimal decBusinessReturn = decimal.Zero;
        decimal decRealEstateReturn = decimal.Zero;
        decimal decAssetReturn = decimal.Zero;
        decimal decMaximum = decimal.Zero;

        foreach (IncomeDomicileResult domicileResult in calcData.TaxPayerResult.DomicileResults)
        {
            if (domicileIds.Contains(domicileResult.DomicileId) == false)
            {
                continue;
            }

            // Single throws if no domicile or more than one domicile has the result's DomicileId.
            IncomeDomicile domicile = calcData.TaxPayer.Domiciles.Single(x => x.Id == domicileResult.DomicileId);

            // Per domicile, this adds asset income less asset costs, plus the cantonal totals of
            // the debt and real estate results.
            decInvestmentIncome += domicile.IncomeDetails.Assets.Sum(x => x.Income)
                                   + domicile.IncomeDetails.Assets.Sum(x => x.Costs) * -1
                                   + domicileResult.DetailResult.DebtResults.Sum(x => x.TotalIncomeCanton)
                                   + domicileResult.DetailResult.RealEstateResults.Sum(x => x.TotalIncomeCanton);

            // The rate is read for the domicile's own canton and applies to business real estate
            // and business assets.
            decimal decRate = TaxWrapper.Instance.GetRateOfReturnOnEquity(calcData.AssetYear, domicile.DomicileData.Canton);

            // These returns are accumulated over all relevant domiciles. Business results use
            // their own rate on assets plus outside capital, real estate uses the taxable value
            // less the mortgage, and business assets use their value. decMaximum sums business
            // profit.
            decBusinessReturn += domicileResult.DetailResult.BusinessResults.Sum(x => (x.Assets + x.OutsideCapital) * x.RateOfReturnOnEquity);
            decRealEstateReturn += domicile.IncomeDetails.RealEstates.Where(x => x.IsBusiness).Sum(x => (x.TaxablePropertyValue - x.Mortgage) * decRate);
            decAssetReturn += domicile.IncomeDetails.Assets.Where(x => x.IsBusinessAsset).Sum(x => x.Value * decRate);
            decMaximum += domicile.IncomeDetails.Business.Sum(x => x.Profit);
        }

        // The combined return is capped at total business profit. For example, returns of 12000 +
        // 3000 + 1000 = 16000 against a profit of 10000 add 10000.
        decInvestmentIncome += Math.Min(decBusinessReturn + decRealEstateReturn + decAssetReturn, decMaximum);

        decimal decSurchargeDebtInterests;
        // The debt interest surcharge comes from TaxRepartitionCalculator under repartition.
        // Otherwise it is the sum of the cantonal surcharges over all domicile results.
        if (IACalculator.HasRepartition(calcData.TaxPayer) == true)
        {
            decSurchargeDebtInterests = TaxRepartitionCalculator.SumSurchargeOnDebts(calcData.TaxPayerResult);
        }
        else
        {
            decSurchargeDebtInterests = calcData.TaxPayerResult.DomicileResults.Sum(x => x.DetailResult.SurchargeDebtInterestsCanton);
        }

        decimal total = decInvestmentIncome + decSurchargeDebtInterests;

        taxableIAResult.CalculatedInvestmentIncome = total;
        taxableIAResult.InvestmentIncome = Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.InvestmentIncome, total);
    }

    /// <summary>
    /// Returns null without the SocialDeductions special field. Otherwise it turns the current
    /// domicile's negative deduction amounts into a positive total by negating each one.
    /// </summary>
    private decimal? CalculateSocialDeductions(TaxPayerCalculationState calcData)
    {
        if (TaxWrapper.Instance.HasSpecialField(calcData.AssetYear, calcData.Canton, SpecialFieldType.SocialDeductions) == false)
        {
            return null;
        }

        IncomeDetailResult detail = calcData.DomicileResult.DetailResult;

        // Only the social deduction is floored. For example, -6000 becomes 6000 and +500 becomes
        // 0, while the other items below are negated without a floor.
        decimal decSocialDeductionCanton = Math.Max(decimal.Zero, detail.SocialDeductionCanton * -1);

        decimal decSocialDeductions = decSocialDeductionCanton
                                + (detail.VariousResult.DonationsCharityCanton * -1)
                                + (detail.VariousResult.DonationsPoliticalPartiesCanton * -1)
                                + (detail.VariousResult.HealthExpensesCanton * -1)
                                + (detail.VariousResult.HandicapExpensesCanton * -1)
                                + (detail.VariousResult.AlimoniesPayedCanton * -1)
                                + (detail.VariousResult.AssistancePayedCanton * -1)
                                + (calcData.Domicile.IncomeDetails.Various.CareOfInfantsCanton * -1);

        decimal? decSocialDeductionsHealth = detail.VariousResult.HealthInsurancePrimesCanton;

        // A null health insurance premium counts as zero here, and the deduction of insurance
        // premiums is still added.
        decSocialDeductions += decSocialDeductionsHealth.GetValueOrDefault() * -1 + (detail.DeductionInsurancePrimesCanton * -1);

        return Utilities.GetValueFromOverriddenOrDefaultValue(calcData.TaxableValue.TotalSocialDeductions, decSocialDeductions);
    }

    /// <summary>
    /// Returns the smaller of two values. If only one is present, that value is returned, and if
    /// neither is present, zero is returned. Equal values return valueB. For example, (40000,
    /// 90000) gives 40000 and (null, 5) gives 5.
    /// </summary>
    private decimal GetLowerTaxableValue(decimal? valueA, decimal? valueB)
    {
        if (valueA.HasValue && valueB.HasValue && valueA.Value < valueB.Value)
        {
            return valueA.Value;
        }

        if (valueA.HasValue && valueB.HasValue == false)
        {
            return valueA.Value;
        }

        if (valueB.HasValue)
        {
            return valueB.Value;
        }

        return decimal.Zero;
    }
}
