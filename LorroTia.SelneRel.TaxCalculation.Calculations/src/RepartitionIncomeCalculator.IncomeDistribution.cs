/*
 * Builds the income repartition figures for one tax payer. It first copies employment income,
 * occupational expenses and alimony from a single domicile's purchase and various results. It then
 * walks every domicile and adds up pensions, other income, business profits with debt interests
 * added back, property value gain corrections, dividends split into privileged and non-privileged
 * parts, and pillar payments. Each amount goes to the domicile's own RepartitionIncome and, as
 * cantonal and federal running totals, to the tax payer's RepartitionIncome; domiciles with a
 * country skip several federal items, and for pensions and other income give the cantonal figure
 * instead. Finally the category totals are combined into gainful employment and earned income
 * totals, each floored at zero, using delegates cached in DelegateCache and a fresh
 * DomicileParticipationContext per domicile.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using System;
using System.Collections.Generic;
using System.Linq;

#nullable disable
internal partial class RepartitionIncomeCalculator
{
  /// <summary>
  /// The employment, expense and alimony fields of the tax payer are assigned from domicileResult
  /// alone. The fields handled inside the loop are added with +=, so they build on whatever value
  /// taxPayerResult already holds. taxYear is used only to look up the participation thresholds.
  /// </summary>
  private void DistributeIncome(
    int taxYear,
    IncomeTaxPayerResult taxPayerResult,
    IncomeDomicileResult domicileResult,
    List<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> domicileResults)
  {
    // The matcher holds domicileResult so that its IsSameDomicileId method can serve as the
    // predicate for finding the matching entry in domicileResults further down.
    DomicileMatcher domicileMatcher = new DomicileMatcher();
    domicileMatcher.DomicileResultToMatch = domicileResult;
    // DomicileResultToMatch is domicileResult itself, so the statements writing through either
    // name change the same object. The leading net income comes from the purchase result, and both
    // tax payer figures are taken from this one value, so the cantonal and federal figures are
    // equal here.
    domicileMatcher.DomicileResultToMatch.DetailResult.RepartitionIncome.NetIncomeLeading = new Decimal?(domicileMatcher.DomicileResultToMatch.DetailResult.PurchaseResult.NetIncomeLeading);
    taxPayerResult.RepartitionIncome.NetIncomeLeadingCantonal = domicileMatcher.DomicileResultToMatch.DetailResult.RepartitionIncome.NetIncomeLeading.Value;
    taxPayerResult.RepartitionIncome.NetIncomeLeadingFederal = domicileResult.DetailResult.RepartitionIncome.NetIncomeLeading.Value;
    // Second-income net income follows the same pattern: one purchase figure feeds the domicile
    // repartition and both tax payer totals.
    domicileResult.DetailResult.RepartitionIncome.NetIncomeSecond = new Decimal?(domicileResult.DetailResult.PurchaseResult.NetIncomeSecond);
    taxPayerResult.RepartitionIncome.NetIncomeSecondCantonal = domicileResult.DetailResult.RepartitionIncome.NetIncomeSecond.Value;
    taxPayerResult.RepartitionIncome.NetIncomeSecondFederal = domicileResult.DetailResult.RepartitionIncome.NetIncomeSecond.Value;
    // Single throws InvalidOperationException when no entry or more than one entry satisfies
    // IsSameDomicileId, so domicileResults must hold exactly one match.
    KeyValuePair<IncomeDomicile, IncomeDomicileResult> matchingDomicile = domicileResults.Single<KeyValuePair<IncomeDomicile, IncomeDomicileResult>>(new Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, bool>(domicileMatcher.IsSameDomicileId));
    // The matched key supplies the entered IncomeDetails from which the expense corrections below
    // are read.
    IncomeDomicile incomeDomicile = matchingDomicile.Key;

    // Cantonal leading expense parts are copied into the domicile repartition as nullable values.
    // Each comes from the computed purchase result except the correction, which comes from the
    // matched domicile's entered purchase details.
    domicileResult.DetailResult.RepartitionIncome.OccupationalExpensesTravelCostsCantonLeading = new Decimal?(domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTravelCostsCantonLeading);
    domicileResult.DetailResult.RepartitionIncome.OccupationalExpensesLunchOutCostsCantonLeading = new Decimal?(domicileResult.DetailResult.PurchaseResult.OccupationalExpensesLunchOutCostsCantonLeading);
    domicileResult.DetailResult.RepartitionIncome.OccupationalExpensesWeeklyStayCostsCantonLeading = new Decimal?(domicileResult.DetailResult.PurchaseResult.OccupationalExpensesWeeklyStayCostsCantonLeading);
    domicileResult.DetailResult.RepartitionIncome.OtherOccupationalExpensesLeading = new Decimal?(domicileResult.DetailResult.PurchaseResult.OccupationalExpensesCantonLeading);
    domicileResult.DetailResult.RepartitionIncome.OccupationalExpensesSecondIncomeCantonLeading = new Decimal?(domicileResult.DetailResult.PurchaseResult.OccupationalExpensesSecondIncomeCantonLeading);
    domicileResult.DetailResult.RepartitionIncome.OccupationalExpensesCorrectionCantonLeading = new Decimal?(incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionCantonLeading);
    domicileResult.DetailResult.RepartitionIncome.OccupationalExpensesTotalCantonLeading = new Decimal?(domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTotalCantonLeading);
    // Federal leading parts go straight to the tax payer, with a missing purchase value read as
    // zero through GetValueOrDefault; the correction again comes from the entered details.
    taxPayerResult.RepartitionIncome.OccupationalExpensesTravelCostsFederalLeading = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTravelCostsFederalLeading.GetValueOrDefault();
    taxPayerResult.RepartitionIncome.OccupationalExpensesLunchOutCostsFederalLeading = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesLunchOutCostsFederalLeading.GetValueOrDefault();
    taxPayerResult.RepartitionIncome.OccupationalExpensesWeeklyStayCostsFederalLeading = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesWeeklyStayCostsFederalLeading.GetValueOrDefault();
    taxPayerResult.RepartitionIncome.OtherOccupationalExpensesFederalLeading = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesFederalLeading.GetValueOrDefault();
    taxPayerResult.RepartitionIncome.OccupationalExpensesSecondIncomeFederalLeading = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesSecondIncomeFederalLeading.GetValueOrDefault();
    taxPayerResult.RepartitionIncome.OccupationalExpensesCorrectionFederalLeading = incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionFederalLeading;
    taxPayerResult.RepartitionIncome.OccupationalExpensesTotalFederalLeading = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTotalFederalLeading.GetValueOrDefault();
    // Same copy for the second-income cantonal expense parts on the domicile.
    domicileResult.DetailResult.RepartitionIncome.OccupationalExpensesTravelCostsCantonSecond = new Decimal?(domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTravelCostsCantonSecond);
    domicileResult.DetailResult.RepartitionIncome.OccupationalExpensesLunchOutCostsCantonSecond = new Decimal?(domicileResult.DetailResult.PurchaseResult.OccupationalExpensesLunchOutCostsCantonSecond);
    domicileResult.DetailResult.RepartitionIncome.OccupationalExpensesWeeklyStayCostsCantonSecond = new Decimal?(domicileResult.DetailResult.PurchaseResult.OccupationalExpensesWeeklyStayCostsCantonSecond);
    domicileResult.DetailResult.RepartitionIncome.OtherOccupationalExpensesSecond = new Decimal?(domicileResult.DetailResult.PurchaseResult.OccupationalExpensesCantonSecond);
    domicileResult.DetailResult.RepartitionIncome.OccupationalExpensesSecondIncomeCantonSecond = new Decimal?(domicileResult.DetailResult.PurchaseResult.OccupationalExpensesSecondIncomeCantonSecond);
    domicileResult.DetailResult.RepartitionIncome.OccupationalExpensesCorrectionCantonSecond = new Decimal?(incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionCantonSecond);
    domicileResult.DetailResult.RepartitionIncome.OccupationalExpensesTotalCantonSecond = new Decimal?(domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTotalCantonSecond);
    // And the second-income federal parts on the tax payer, nulls again read as zero.
    taxPayerResult.RepartitionIncome.OccupationalExpensesTravelCostsFederalSecond = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTravelCostsFederalSecond.GetValueOrDefault();
    taxPayerResult.RepartitionIncome.OccupationalExpensesLunchOutCostsFederalSecond = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesLunchOutCostsFederalSecond.GetValueOrDefault();
    taxPayerResult.RepartitionIncome.OccupationalExpensesWeeklyStayCostsFederalSecond = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesWeeklyStayCostsFederalSecond.GetValueOrDefault();
    taxPayerResult.RepartitionIncome.OtherOccupationalExpensesFederalSecond = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesFederalSecond.GetValueOrDefault();
    taxPayerResult.RepartitionIncome.OccupationalExpensesSecondIncomeFederalSecond = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesSecondIncomeFederalSecond.GetValueOrDefault();
    taxPayerResult.RepartitionIncome.OccupationalExpensesCorrectionFederalSecond = incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionFederalSecond;
    taxPayerResult.RepartitionIncome.OccupationalExpensesTotalFederalSecond = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTotalFederalSecond.GetValueOrDefault();
    // Both sides are nullable, so a missing total stays null here and is read as zero only when
    // the domicile's gainful total is formed in the loop.
    domicileResult.DetailResult.RepartitionIncome.OccupationalExpensesTotalCanton = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTotalCanton;
    // The tax payer's cantonal expense parts repeat the values just placed on the domicile, taken
    // again from the purchase result and the entered corrections.
    taxPayerResult.RepartitionIncome.OccupationalExpensesTravelCostsCantonLeading = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTravelCostsCantonLeading;
    taxPayerResult.RepartitionIncome.OccupationalExpensesLunchOutCostsCantonLeading = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesLunchOutCostsCantonLeading;
    taxPayerResult.RepartitionIncome.OccupationalExpensesWeeklyStayCostsCantonLeading = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesWeeklyStayCostsCantonLeading;
    taxPayerResult.RepartitionIncome.OtherOccupationalExpensesCantonalLeading = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesCantonLeading;
    taxPayerResult.RepartitionIncome.OccupationalExpensesSecondIncomeCantonLeading = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesSecondIncomeCantonLeading;
    taxPayerResult.RepartitionIncome.OccupationalExpensesCorrectionCantonLeading = incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionCantonLeading;
    taxPayerResult.RepartitionIncome.OccupationalExpensesTotalCantonLeading = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTotalCantonLeading;
    taxPayerResult.RepartitionIncome.OccupationalExpensesTravelCostsCantonSecond = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTravelCostsCantonSecond;
    taxPayerResult.RepartitionIncome.OccupationalExpensesLunchOutCostsCantonSecond = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesLunchOutCostsCantonSecond;
    taxPayerResult.RepartitionIncome.OccupationalExpensesWeeklyStayCostsCantonSecond = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesWeeklyStayCostsCantonSecond;
    taxPayerResult.RepartitionIncome.OtherOccupationalExpensesCantonSecond = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesCantonSecond;
    taxPayerResult.RepartitionIncome.OccupationalExpensesSecondIncomeCantonSecond = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesSecondIncomeCantonSecond;
    taxPayerResult.RepartitionIncome.OccupationalExpensesCorrectionCantonSecond = incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionCantonSecond;
    taxPayerResult.RepartitionIncome.OccupationalExpensesTotalCantonSecond = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTotalCantonSecond;
    // These two expense totals are the ones later added into the tax payer's gainful employment
    // totals; a null total counts as zero.
    taxPayerResult.RepartitionIncome.OccupationalExpensesTotalCanton = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTotalCanton.GetValueOrDefault();
    taxPayerResult.RepartitionIncome.OccupationalExpensesTotalFederal = domicileResult.DetailResult.PurchaseResult.OccupationalExpensesTotalFederal.GetValueOrDefault();

    // Alimony combines alimonies and assistance received. The cantonal sum is stored on the
    // domicile and copied to the tax payer.
    domicileResult.DetailResult.RepartitionIncome.Alimony = new Decimal?(domicileResult.DetailResult.VariousResult.AlimoniesReceivedCanton + domicileResult.DetailResult.VariousResult.AssistanceReceivedCanton);
    taxPayerResult.RepartitionIncome.AlimonyCantonal = domicileResult.DetailResult.RepartitionIncome.Alimony.Value;
    // The federal figure treats each missing part as zero, so 12,000 alimony with null assistance
    // gives 12,000.
    taxPayerResult.RepartitionIncome.AlimonyFederal = (domicileResult.DetailResult.VariousResult.AlimoniesReceivedFederal ?? Decimal.Zero) + (domicileResult.DetailResult.VariousResult.AssistanceReceivedFederal ?? Decimal.Zero);

    // Everything in the loop is added per domicile, so the looped tax payer fields end up as sums
    // over all entries of domicileResults, including the one matched above.
    foreach (KeyValuePair<IncomeDomicile, IncomeDomicileResult> keyValuePair in domicileResults)
    {
      // A new context per domicile keeps one domicile's business id sets and participation
      // thresholds out of the predicates run for the next.
      DomicileParticipationContext context = new DomicileParticipationContext();
      IncomeDomicile key = keyValuePair.Key;
      IncomeDomicileResult incomeDomicileResult = keyValuePair.Value;
      // Pensions and other income are counted only for the main tax domicile or for a domicile
      // with a country. For other domiciles PensionsTotal and OtherIncome are not written here,
      // and the gainful total further down reads them with GetValueOrDefault.
      if (key.IsMainTaxDomicile || key.DomicileData.Country.HasValue)
      {
        incomeDomicileResult.DetailResult.RepartitionIncome.PensionsTotal = new Decimal?(((ResultBase) incomeDomicileResult.DetailResult.PensionResult).TotalIncomeCanton);
        taxPayerResult.RepartitionIncome.PensionsTotalCantonal += incomeDomicileResult.DetailResult.RepartitionIncome.PensionsTotal.Value;
        // When a country is set, the federal total receives the cantonal pension income; otherwise
        // it takes the federal figure, with null counting as zero.
        if (key.DomicileData.Country.HasValue)
          taxPayerResult.RepartitionIncome.PensionsTotalFederal += ((ResultBase) incomeDomicileResult.DetailResult.PensionResult).TotalIncomeCanton;
        else
          taxPayerResult.RepartitionIncome.PensionsTotalFederal += ((ResultBase) incomeDomicileResult.DetailResult.PensionResult).TotalIncomeFederal ?? Decimal.Zero;
        // Other income follows the same rule. The cantonal purchase figure goes to the domicile
        // and the cantonal total, and the federal total takes the cantonal figure when a country
        // is set.
        incomeDomicileResult.DetailResult.RepartitionIncome.OtherIncome = new Decimal?(incomeDomicileResult.DetailResult.PurchaseResult.OtherIncomeCanton);
        taxPayerResult.RepartitionIncome.OtherIncomeCantonal += incomeDomicileResult.DetailResult.RepartitionIncome.OtherIncome.Value;
        if (key.DomicileData.Country.HasValue)
          taxPayerResult.RepartitionIncome.OtherIncomeFederal += incomeDomicileResult.DetailResult.PurchaseResult.OtherIncomeCanton;
        else
          taxPayerResult.RepartitionIncome.OtherIncomeFederal += incomeDomicileResult.DetailResult.PurchaseResult.OtherIncomeFederal ?? Decimal.Zero;
      }

      // The DelegateCache fields are filled on first use and reused afterwards, so each predicate
      // or projection delegate is built once rather than on every pass.
      if (DelegateCache.DetailBusinessFilter == null)
        DelegateCache.DetailBusinessFilter = new Func<IncomeDetailBusiness, bool>(DelegateCache.Instance.IsLeadingBusiness);
      // Leading businesses are materialized into a list because it is enumerated twice: once for
      // the id projection and once for the debt interest sum.
      List<IncomeDetailBusiness> leadingBusinesses = key.IncomeDetails.Business.Where<IncomeDetailBusiness>(DelegateCache.DetailBusinessFilter).ToList<IncomeDetailBusiness>();
      if (DelegateCache.DetailBusinessKeySelector == null)
        DelegateCache.DetailBusinessKeySelector = new Func<IncomeDetailBusiness, int>(DelegateCache.Instance.GetDetailBusinessId);
      // PrimaryResultIds holds the deferred Select over leadingBusinesses rather than a
      // materialized collection, so each enumeration of it runs the projection again over that
      // list.
      context.PrimaryResultIds = leadingBusinesses.Select<IncomeDetailBusiness, int>(DelegateCache.DetailBusinessKeySelector);
      // Only business results accepted by context.IsInPrimaryIds enter the leading profit sums.
      List<DetailBusinessResult> leadingResults = incomeDomicileResult.DetailResult.BusinessResults.Where<DetailBusinessResult>(new Func<DetailBusinessResult, bool>(context.IsInPrimaryIds)).ToList<DetailBusinessResult>();
      if (DelegateCache.DetailBusinessResultDecimalSelector == null)
        DelegateCache.DetailBusinessResultDecimalSelector = new Func<DetailBusinessResult, Decimal>(DelegateCache.Instance.GetProfitCanton);
      if (DelegateCache.DetailBusinessDecimalSelector2 == null)
        DelegateCache.DetailBusinessDecimalSelector2 = new Func<IncomeDetailBusiness, Decimal>(DelegateCache.Instance.GetInterestsOnDebts);
      // Leading profit on the domicile is GetProfitCanton summed over the matched results plus
      // GetInterestsOnDebts summed over the leading inputs. For example, profits of 40,000 and
      // 15,000 with 2,000 debt interests give 57,000; empty lists sum to zero.
      incomeDomicileResult.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedLeading = leadingResults.Sum<DetailBusinessResult>(DelegateCache.DetailBusinessResultDecimalSelector) + leadingBusinesses.Sum<IncomeDetailBusiness>(DelegateCache.DetailBusinessDecimalSelector2);
      taxPayerResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedLeadingCantonal += incomeDomicileResult.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedLeading;
      if (DelegateCache.DetailBusinessResultDecimalSelector2 == null)
        DelegateCache.DetailBusinessResultDecimalSelector2 = new Func<DetailBusinessResult, Decimal>(DelegateCache.Instance.GetProfitFederalOrZero);
      if (DelegateCache.DetailBusinessDecimalSelector3 == null)
        DelegateCache.DetailBusinessDecimalSelector3 = new Func<IncomeDetailBusiness, Decimal>(DelegateCache.Instance.GetDebtInterests);
      // Federal leading profit uses the federal-or-zero projection and is only accumulated on the
      // tax payer, not stored on the domicile. It is added for every domicile, including those
      // with a country, unlike the dividend and pillar amounts below.
      taxPayerResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedLeadingFederal += leadingResults.Sum<DetailBusinessResult>(DelegateCache.DetailBusinessResultDecimalSelector2) + leadingBusinesses.Sum<IncomeDetailBusiness>(DelegateCache.DetailBusinessDecimalSelector3);

      // Non-leading businesses repeat the leading computation with their own filter, id
      // projection, context id set and projections.
      if (DelegateCache.DetailBusinessFilter2 == null)
        DelegateCache.DetailBusinessFilter2 = new Func<IncomeDetailBusiness, bool>(DelegateCache.Instance.IsNonLeadingBusiness);
      List<IncomeDetailBusiness> secondBusinesses = key.IncomeDetails.Business.Where<IncomeDetailBusiness>(DelegateCache.DetailBusinessFilter2).ToList<IncomeDetailBusiness>();
      if (DelegateCache.DetailBusinessKeySelector2 == null)
        DelegateCache.DetailBusinessKeySelector2 = new Func<IncomeDetailBusiness, int>(DelegateCache.Instance.GetDetailBusinessIdentifier);
      // SecondaryResultIds is likewise a deferred projection over the materialized
      // secondBusinesses list.
      context.SecondaryResultIds = secondBusinesses.Select<IncomeDetailBusiness, int>(DelegateCache.DetailBusinessKeySelector2);
      List<DetailBusinessResult> secondResults = incomeDomicileResult.DetailResult.BusinessResults.Where<DetailBusinessResult>(new Func<DetailBusinessResult, bool>(context.IsInSecondaryIds)).ToList<DetailBusinessResult>();
      if (DelegateCache.DetailBusinessResultDecimalSelector3 == null)
        DelegateCache.DetailBusinessResultDecimalSelector3 = new Func<DetailBusinessResult, Decimal>(DelegateCache.Instance.GetProfitCantonAmount);
      if (DelegateCache.DetailBusinessDecimalSelector4 == null)
        DelegateCache.DetailBusinessDecimalSelector4 = new Func<IncomeDetailBusiness, Decimal>(DelegateCache.Instance.GetDebtInterestsAmount);
      // Second-business profit on the domicile is the cantonal profit of the matched results plus
      // the debt interests of the non-leading inputs.
      incomeDomicileResult.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedSecond = secondResults.Sum<DetailBusinessResult>(DelegateCache.DetailBusinessResultDecimalSelector3) + secondBusinesses.Sum<IncomeDetailBusiness>(DelegateCache.DetailBusinessDecimalSelector4);
      taxPayerResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedSecondCantonal += incomeDomicileResult.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedSecond;
      if (DelegateCache.DetailBusinessResultDecimalSelector4 == null)
        DelegateCache.DetailBusinessResultDecimalSelector4 = new Func<DetailBusinessResult, Decimal>(DelegateCache.Instance.GetProfitFederalAmount);
      if (DelegateCache.DetailBusinessDecimalSelector5 == null)
        DelegateCache.DetailBusinessDecimalSelector5 = new Func<IncomeDetailBusiness, Decimal>(DelegateCache.Instance.GetDebtInterestsValue);
      // Federal second-business profit is again accumulated only on the tax payer, for every
      // domicile.
      taxPayerResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedSecondFederal += secondResults.Sum<DetailBusinessResult>(DelegateCache.DetailBusinessResultDecimalSelector4) + secondBusinesses.Sum<IncomeDetailBusiness>(DelegateCache.DetailBusinessDecimalSelector5);

      // Property value gain corrections are summed over all real estate results of the domicile on
      // the cantonal side only. No federal counterpart is computed, and the federal combined
      // business total after the loop leaves this item out.
      if (DelegateCache.RealEstateDecimalSelector == null)
        DelegateCache.RealEstateDecimalSelector = new Func<DetailRealEstateResult, Decimal>(DelegateCache.Instance.GetPropertyValueGainCorrectionCanton);
      incomeDomicileResult.DetailResult.RepartitionIncome.PropertyValueGainIncrease = incomeDomicileResult.DetailResult.RealEstateResults.Sum<DetailRealEstateResult>(DelegateCache.RealEstateDecimalSelector);
      taxPayerResult.RepartitionIncome.PropertyValueGainIncreaseCantonal += incomeDomicileResult.DetailResult.RepartitionIncome.PropertyValueGainIncrease;

      // These thresholds are set on the same context whose MatchesParticipationAndValue and
      // MeetsParticipationFloor methods filter the assets below. They must be in place before
      // those filters run, which happens when Sum enumerates them. FirstAmount and SecondAmount
      // are looked up for the domicile's canton, ParticipationFloor with no canton.
      context.FirstAmount = TaxWrapper.Instance.QualParticipationMinPart(taxYear, new CantonType?(key.DomicileData.Canton));
      context.SecondAmount = TaxWrapper.Instance.QualParticipationMinValue(taxYear, new CantonType?(key.DomicileData.Canton));
      context.ParticipationFloor = TaxWrapper.Instance.QualParticipationMinPart(taxYear, new CantonType?());
      if (DelegateCache.DetailAssetFilter6 == null)
        DelegateCache.DetailAssetFilter6 = new Func<IncomeDetailAsset, bool>(DelegateCache.Instance.IsNonBusinessRealEstate);
      // The asset list is materialized once and enumerated up to four times: for the cantonal and
      // federal privileged sums and for the two totals.
      List<IncomeDetailAsset> list = key.IncomeDetails.Assets.Where<IncomeDetailAsset>(DelegateCache.DetailAssetFilter6).ToList<IncomeDetailAsset>();
      if (DelegateCache.DetailAssetDecimalSelector10 == null)
        DelegateCache.DetailAssetDecimalSelector10 = new Func<IncomeDetailAsset, Decimal>(DelegateCache.Instance.GetAssetIncomeFirst);
      // Cantonal privileged dividends are GetAssetIncomeFirst summed over the assets accepted by
      // MatchesParticipationAndValue.
      incomeDomicileResult.DetailResult.RepartitionIncome.DividendsOnBusinessAssetPriviledged = list.Where<IncomeDetailAsset>(new Func<IncomeDetailAsset, bool>(context.MatchesParticipationAndValue)).Sum<IncomeDetailAsset>(DelegateCache.DetailAssetDecimalSelector10);
      taxPayerResult.RepartitionIncome.DividendsOnBusinessAssetPriviledgedCantonal += incomeDomicileResult.DetailResult.RepartitionIncome.DividendsOnBusinessAssetPriviledged;
      if (DelegateCache.DetailAssetDecimalSelector11 == null)
        DelegateCache.DetailAssetDecimalSelector11 = new Func<IncomeDetailAsset, Decimal>(DelegateCache.Instance.GetAssetIncomeSecond);
      // Federal privileged dividends use MeetsParticipationFloor and GetAssetIncomeSecond. The
      // value is computed for every domicile but added to the tax payer only when no country is
      // set. It is kept in a local because the federal non-privileged sum below subtracts it.
      Decimal privilegedDividendsFederal = list.Where<IncomeDetailAsset>(new Func<IncomeDetailAsset, bool>(context.MeetsParticipationFloor)).Sum<IncomeDetailAsset>(DelegateCache.DetailAssetDecimalSelector11);
      if (!key.DomicileData.Country.HasValue)
        taxPayerResult.RepartitionIncome.DividendsOnBusinessAssetPriviledgedFederal += privilegedDividendsFederal;
      if (DelegateCache.DetailAssetDecimalSelector12 == null)
        DelegateCache.DetailAssetDecimalSelector12 = new Func<IncomeDetailAsset, Decimal>(DelegateCache.Instance.GetAssetIncomeThird);
      // Non-privileged dividends are the GetAssetIncomeThird total over all listed assets minus
      // the cantonal privileged part. The two domicile figures therefore add up to that total:
      // 10,000 in total with 6,000 privileged leaves 4,000.
      incomeDomicileResult.DetailResult.RepartitionIncome.DividendsOnBusinessAssetNonPriviledged = list.Sum<IncomeDetailAsset>(DelegateCache.DetailAssetDecimalSelector12) - incomeDomicileResult.DetailResult.RepartitionIncome.DividendsOnBusinessAssetPriviledged;
      taxPayerResult.RepartitionIncome.DividendsOnBusinessAssetNonPriviledgedCantonal += incomeDomicileResult.DetailResult.RepartitionIncome.DividendsOnBusinessAssetNonPriviledged;
      if (!key.DomicileData.Country.HasValue)
      {
        if (DelegateCache.DetailAssetDecimalSelector13 == null)
          DelegateCache.DetailAssetDecimalSelector13 = new Func<IncomeDetailAsset, Decimal>(DelegateCache.Instance.GetAssetIncomeFourth);
        // The federal non-privileged part subtracts privilegedDividendsFederal, the federal privileged sum from the
        // floor test, not the cantonal privileged value. Both sides of the subtraction must stay
        // on the federal basis.
        taxPayerResult.RepartitionIncome.DividendsOnBusinessAssetNonPriviledgedFederal += list.Sum<IncomeDetailAsset>(DelegateCache.DetailAssetDecimalSelector13) - privilegedDividendsFederal;
      }
      // This is the combined business figure for the domicile. Privileged and non-privileged
      // dividends add up to the full GetAssetIncomeThird total, so the split changes only the
      // parts reported, not this sum.
      incomeDomicileResult.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedWithParticipations = incomeDomicileResult.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedLeading + incomeDomicileResult.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedSecond + incomeDomicileResult.DetailResult.RepartitionIncome.PropertyValueGainIncrease + incomeDomicileResult.DetailResult.RepartitionIncome.DividendsOnBusinessAssetPriviledged + incomeDomicileResult.DetailResult.RepartitionIncome.DividendsOnBusinessAssetNonPriviledged;
      // Second pillar buy-in and third pillar contribution take the cantonal various-result
      // payments for the domicile and the cantonal total. Their federal counterparts are added
      // only for domiciles without a country, with null counting as zero.
      incomeDomicileResult.DetailResult.RepartitionIncome.SecondPillarBuyIn = incomeDomicileResult.DetailResult.VariousResult.PaymentLobCanton;
      taxPayerResult.RepartitionIncome.SecondPillarBuyInCantonal += incomeDomicileResult.DetailResult.RepartitionIncome.SecondPillarBuyIn;
      if (!key.DomicileData.Country.HasValue)
        taxPayerResult.RepartitionIncome.SecondPillarBuyInFederal += incomeDomicileResult.DetailResult.VariousResult.PaymentLobFederal ?? Decimal.Zero;
      incomeDomicileResult.DetailResult.RepartitionIncome.ThirdPillarContribution = incomeDomicileResult.DetailResult.VariousResult.Payment3ACanton;
      taxPayerResult.RepartitionIncome.ThirdPillarContributionCantonal += incomeDomicileResult.DetailResult.RepartitionIncome.ThirdPillarContribution;
      if (!key.DomicileData.Country.HasValue)
        taxPayerResult.RepartitionIncome.ThirdPillarContributionFederal += incomeDomicileResult.DetailResult.VariousResult.Payment3AFederal ?? Decimal.Zero;
      // The domicile's gainful total chains its nullable parts, each read as zero when null.
      // NetIncomeLeading, NetIncomeSecond, OccupationalExpensesTotalCanton and Alimony are written
      // above only on domicileResult; other entries are read as they stand.
      Decimal? amount = incomeDomicileResult.DetailResult.RepartitionIncome.NetIncomeLeading;
      Decimal netIncomeLeading = amount.GetValueOrDefault();
      amount = incomeDomicileResult.DetailResult.RepartitionIncome.NetIncomeSecond;
      Decimal netIncomeBoth = netIncomeLeading + amount.GetValueOrDefault();
      amount = incomeDomicileResult.DetailResult.RepartitionIncome.OccupationalExpensesTotalCanton;
      Decimal withOccupationalExpenses = netIncomeBoth + amount.GetValueOrDefault();
      amount = incomeDomicileResult.DetailResult.RepartitionIncome.PensionsTotal;
      Decimal withPensions = withOccupationalExpenses + amount.GetValueOrDefault();
      amount = incomeDomicileResult.DetailResult.RepartitionIncome.Alimony;
      Decimal withAlimony = withPensions + amount.GetValueOrDefault();
      amount = incomeDomicileResult.DetailResult.RepartitionIncome.OtherIncome;
      Decimal gainfulEmploymentTotal = withAlimony + amount.GetValueOrDefault();
      // The gainful total is floored at zero, so parts summing to -1,500 store 0.
      incomeDomicileResult.DetailResult.RepartitionIncome.GainfulEmploymentTotal = Math.Max(Decimal.Zero, gainfulEmploymentTotal);
      // Earned income on the domicile adds the floored gainful total to the business, second
      // pillar and third pillar amounts. Unlike the tax payer totals after the loop, this sum is
      // not floored itself.
      incomeDomicileResult.DetailResult.RepartitionIncome.EarnedIncomeTotal = incomeDomicileResult.DetailResult.RepartitionIncome.GainfulEmploymentTotal + incomeDomicileResult.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedWithParticipations + incomeDomicileResult.DetailResult.RepartitionIncome.SecondPillarBuyIn + incomeDomicileResult.DetailResult.RepartitionIncome.ThirdPillarContribution;
    }

    // The cantonal combined business total includes property value gains; the federal one that
    // follows has no such part.
    taxPayerResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedWithParticipationsCantonal = taxPayerResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedLeadingCantonal + taxPayerResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedSecondCantonal + taxPayerResult.RepartitionIncome.PropertyValueGainIncreaseCantonal + taxPayerResult.RepartitionIncome.DividendsOnBusinessAssetPriviledgedCantonal + taxPayerResult.RepartitionIncome.DividendsOnBusinessAssetNonPriviledgedCantonal;
    taxPayerResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedWithParticipationsFederal = taxPayerResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedLeadingFederal + taxPayerResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedSecondFederal + taxPayerResult.RepartitionIncome.DividendsOnBusinessAssetPriviledgedFederal + taxPayerResult.RepartitionIncome.DividendsOnBusinessAssetNonPriviledgedFederal;
    // Tax payer gainful totals combine the net income, expense and alimony values assigned before
    // the loop with the pension and other income sums from it, each floored at zero.
    Decimal gainfulCantonal = taxPayerResult.RepartitionIncome.NetIncomeLeadingCantonal + taxPayerResult.RepartitionIncome.NetIncomeSecondCantonal + taxPayerResult.RepartitionIncome.OccupationalExpensesTotalCanton + taxPayerResult.RepartitionIncome.PensionsTotalCantonal + taxPayerResult.RepartitionIncome.AlimonyCantonal + taxPayerResult.RepartitionIncome.OtherIncomeCantonal;
    taxPayerResult.RepartitionIncome.GainfulEmploymentTotalCantonal = Math.Max(Decimal.Zero, gainfulCantonal);
    Decimal gainfulFederal = taxPayerResult.RepartitionIncome.NetIncomeLeadingFederal + taxPayerResult.RepartitionIncome.NetIncomeSecondFederal + taxPayerResult.RepartitionIncome.OccupationalExpensesTotalFederal + taxPayerResult.RepartitionIncome.PensionsTotalFederal + taxPayerResult.RepartitionIncome.AlimonyFederal + taxPayerResult.RepartitionIncome.OtherIncomeFederal;
    taxPayerResult.RepartitionIncome.GainfulEmploymentTotalFederal = Math.Max(Decimal.Zero, gainfulFederal);
    // Earned totals build on the already floored gainful totals, so a negative gainful sum cannot
    // reduce business income. Gainful parts of -3,000 become 0, and with 20,000 business income
    // and no pillar amounts the earned total is 20,000 rather than 17,000. The earned total is
    // then floored again.
    Decimal earnedCantonal = taxPayerResult.RepartitionIncome.GainfulEmploymentTotalCantonal + taxPayerResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedWithParticipationsCantonal + taxPayerResult.RepartitionIncome.SecondPillarBuyInCantonal + taxPayerResult.RepartitionIncome.ThirdPillarContributionCantonal;
    taxPayerResult.RepartitionIncome.EarnedIncomeTotalCantonal = Math.Max(Decimal.Zero, earnedCantonal);
    Decimal earnedFederal = taxPayerResult.RepartitionIncome.GainfulEmploymentTotalFederal + taxPayerResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedWithParticipationsFederal + taxPayerResult.RepartitionIncome.SecondPillarBuyInFederal + taxPayerResult.RepartitionIncome.ThirdPillarContributionFederal;
    taxPayerResult.RepartitionIncome.EarnedIncomeTotalFederal = Math.Max(Decimal.Zero, earnedFederal);
  }
}
