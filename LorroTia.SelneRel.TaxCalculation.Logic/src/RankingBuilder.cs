/*
 * Ranks the income and asset tax of one domicile across several cantons. BuildRanking finds the
 * domicile with GetDomicile and calculates the unchanged variant once for the summary values. For
 * each requested canton it then rewrites that domicile's canton and municipality in place,
 * recalculates the variant, and turns the result into a calculation parameter with
 * CreateCalcParams. The parameters go to the tax wrapper in one batch, and SetInitialValues fills
 * the summary from the initial calculation. Because the domicile object is shared by every
 * calculation, its original canton and municipality are saved first and written back before
 * returning.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

/// <summary>
/// Ranking of Income and Assets tax
/// </summary>
internal static class RankingBuilder
{
    /// <summary>
    /// The parameter must be a RankingParameter, because the canton list is read through that type.
    /// The returned result holds one step result per entry in Cantons, plus summary values taken
    /// from the unchanged variant.
    /// </summary>
    public static IARankingResult BuildRanking(IARankingParameter parameter)
    {
        // read values from taxpayers
        var domicile = GetDomicile(parameter);

        // Backup
        var backupCanton = domicile.DomicileData.Canton;
        // IACalculator reads the location from parameter.Variant, which contains this same
        // domicile object, so these values are the only copy of the real location while the loop
        // overwrites it.
        var backupMunipality = domicile.DomicileData.Municipality;

        // get initial values (compliant variant)
        var initialIncomeVariant = IACalculator.Calculate(parameter.Variant);

        // Entries are added in the order of the Cantons collection, which is the order the batch
        // calculation receives them.
        var inputList = new Collection<IACalculationParameter>();
        // make one ranking entry per canton
        foreach (var canton in (parameter as RankingParameter).Cantons)
        {
            var isInitialMunicipality = false;
            // Example: the domicile is in canton A, municipality M, and Cantons is {A, B}. The
            // entry for A uses M and is flagged as initial; the entry for B uses B's principal
            // city for the variant's year.
            if (canton == backupCanton)
            {
                // The saved pair is written back because an earlier iteration may already have
                // replaced it with another canton's values.
                domicile.DomicileData.Canton = backupCanton;
                domicile.DomicileData.Municipality = backupMunipality;
                isInitialMunicipality = true;
            }
            else
            {
                domicile.DomicileData.Canton = canton;
                domicile.DomicileData.Municipality = CommonLogic.GetPrincipalCity(canton, parameter.Variant.Year);
            }
            // calculate the variant for this municipality
            var variantResult = IACalculator.Calculate(parameter.Variant);
            var inputParams = CreateCalcParams(parameter, variantResult, domicile, isInitialMunicipality);
            inputList.Add(inputParams);
        }
        var instance = TaxWrapper.Instance;
        // All canton entries are calculated in one wrapper call; the helper then marks the lowest
        // and most expensive municipality among the returned results.
        var rankingResult0 = instance.CalculateIncomeAssetRanking(inputList);
        RankingHelper.SetLowestAndMostExpensiveMunicipality(rankingResult0);
        var rankingResult = new IARankingResult();
        // The summary comes from the calculation made before any location was changed, not from a
        // per-canton result.
        SetInitialValues(initialIncomeVariant, rankingResult, parameter);
        rankingResult.StepResults.AddRange(rankingResult0);

        // restore
        domicile.DomicileData.Canton = backupCanton;
        domicile.DomicileData.Municipality = backupMunipality;
        return rankingResult;
    }

    /// <summary>
    /// Single throws if no tax payer result, or more than one, contains the requested domicile id.
    /// NetAssets is left unset when there is no detail result, and IsDetailEmpty records that case.
    /// A missing cantonal tariff raises ArgumentNullException.
    /// </summary>
    private static void SetInitialValues(IncomeVariantResult initialResult, IARankingResult iaRankingResult, IARankingParameter parameter)
    {
        // determines the tax payer result that holds the domicile result referring to parameter.DomicileId
        var initialTaxPayerResult = initialResult.TaxPayerResults.Single(incomeTaxPayerResult => incomeTaxPayerResult.DomicileResults.Any(incomeDomiResult => incomeDomiResult.DomicileId == parameter.DomicileId));

        // refers to the parameter.DomicileId
        var initialDomicileResult = initialTaxPayerResult.DomicileResults.Single(incomeDomiResult => incomeDomiResult.DomicileId == parameter.DomicileId);

        iaRankingResult.TaxYear = parameter.Variant.Year;

        iaRankingResult.DenominationLeading = initialTaxPayerResult.DenominationLeading;
        iaRankingResult.DenominationSecond = initialTaxPayerResult.DenominationSecond;
        iaRankingResult.ChildrenCount = initialTaxPayerResult.ChildrenCount;
        if (initialDomicileResult.DetailResult != null)
        {
            iaRankingResult.NetAssets = initialDomicileResult.DetailResult.NetAssets;
        }
        if (initialDomicileResult.TariffCanton == null)
        {
            throw new ArgumentNullException();
        }
        iaRankingResult.Tariff = initialDomicileResult.TariffCanton.Value;
        iaRankingResult.TaxableIncomeFederation = initialDomicileResult.TaxableValueResult.TaxableIncomeFederation;
        iaRankingResult.TaxableIncomeCanton = initialDomicileResult.TaxableValueResult.TaxableIncomeCanton;
        iaRankingResult.TaxableAssets = initialDomicileResult.TaxableValueResult.TaxableAssets;
        iaRankingResult.IsDetailEmpty = initialDomicileResult.DetailResult == null;
        iaRankingResult.NetIncome = initialDomicileResult.TaxableValueResult.NetIncome;
        iaRankingResult.Partnership = initialResult.Partnership;
    }

    /// <summary>
    /// Gets the domicile the operation is done on
    /// </summary>
    private static IncomeDomicile GetDomicile(IARankingParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");

        // The leading tax payer is searched first and the second tax payer only if nothing
        // matched. SingleOrDefault throws if one tax payer has two domiciles with the same id.
        var domicile = parameter.Variant.TaxPayerLeading.Domiciles.SingleOrDefault(s => s.Id == parameter.DomicileId);
        if (domicile == null)
        {
            if (parameter.Variant.TaxPayerSecond != null)
            {
                domicile = parameter.Variant.TaxPayerSecond.Domiciles.SingleOrDefault(s => s.Id == parameter.DomicileId);
            }
        }

        // A domicile id found in neither tax payer is reported as an ArgumentNullException on the
        // parameter.
        if (domicile == null)
            throw new ArgumentNullException("parameter");

        return domicile;
    }

    /// <summary>
    /// Creates the input parameters from the parameters given by User
    /// </summary>
    private static IACalculationParameter CreateCalcParams(IARankingParameter parameter, IncomeVariantResult variantResult, IncomeDomicile domicile, bool isInitialMunicipality)
    {
        // The matching domicile result is located the same way as in SetInitialValues, but in the
        // result calculated for the current canton.
        var taxPayerResult = variantResult.TaxPayerResults.Single(s => s.DomicileResults.Any(d => d.DomicileId == domicile.Id));
        var taxPayerDomicileResult = taxPayerResult.DomicileResults.Single(s => s.DomicileId == domicile.Id);

        // Any tax payer id other than the leading one resolves to the second tax payer.
        var taxPayer = parameter.Variant.TaxPayerLeading.Id == taxPayerResult.TaxPayerId 
            ? parameter.Variant.TaxPayerLeading 
            : parameter.Variant.TaxPayerSecond;

        var numPersons = FamilyCalculator.GetNumberPersons(taxPayer.AssignedPersons);

        // Canton and Municipality are read from the domicile as the loop has just set them. Most
        // other amounts come from the calculated taxable values for that location.
        var inputParams = new IACalculationParameter
        {
            TaxYear = parameter.Variant.Year,
            TaxableAssets = taxPayerDomicileResult.TaxableValueResult.TaxableAssets, 
            TaxableIcomeFederation = taxPayerDomicileResult.TaxableValueResult.TaxableIncomeFederation,
            TaxableIncomeCanton = taxPayerDomicileResult.TaxableValueResult.TaxableIncomeCanton,
            TotalSocialDeductions = taxPayerDomicileResult.TaxableValueResult.TotalSocialDeductions,
            WithTentatives = false,
            AllowOutOfRange = true, 
            Canton = domicile.DomicileData.Canton,
            Denomination = taxPayerResult.DenominationLeading, 
            DenominationSpouse = taxPayerResult.DenominationSecond,
            IncomeSecondEarner = taxPayerDomicileResult.TaxableValueResult.SecondIncome,
            InvestmentIncome = taxPayerDomicileResult.TaxableValueResult.InvestmentIncome,
            IsInitialMunicipality = isInitialMunicipality,
            Municipality = domicile.DomicileData.Municipality,
            NetIncome = taxPayerDomicileResult.TaxableValueResult.NetIncome,
            NumChildren = taxPayerResult.ChildrenCount,
            NumDays = taxPayerDomicileResult.PeriodLength,
            NumPersons = numPersons,
            PrivilegedDividend = taxPayerDomicileResult.TaxableValueResult.PrivilegedDividend,
            PrivilegedAssets = taxPayerDomicileResult.TaxableValueResult.PrivilegedTotalAssets,
            PrivilegedCanton = taxPayerDomicileResult.TaxableValueResult.PrivilegedIncomeTotalCanton,
            PrivilegedFederation = taxPayerDomicileResult.TaxableValueResult.PrivilegedIncomeTotalFederation,
            RateDefAssets = taxPayerDomicileResult.TaxableValueResult.RatedefAssets,
            RateDefIncomeCanton = taxPayerDomicileResult.TaxableValueResult.RatedefIncomeCanton,
            RateDefIncomeFederation = taxPayerDomicileResult.TaxableValueResult.RatedefIncomeFederation,
            RebateGe = taxPayerDomicileResult.TaxableValueResult.RebateGe,
            IncomeMovableProperty = taxPayerDomicileResult.TaxableValueResult.MovablePropertyIncome
        };

        // A missing cantonal tariff raises ArgumentNullException.
        if (taxPayerDomicileResult.TariffCanton == null)
        {
            throw new ArgumentNullException();
        }
        inputParams.TariffType = taxPayerDomicileResult.TariffCanton.Value;
        // The federal tariff is taken per tax payer, while the cantonal tariff above is taken per
        // domicile result.
        inputParams.TariffTypeFederation = taxPayerResult.TariffFederation;
        inputParams.ParishLeading = domicile.DomicileData.ParishLeading;
        inputParams.ParishSecond = domicile.DomicileData.ParishSecond;
        // DiffAmount is taken from the domicile's own taxable values rather than from the
        // calculated result.
        inputParams.DiffAmount = domicile.TaxableValues.DiffAmountAssets;
        return inputParams;
    }
}
