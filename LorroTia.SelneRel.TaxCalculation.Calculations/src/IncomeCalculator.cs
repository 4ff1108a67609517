/*
 * Computes the income, deduction and wealth figures for one domicile of a tax payer.
 * BuildIncomeResult handles the main tax domicile and BuildTaxPayerResult handles any other
 * domicile. Each turns the domicile's purchase details into a purchase result and hands it to
 * Execute. Execute runs each group of income details (pensions, various, assets, debts, real
 * estate, corrections, business, third-party child care) through its own calculator, then sums the
 * parts into cantonal, federal, corrected and asset totals. It packs all of it into one
 * DetailCalculationContext. A secondary domicile needs the main domicile's purchase result, which
 * the main domicile's context carries as PurchaseResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;

/// <summary>
/// Holds no fields and creates a new helper calculator for each step, so the results depend only on
/// the arguments of each call.
/// </summary>
internal class IncomeCalculator
{
    /// <summary>
    /// Rejects null totals, context and main purchase result, then delegates to a fresh
    /// IncomeDetailCalculator. The purchase detail and both birth dates are passed on unchecked and
    /// may be null.
    /// </summary>
    public IncomeDetailResult CalculateIncomeDetail(TaxAmountTotals totalValues, DetailCalculationContext domicileParameter, DetailPurchaseResult mainDomicilePurchaseResult, IncomeDetailPurchase incomeDetailPurchase, bool isJointTaxation, DateTime? birthDateLeading, DateTime? birthDateSecond)
    {
        if (totalValues == null)
            throw new ArgumentNullException("totalValues"); 
        if (domicileParameter == null)
            throw new ArgumentNullException("domicileParameter"); 
        if (mainDomicilePurchaseResult == null)
            throw new ArgumentNullException("mainDomicilePurchaseResult");

        var detailBaseCalculation = new IncomeDetailCalculator();

        return detailBaseCalculation.CalculateIncomeDetail(totalValues, domicileParameter, mainDomicilePurchaseResult, incomeDetailPurchase, isJointTaxation, birthDateLeading, birthDateSecond);
    }


    /// <summary>
    /// Only valid for the main tax domicile. Its own purchase result also serves as the "main"
    /// purchase result, because no other domicile exists to supply one.
    /// </summary>
    public DetailCalculationContext BuildIncomeResult(IncomeDomicile domicile,
        IncomeVariantResult variantResult, IncomeVariant incomeVariant,
        IntermediateIncomeTaxPayerResult intermediateIncomeTaxPayerResult, 
        DecimalPair incomeTaxPayerCalculation)
    {
        // A secondary domicile must go through BuildTaxPayerResult instead. A null domicile fails
        // here with a NullReferenceException before any other check.
        if (!domicile.IsMainTaxDomicile)
            throw new ArgumentException();
        // For the main domicile, missing income details are an error. BuildTaxPayerResult returns
        // null in the same case.
        if (domicile.IncomeDetails == null)
            throw new ArgumentNullException("domicile");

        // A domicile counts as foreign whenever its Country has a value. This flag is passed to
        // every calculator.
        var mainDetailPurchaseResult = TransformDetailPurchase(domicile.IncomeDetails, domicile.IncomeDetails.Purchase, domicile.IncomeDetails.Various,
            domicile.DomicileData.Canton, variantResult.Partnership, incomeVariant.Year, domicile.DomicileData.Country.HasValue);

        // The same purchase result is passed twice, as the domicile's own result and as the main
        // domicile's result.
        return Execute(domicile, variantResult, incomeVariant, intermediateIncomeTaxPayerResult,
            mainDetailPurchaseResult, mainDetailPurchaseResult, incomeTaxPayerCalculation);
    }

    /// <summary>
    /// Only valid for a secondary domicile. The caller supplies the main domicile's purchase
    /// result, for example the PurchaseResult of the context built by BuildIncomeResult.
    /// </summary>
    public DetailCalculationContext BuildTaxPayerResult(IncomeDomicile domicile, IncomeVariantResult variantResult, IncomeVariant incomeVariant, 
        IntermediateIncomeTaxPayerResult intermediateIncomeTaxPayerResult, 
        DetailPurchaseResult mainDetailPurchaseResult, DecimalPair incomeTaxPayerCalculation)
    {
        if (domicile.IsMainTaxDomicile)
            throw new ArgumentException();

        // A secondary domicile without income details yields null, not an empty context, so
        // callers must check for null.
        if (domicile.IncomeDetails == null)
            return null;

        var detailPurchaseResult =
            TransformDetailPurchase(domicile.IncomeDetails, domicile.IncomeDetails.Purchase,
                domicile.IncomeDetails.Various, domicile.DomicileData.Canton, variantResult.Partnership,
                incomeVariant.Year, domicile.DomicileData.Country.HasValue);
        // The main purchase result is only used by the various-income calculation, where it
        // becomes SecondPurchaseResult.
        return Execute(domicile, variantResult, incomeVariant, intermediateIncomeTaxPayerResult,
                       detailPurchaseResult, mainDetailPurchaseResult, incomeTaxPayerCalculation);
    }

    /// <summary>
    /// Builds every partial result and then the totals. The order matters: the real estate share is
    /// needed by both the debt and real estate calculations. Debt and real estate results must
    /// exist before the interest surcharges can be computed.
    /// </summary>
    private DetailCalculationContext Execute(IncomeDomicile domicile, IncomeVariantResult variantResult, IncomeVariant incomeVariant, IntermediateIncomeTaxPayerResult intermediateIncomeTaxPayerResult,
                                      DetailPurchaseResult detailPurchaseResult, DetailPurchaseResult mainDetailPurchaseResult, DecimalPair incomeTaxPayerCalculation)
    {
        var partnership = variantResult.Partnership;
        var isForeign = domicile.DomicileData.Country.HasValue;

        // A null Pensions detail throws here. That check also guarantees that CountOasiPensions
        // further down gets a non-null detail.
        var pensionResult = CalculatePensions(domicile.IncomeDetails.Pensions, isForeign);
        var variousResult = CalculateVarious(intermediateIncomeTaxPayerResult.TaxPayer, mainDetailPurchaseResult,
            domicile, detailPurchaseResult, partnership, incomeVariant.Year, isForeign);
        var canton = domicile.DomicileData.Canton;
        // ToList evaluates each LINQ query once. Without it, every later Sum would re-run the
        // calculators for every entry. A null collection makes Select throw, and a null entry
        // makes the helper throw.
        var assetsResult = domicile.IncomeDetails.Assets.Select(x => CalculateAsset(x, canton, incomeVariant.Year, isForeign)).ToList();
        // The share is derived from all domestic domiciles of the tax payer, not only from this
        // domicile.
        var realEstateShare = CalculateRealEstateShare(intermediateIncomeTaxPayerResult.TaxPayer, incomeVariant.Year);
        var debtResult = domicile.IncomeDetails.Debts.Select(x => CalculateDebt(x, realEstateShare, isForeign)).ToList();
        var realEstateResult = CalculateRealEstates(incomeVariant, partnership, domicile, isForeign, realEstateShare, incomeTaxPayerCalculation);
        var correctionResult = domicile.IncomeDetails.Corrections.Select(x => CalculateCorrections(x, isForeign)).ToList();
        var businessResult = domicile.IncomeDetails.Business.Select(x => CalculateBusiness(x, incomeVariant, domicile, isForeign)).ToList();
        // The result is 0, 1 or 2: one for each person with a positive OASI pension.
        var oasiPensionCount = CountOasiPensions(domicile.IncomeDetails.Pensions);

        var detailCalculator = new IncomeDetailCalculator();
        // Outside the branch below, the cantonal surcharge stays 0 and the federal one stays null.
        // Both totals treat these values as adding nothing.
        var surchargeDebtInterestsCanton = 0M;
        decimal? surchargeDebtInterestsFederal = null;

        // real estate taxation before abolition of the notional rental value
        if (TaxWrapper.Instance.GetYearOfAbolitionNotionalRentalValue() > incomeVariant.Year)
        {
            // Example: if the wrapper reports abolition year Y, the surcharges are computed for
            // tax years before Y and skipped from Y on.
            surchargeDebtInterestsCanton = detailCalculator.CalculateSurchargeDebtInterestsCanton(domicile.IncomeDetails, debtResult, realEstateResult, incomeVariant.Year);
            surchargeDebtInterestsFederal = detailCalculator.CalculateSurchargeDebtInterestsFederal(domicile.IncomeDetails, debtResult, realEstateResult, incomeVariant.Year, isForeign);
        }

        // The cantonal total is computed for foreign domiciles too. Only the federal total below
        // becomes null for them.
        var totalIncomeCanton = CalculateTotalIncomeCanton(domicile, variantResult, incomeVariant, intermediateIncomeTaxPayerResult,
            detailPurchaseResult, pensionResult, variousResult, assetsResult, debtResult, realEstateResult, businessResult,
            correctionResult, surchargeDebtInterestsCanton);
        // Null when the domicile is foreign.
        var totalIncomeFederal = CalculateTotalIncomeFederal(domicile, variantResult, incomeVariant, intermediateIncomeTaxPayerResult,
            detailPurchaseResult, pensionResult, variousResult, assetsResult, debtResult, realEstateResult, businessResult,
            correctionResult, surchargeDebtInterestsFederal);

        // Child care entries do not enter the income totals above, only the corrected cantonal
        // income below. Secondary and foreign domiciles get empty results for each entry.
        var thirdPartyChildCareResult = domicile.IncomeDetails.ThirdPartyChildCares.Select(x => CalculateThirdPartyChildCare(x, incomeVariant, domicile, isForeign)).ToList();

        // Wealth is a plain sum of every part's TotalAsset. No surcharges or insurance deductions
        // are involved.
        var totalAsset = CalculateTotalAsset(detailPurchaseResult, pensionResult, variousResult, assetsResult, debtResult, realEstateResult, businessResult, correctionResult);
        // Business profits per person are summed from the raw business entries, not from
        // businessResult.
        var businessProfitLeading = IncomeTaxCalculator.SumBusinessProfit(TargetPersonType.Leading, domicile.IncomeDetails.Business);
        var businessProfitSecond = IncomeTaxCalculator.SumBusinessProfit(TargetPersonType.Second, domicile.IncomeDetails.Business);
        var netIncomeLeading = detailPurchaseResult.NetIncomeLeading;
        var netIncomeSecond = detailPurchaseResult.NetIncomeSecond;
        var correctedIncomeCanton = CalculateCorrectedIncomeCanton(detailPurchaseResult, pensionResult, variousResult, assetsResult,
            debtResult, thirdPartyChildCareResult, realEstateResult, businessResult, correctionResult);

        // Collects every partial result and total into the returned context without further
        // arithmetic.
        return CreateResult(domicile, variantResult, incomeVariant, intermediateIncomeTaxPayerResult, detailPurchaseResult, canton,
            oasiPensionCount, assetsResult, correctionResult, debtResult, pensionResult, thirdPartyChildCareResult, realEstateResult,
            variousResult, businessResult, totalIncomeCanton, totalIncomeFederal, totalAsset, netIncomeLeading, netIncomeSecond,
            businessProfitLeading, businessProfitSecond, correctedIncomeCanton);
    }

    /// <summary>
    /// Only copies values into a new context. Consumers must read each value from the property it
    /// is assigned to here. For example, the cantonal total is in FinalIncome, the corrected
    /// cantonal income in FinalDeductions, the federal total in OverriddenAmount, the net incomes
    /// in ProvisionalIncome/ProvisionalDeductions, and the business profits in
    /// ProvisionalWealth/ProvisionalCredit.
    /// </summary>
    private static DetailCalculationContext CreateResult(IncomeDomicile domicile, IncomeVariantResult variantResult, IncomeVariant incomeVariant,
        IntermediateIncomeTaxPayerResult intermediateIncomeTaxPayerResult, DetailPurchaseResult detailPurchaseResult, CantonType canton,
        int oasiPensionCount, IEnumerable<DetailAssetsResult> assetsResult, IEnumerable<DetailCorrectionResult> correctionResult,
        IEnumerable<DetailDebtResult> debtResult, DetailPensionResult pensionResult, IEnumerable<DetailThirdPartyChildCareResult> thirdPartyChildCareResult,
        IEnumerable<DetailRealEstateResult> realEstateResult, DetailVariousResult variousResult, IEnumerable<DetailBusinessResult> businessResult,
        decimal totalIncomeCanton, decimal? totalIncomeFederal, decimal totalAsset, decimal netIncomeLeading, decimal netIncomeSecond,
        decimal businessProfitLeading, decimal businessProfitSecond, decimal correctedIncomeCanton)
    {
        return new DetailCalculationContext
        {
            IntermediateResult = intermediateIncomeTaxPayerResult,
            Partnership = variantResult.Partnership,
            Detail = domicile.IncomeDetails,
            Canton = canton,
            TaxYear = oasiPensionCount,
            Year = incomeVariant.Year,
            AssetsResults = assetsResult,
            CorrectionResults = correctionResult,
            DebtResults = debtResult,
            PensionResult = pensionResult,
            PurchaseResult = detailPurchaseResult,
            ThirdPartyChildCareResults = thirdPartyChildCareResult,
            RealEstateResults = realEstateResult,
            VariousResult = variousResult,
            BusinessResults = businessResult,
            CalculationDate = domicile.EndDate,
            FinalIncome = totalIncomeCanton,
            FinalDeductions = correctedIncomeCanton,
            OverriddenAmount = totalIncomeFederal,
            FinalWealth = totalAsset,
            ProvisionalIncome = netIncomeLeading,
            ProvisionalDeductions = netIncomeSecond,
            ProvisionalWealth = businessProfitLeading,
            ProvisionalCredit = businessProfitSecond
        };
    }

    /// <summary>
    /// Sums TotalAsset across the purchase, pension and various results and across every entry of
    /// the five collections. An empty collection contributes 0.
    /// </summary>
    private static decimal CalculateTotalAsset(DetailPurchaseResult purchaseResult, DetailPensionResult pensionResult, DetailVariousResult variousResult,
        IEnumerable<DetailAssetsResult> assetsResult, IEnumerable<DetailDebtResult> debtResult, IEnumerable<DetailRealEstateResult> realEstateResult,
        IEnumerable<DetailBusinessResult> businessResult, IEnumerable<DetailCorrectionResult> correctionResult)
    {
        return purchaseResult.TotalAsset + pensionResult.TotalAsset + variousResult.TotalAsset
               + assetsResult.Sum(x => x.TotalAsset)
               + debtResult.Sum(x => x.TotalAsset)
               + realEstateResult.Sum(x => x.TotalAsset)
               + businessResult.Sum(x => x.TotalAsset)
               + correctionResult.Sum(x => x.TotalAsset);
    }

    /// <summary>
    /// Adds each part's TotalIncomeFederal plus the surcharge, where a null surcharge counts as 0.
    /// For the main domicile it then subtracts the insurance deductions computed without a canton.
    /// </summary>
    private static decimal? CalculateTotalIncomeFederal(IncomeDomicile domicile, IncomeVariantResult variantResult, IncomeVariant incomeVariant,
        IntermediateIncomeTaxPayerResult intermediateIncomeTaxPayerResult, DetailPurchaseResult purchaseResult, DetailPensionResult pensionResult,
        DetailVariousResult variousResult, IEnumerable<DetailAssetsResult> assetsResult, IEnumerable<DetailDebtResult> debtResult,
        IEnumerable<DetailRealEstateResult> realEstateResult, IEnumerable<DetailBusinessResult> businessResult,
        IEnumerable<DetailCorrectionResult> correctionResult, decimal? surchargeDebtInterests)
    {
        // Foreign domiciles have no federal total at all.
        if (domicile.DomicileData.Country.HasValue)
            return null;

        var totalIncome = purchaseResult.TotalIncomeFederal + pensionResult.TotalIncomeFederal + variousResult.TotalIncomeFederal
                          + assetsResult.Sum(x => x.TotalIncomeFederal)
                          + debtResult.Sum(x => x.TotalIncomeFederal)
                          + realEstateResult.Sum(x => x.TotalIncomeFederal)
                          + businessResult.Sum(x => x.TotalIncomeFederal)
                          + correctionResult.Sum(x => x.TotalIncomeFederal)
                          + surchargeDebtInterests.GetValueOrDefault();

        if (domicile.IsMainTaxDomicile)
        {
            // The sum of SavingInterests over the asset results is what is passed as the
            // totalAssets argument.
            var totalAssets = assetsResult.Sum(x => x.SavingInterests);
            var result = CalculateDeductionInsurances(domicile, variantResult, incomeVariant, intermediateIncomeTaxPayerResult, variousResult,
                totalAssets, intermediateIncomeTaxPayerResult.TaxPayerResult.ChildrenCount, intermediateIncomeTaxPayerResult.ChildrenHalf, false);
            // The four deduction parts are summed and subtracted, with missing optional parts
            // counting as 0. Example: combined 1,000, savings interests 200, 3B null, health 500
            // lowers the total by 1,700.
            totalIncome += (result.CombinedDeduction + result.InterestsOnSavings.GetValueOrDefault() +
                    result.Primes3B.GetValueOrDefault() + result.PrimesHealthInsurance.GetValueOrDefault()) *
                -1;
        }

        return totalIncome;
    }

    /// <summary>
    /// Gathers the inputs for IncomeTaxCalculator.CreateInsuranceDeduction. withCanton decides
    /// whether the domicile's canton or null is passed, which is the only difference between the
    /// federal and cantonal deductions. The 3B payments of both persons are summed. A missing
    /// family or person yields null birth dates rather than an exception.
    /// </summary>
    private static DeductionInsurance CalculateDeductionInsurances(IncomeDomicile domicileParameter, IncomeVariantResult incomeVariantResult, IncomeVariant incomeVariant,
        IntermediateIncomeTaxPayerResult intermediateIncomeTaxPayerResult, DetailVariousResult variousResult, decimal totalAssets,
        int childrenCount, bool childrenHalf, bool withCanton = false)
    {
        return IncomeTaxCalculator.CreateInsuranceDeduction(
                       incomeVariant.Year,
                       withCanton ? domicileParameter.DomicileData.Canton : (CantonType?)null, 
                       incomeVariantResult.Partnership, 
                       variousResult.WithSocialDeduction, 
                       domicileParameter.IncomeDetails.Various.InsuranceDeductionsLumpsum,
                       domicileParameter.IncomeDetails.Various.Payment3BLeading + domicileParameter.IncomeDetails.Various.Payment3BSecond,
                       domicileParameter.IncomeDetails.Various.OtherInsurancePrimes,
                       domicileParameter.IncomeDetails.Various.HealthInsurancePrimes,
                       domicileParameter.IncomeDetails.Various.HealthInsurancePrimesReduction,
                       totalAssets, 
                       incomeVariant.Family?.PersonLeading?.DateOfBirth, 
                       incomeVariant.Family?.PersonSecond?.DateOfBirth,
                       intermediateIncomeTaxPayerResult.ChildParameters, 
                       domicileParameter.EndDate,
                       childrenCount,
                       childrenHalf);
    }

    /// <summary>
    /// Works like the federal total, but always returns a value, uses the non-null cantonal
    /// surcharge, and passes the canton into the insurance deduction.
    /// </summary>
    private static decimal CalculateTotalIncomeCanton(IncomeDomicile domicile, IncomeVariantResult variantResult, IncomeVariant incomeVariant,
        IntermediateIncomeTaxPayerResult intermediateIncomeTaxPayerResult, DetailPurchaseResult purchaseResult, DetailPensionResult pensionResult,
        DetailVariousResult variousResult, IEnumerable<DetailAssetsResult> assetsResult, IEnumerable<DetailDebtResult> debtResult,
        IEnumerable<DetailRealEstateResult> realEstateResult, IEnumerable<DetailBusinessResult> businessResult,
        IEnumerable<DetailCorrectionResult> correctionResult, decimal surchargeDebtInterests)
    {
        var totalIncomeCanton = purchaseResult.TotalIncomeCanton + pensionResult.TotalIncomeCanton + variousResult.TotalIncomeCanton
                                + assetsResult.Sum(x => x.TotalIncomeCanton)
                                + debtResult.Sum(x => x.TotalIncomeCanton)
                                + realEstateResult.Sum(x => x.TotalIncomeCanton)
                                + businessResult.Sum(x => x.TotalIncomeCanton)
                                + correctionResult.Sum(x => x.TotalIncomeCanton)
                                + surchargeDebtInterests;

        if (domicile.IsMainTaxDomicile)
        {
            var totalAssets = assetsResult.Sum(x => x.SavingInterests);
            var result = CalculateDeductionInsurances(domicile, variantResult, incomeVariant, intermediateIncomeTaxPayerResult, variousResult,
                totalAssets, intermediateIncomeTaxPayerResult.TaxPayerResult.ChildrenCount, intermediateIncomeTaxPayerResult.ChildrenHalf, true);
            // Example: a combined deduction of 2,000 and savings interests of 300, with no 3B or
            // health primes, lowers the cantonal total by 2,300.
            totalIncomeCanton += (result.CombinedDeduction + result.InterestsOnSavings.GetValueOrDefault() +
                    result.Primes3B.GetValueOrDefault() + result.PrimesHealthInsurance.GetValueOrDefault()) *
                -1;
        }

        return totalIncomeCanton;
    }

    /// <summary>
    /// Builds a cantonal income figure that leaves out debts and insurance deductions. Purchase
    /// income is taken net of occupational expenses and non-gainful OASI contributions, and
    /// pensions, received alimonies and received assistance are added.
    /// </summary>
    private static decimal CalculateCorrectedIncomeCanton(DetailPurchaseResult purchaseResult, DetailPensionResult pensionResult, DetailVariousResult variousResult,
        IEnumerable<DetailAssetsResult> assetsResult, IEnumerable<DetailDebtResult> debtResult, IEnumerable<DetailThirdPartyChildCareResult> thirdPartyChildCareResult,
        IEnumerable<DetailRealEstateResult> realEstateResult, IEnumerable<DetailBusinessResult> businessResult, IEnumerable<DetailCorrectionResult> correctionResult)
    {
        var income = purchaseResult.TotalIncomeCanton - purchaseResult.OccupationalExpensesTotalCantonLeading
                     - purchaseResult.OccupationalExpensesTotalCantonSecond - purchaseResult.OasiContributionsNonGainfulCanton
                     + pensionResult.TotalIncomeCanton + variousResult.AlimoniesReceivedCanton + variousResult.AssistanceReceivedCanton;

        // Real estate counts net of expenses, ground rent and mortgage interest. Corrections count
        // only when positive, so entries of +300 and -500 add 300. Child care expenses are added
        // as computed by their calculator.
        return income
               + assetsResult.Sum(x => x.TotalIncomeCanton)
               + realEstateResult.Sum(x => x.TotalIncomeCanton - x.ExpensesCanton - x.GroundRentCanton - x.MortgageInterestsCanton)
               + businessResult.Sum(x => x.TotalIncomeCanton)
               + correctionResult.Sum(x => Math.Max(0M, x.TotalIncomeCanton))
               + thirdPartyChildCareResult.Sum(x => x.ExpensesCanton);
    }

    /// <summary>
    /// Counts the two persons separately, so a pension of exactly 0 or a negative value does not
    /// count.
    /// </summary>
    private static int CountOasiPensions(IncomeDetailPension detail)
    {
        var count = 0;
        if (detail.OasiPensionLeading > 0)
            count++;
        if (detail.OasiPensionSecond > 0)
            count++;
        return count;
    }

    /// <summary>
    /// Wraps the purchase detail in a PurchaseCalculationInput together with canton, partnership
    /// and year. The parent detail is needed as well, since the purchase calculator receives it as
    /// ParentDetail.
    /// </summary>
    private DetailPurchaseResult TransformDetailPurchase(IncomeDetail incomeDetail, IncomeDetailPurchase detail, IncomeDetailVarious detailVarious,
        CantonType canton, PartnershipType partnership, int year, bool isForeign)
    {
        if (detail == null)
            throw new ArgumentNullException("detail");
        if (detailVarious == null)
            throw new ArgumentNullException("detailVarious");

        var parameter = new PurchaseCalculationInput
        {
            Partnership = partnership,
            Canton = canton,
            Detail = detail,
            Year = year,
            ParentDetail = incomeDetail
        };
        return new PurchaseResultCalculator().BuildPurchaseResult(parameter, isForeign);
    }

    /// <summary>
    /// Only the detail is set on the input. Canton and year are left at their defaults for the
    /// pension calculator.
    /// </summary>
    private DetailPensionResult CalculatePensions(IncomeDetailPension detail, bool isForeign)
    {
        if (detail == null)
            throw new ArgumentNullException("detail");

        var parameter = new TaxInputBase<IncomeDetailPension> { Detail = detail };
        return new PensionIncomeCalculator().BuildPensionResult(parameter, isForeign);
    }

    /// <summary>
    /// Needs both this domicile's purchase result and the main domicile's purchase result. For the
    /// main domicile both are the same object.
    /// </summary>
    private DetailVariousResult CalculateVarious(IncomeTaxPayer taxPayer, DetailPurchaseResult mainDetailPurchaseResult, IncomeDomicile domicile,
        DetailPurchaseResult detailPurchaseResult, PartnershipType partnership, int year, bool isForeign)
    {
        if (taxPayer == null)
            throw new ArgumentNullException("taxPayer");
        if (mainDetailPurchaseResult == null)
            throw new ArgumentNullException("mainDetailPurchaseResult");
        if (detailPurchaseResult == null)
            throw new ArgumentNullException("detailPurchaseResult");

        var parameter = new PurchaseDetailModel
        {
            Partnership = partnership,
            Canton = domicile.DomicileData.Canton,
            Detail = domicile.IncomeDetails.Various,
            PurchaseDetail = domicile.IncomeDetails.Purchase,
            PurchaseResult = detailPurchaseResult,
            Year = year,
            TaxPayer = taxPayer,
            SecondPurchaseResult = mainDetailPurchaseResult
        };
        return new VariousIncomeCalculator().CalculateVariousIncome(parameter, isForeign);
    }

    /// <summary>
    /// Also used by CalculateRealEstateShare to value the assets of every domestic domicile, not
    /// only the current one.
    /// </summary>
    private DetailAssetsResult CalculateAsset(IncomeDetailAsset detail, CantonType canton, int year, bool isForeign)
    {
        if (detail == null)
            throw new ArgumentNullException("detail");

        var parameter = new TaxInputBase<IncomeDetailAsset> { Canton = canton, Year = year, Detail = detail };
        return new IncomeAssetCalculator().CalculateAssetResult(parameter, isForeign);
    }

    /// <summary>
    /// Real estate results get the real estate share and the tax payer's income pair, and they
    /// return a list that Execute uses directly.
    /// </summary>
    private List<DetailRealEstateResult> CalculateRealEstates(IncomeVariant incomeVariant, PartnershipType partnership, IncomeDomicile domicile,
        bool isForeign, decimal realEstateShare, DecimalPair incomeTaxPayerCalculation)
    {
        return new CalculationUtility().CalculateRealEstateResults(incomeVariant, partnership, domicile, isForeign, realEstateShare, incomeTaxPayerCalculation);
    }

    /// <summary>
    /// Each correction entry is calculated on its own, with only the detail and the foreign flag.
    /// </summary>
    private DetailCorrectionResult CalculateCorrections(IncomeDetailCorrection detail, bool isForeign)
    {
        if (detail == null)
            throw new ArgumentNullException("detail");

        var parameter = new TaxInputBase<IncomeDetailCorrection> { Detail = detail };
        return new CorrectionIncomeCalculator().BuildCorrectionResult(parameter, isForeign);
    }

    /// <summary>
    /// The real estate share is passed on so the debt calculator can split debt between real estate
    /// and other wealth.
    /// </summary>
    private DetailDebtResult CalculateDebt(IncomeDetailDebt detail, decimal realEstateShare, bool isForeign)
    {
        if (detail == null)
            throw new ArgumentNullException("detail");

        var parameter = new TaxInputBase<IncomeDetailDebt> { Detail = detail };
        return new DebtIncomeCalculator().BuildDebtResult(parameter, realEstateShare, isForeign);
    }

    /// <summary>
    /// Only the main domestic domicile produces child care amounts.
    /// </summary>
    private static DetailThirdPartyChildCareResult CalculateThirdPartyChildCare(IncomeDetailThirdPartyChildCare detail, IncomeVariant incomeVariant,
        IncomeDomicile domicile, bool isForeign)
    {
        if (detail == null)
            throw new ArgumentNullException("detail");

        if (!domicile.IsMainTaxDomicile || isForeign)
            return new DetailThirdPartyChildCareResult();

        var children = incomeVariant.Family.Children;
        // If the children list is non-null, Single throws when no child or more than one child has
        // the detail's ChildId. If the list is null, the birth date falls back to today. A null
        // Family is not guarded and throws.
        var child = children?.Single(x => x.Id == detail.ChildId);
        var birthDate = child?.DateOfBirth;

        // The tax year goes into ChildOrder. A missing Responsibility is treated as Full.
        var parameter = new ChildParameterBase<IncomeDetailThirdPartyChildCare>
        {
            ChildDetail = detail,
            ChildOrder = incomeVariant.Year,
            BirthDate = birthDate ?? DateTime.Today,
            Canton = domicile.DomicileData.Canton,
            ChildAmount = detail.EffectiveCosts,
            Responsibility = detail.Responsibility.GetValueOrDefault(ChildrenResponsibilityType.Full)
        };
        return new ThirdPartyChildCareCalculator().CalculateThirdPartyChildCare(parameter);
    }

    /// <summary>
    /// The whole domicile is handed to the business calculator along with the detail and the year.
    /// </summary>
    private DetailBusinessResult CalculateBusiness(IncomeDetailBusiness detail, IncomeVariant incomeVariant, IncomeDomicile domicile, bool isForeign)
    {
        if (detail == null)
            throw new ArgumentNullException("detail");

        var parameter = new TaxInputBase<IncomeDetailBusiness> { Detail = detail, Year = incomeVariant.Year };
        return new IncomeBusinessCalculator().CalculateBusinessResult(parameter, domicile, isForeign);
    }

    /// <summary>
    /// Returns the fraction of domestic positive wealth made up by the non-owner-occupied part of
    /// the real estate. Before the abolition year it is fixed at 1.
    /// </summary>
    private decimal CalculateRealEstateShare(IncomeTaxPayer taxPayer, int year)
    {
        if (TaxWrapper.Instance.GetYearOfAbolitionNotionalRentalValue() > year)
            return 1;

        var realEstates = taxPayer.Domiciles
            .Where(x => !x.DomicileData.Country.HasValue)
            .SelectMany(x => x.IncomeDetails.RealEstates);
        // Negative property values are clamped to 0 so they cannot reduce the real estate value.
        var realEstateValue = realEstates.Sum(x => Math.Max(0M, x.TaxablePropertyValue));

        // Asset results are recomputed for every domestic domicile. isForeign is false for all of
        // them because of the filter, and negative asset totals are clamped to 0.
        var totalValue = taxPayer.Domiciles
                             .Where(x => !x.DomicileData.Country.HasValue)
                             .SelectMany(d => d.IncomeDetails.Assets.Select(x => CalculateAsset(x, d.DomicileData.Canton, year, d.DomicileData.Country.HasValue)))
                             .Sum(x => Math.Max(0M, x.TotalAsset))
                         + realEstateValue;

        // No positive wealth means a share of 0, which also avoids dividing by zero.
        if (totalValue == 0)
            return 0;

        // Example: a property worth 400,000 for which ResolveOverriddenValue returns 0.75, plus
        // assets of 100,000. The total is 500,000, the numerator is 400,000 × 0.25 = 100,000, and
        // the share is 0.2.
        return realEstates.Sum(x => Math.Max(0M, x.TaxablePropertyValue) *
                                    (1 - IncomeTaxCalculator.ResolveOverriddenValue(x.ShareOfPropertyOccupiedByOwner, x.RentalIncome)))
               / totalValue;
    }
}
