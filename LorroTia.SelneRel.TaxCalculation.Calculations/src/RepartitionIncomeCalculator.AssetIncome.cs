/*
 * Splits one domicile's movable-asset income into cantonal and federal repartition figures, and
 * finishes the per-domicile and taxpayer totals for the non-resident domiciles. Each asset detail
 * is paired with its result by Id. The pairs are filtered with DelegateCache predicates and
 * summed, and each cantonal sum is written to the domicile result and copied to the taxpayer
 * result. Each non-resident domicile then gains equity-capital yield from its businesses and a net
 * yield that adds to the taxpayer's cantonal totals. The federal net yield is built only from the
 * federal sums.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

internal partial class RepartitionIncomeCalculator
{
	private void DistributeAssetIncome(int taxYear, IncomeTaxPayer taxPayer, IncomeTaxPayerResult result, IncomeDomicile domicile, IncomeDomicileResult domicileResult, List<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> nonResidentDomiciles)
	{
		// Carries the tax year and the thresholds set below; its predicates and
		// SetPartRateProcedure read them.
		ParticipationContext participation = new ParticipationContext();
		participation.QualificationYear = taxYear;
		List<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>> AssetsResults = new List<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>>();
		foreach (IncomeDetailAsset asset in domicile.IncomeDetails.Assets)
		{
			// Single throws if no asset result, or more than one, has this asset's Id.
			DetailAssetsResult AssetsResult = domicileResult.DetailResult.AssetsResults.Single((DetailAssetsResult f) => f.Id == asset.Id);
			AssetsResults.Add(new KeyValuePair<IncomeDetailAsset, DetailAssetsResult>(asset, AssetsResult));
		}
		// The part threshold uses the domicile's canton, while the minimum uses the same lookup
		// with a null canton.
		participation.ParticipationPartThreshold = TaxWrapper.Instance.QualParticipationMinPart(taxYear, domicile.DomicileData.Canton);
		participation.ParticipationMinimum = TaxWrapper.Instance.QualParticipationMinPart(taxYear, null);
		participation.ValueThreshold = TaxWrapper.Instance.QualParticipationMinValue(taxYear, domicile.DomicileData.Canton);
		List<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>> nonBusinessPrimaryAssets = AssetsResults.Where(DelegateCache.Instance.IsNonBusinessPrimaryAsset).ToList();

		List<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>> participationAssets = nonBusinessPrimaryAssets.Where(DelegateCache.Instance.IsParticipationAsset).ToList();
		// Cantonal privileged dividends count only participations that pass IsAboveThresholds,
		// while the federal set below uses the separate IsParticipationAtLeastMinimum predicate.
		List<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>> priviledgedAssets = participationAssets.Where(participation.IsAboveThresholds).ToList();
		domicileResult.DetailResult.RepartitionIncome.PriviledgedDividends = priviledgedAssets.Sum((KeyValuePair<IncomeDetailAsset, DetailAssetsResult> _) => DelegateCache.Instance.GetAssetIncome(_));
		result.RepartitionIncome.PriviledgedDividendsCantonal = domicileResult.DetailResult.RepartitionIncome.PriviledgedDividends.Value;
		List<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>> priviledgedAssetsFederal = participationAssets.Where(participation.IsParticipationAtLeastMinimum).ToList();
		result.RepartitionIncome.PriviledgedDividendsFederal = priviledgedAssetsFederal.Sum((KeyValuePair<IncomeDetailAsset, DetailAssetsResult> _) => DelegateCache.Instance.GetAssetIncomeForSum(_));
		decimal securitiesYieldTotal = nonBusinessPrimaryAssets.Sum((KeyValuePair<IncomeDetailAsset, DetailAssetsResult> _) => DelegateCache.Instance.GetAssetIncomeForTotal(_));
		// For example, a securities yield total of 10,000 with privileged dividends of 3,000
		// leaves 7,000.
		domicileResult.DetailResult.RepartitionIncome.YieldOnSecuritiesWithoutPrivateQualifiedDividends = securitiesYieldTotal - domicileResult.DetailResult.RepartitionIncome.PriviledgedDividends;
		result.RepartitionIncome.YieldOnSecuritiesWithoutPrivateQualifiedDividendsCantonal = domicileResult.DetailResult.RepartitionIncome.YieldOnSecuritiesWithoutPrivateQualifiedDividends.Value;
		// Runs for every non-resident domicile before the federal yield and cost sums below.
		nonResidentDomiciles.ForEach(participation.SetPartRateProcedure);
		// The federal figure subtracts the federal privileged sum from the same securities total,
		// so the two levels differ only through that subtraction.
		result.RepartitionIncome.YieldOnSecuritiesWithoutPrivateQualifiedDividendsFederal = securitiesYieldTotal - result.RepartitionIncome.PriviledgedDividendsFederal;
		domicileResult.DetailResult.RepartitionIncome.AssetManagementCosts = AssetsResults.Sum((KeyValuePair<IncomeDetailAsset, DetailAssetsResult> _) => DelegateCache.Instance.GetAssetCostsCanton(_));
		result.RepartitionIncome.AssetManagementCostsCantonal = domicileResult.DetailResult.RepartitionIncome.AssetManagementCosts.Value;
		// The federal cost sum is taken over all assets, not only the non-business primary ones.
		result.RepartitionIncome.AssetManagementCostsFederal = AssetsResults.Sum((KeyValuePair<IncomeDetailAsset, DetailAssetsResult> _) => DelegateCache.Instance.GetAssetCostsFederalOrZero(_));
		domicileResult.DetailResult.RepartitionIncome.UndistributedInheritances = AssetsResults.Where(DelegateCache.Instance.IsUndistributedInheritanceAsset).Sum((KeyValuePair<IncomeDetailAsset, DetailAssetsResult> _) => DelegateCache.Instance.GetAssetIncomeCanton(_));
		result.RepartitionIncome.UndistributedInheritancesCantonal = domicileResult.DetailResult.RepartitionIncome.UndistributedInheritances.Value;
		result.RepartitionIncome.UndistributedInheritancesFederal = AssetsResults.Where(DelegateCache.Instance.IsUndistributedInheritanceAssetFederal).Sum((KeyValuePair<IncomeDetailAsset, DetailAssetsResult> _) => DelegateCache.Instance.GetAssetIncomeFederalForSum(_));
		// Other yield comes from the assets matched by IsExcludedAssetKind, summed once with a
		// cantonal and once with a federal getter.
		List<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>> list = AssetsResults.Where(DelegateCache.Instance.IsExcludedAssetKind).ToList();
		domicileResult.DetailResult.RepartitionIncome.OtherYieldAssets = list.Sum((KeyValuePair<IncomeDetailAsset, DetailAssetsResult> _) => DelegateCache.Instance.GetAssetIncomeCantonAmount(_));
		result.RepartitionIncome.OtherYieldAssetsCantonal = domicileResult.DetailResult.RepartitionIncome.OtherYieldAssets.Value;
		result.RepartitionIncome.OtherYieldAssetsFederal = list.Sum((KeyValuePair<IncomeDetailAsset, DetailAssetsResult> _) => DelegateCache.Instance.GetAssetIncomeFederalForTotal(_));
		// Runs before the two sums below read these same domiciles.
		nonResidentDomiciles.ForEach(DelegateCache.Instance.ApplyFurtherDeductions);
		result.RepartitionIncome.FurtherObjectRelatedDeductionsCantonal = nonResidentDomiciles.Sum((KeyValuePair<IncomeDomicile, IncomeDomicileResult> _) => DelegateCache.Instance.GetFurtherDeductions(_));
		result.RepartitionIncome.FurtherObjectRelatedDeductionsFederal = nonResidentDomiciles.Sum((KeyValuePair<IncomeDomicile, IncomeDomicileResult> _) => DelegateCache.Instance.SumNegativeFederalCorrections(_));
		foreach (KeyValuePair<IncomeDomicile, IncomeDomicileResult> nonResidentDomicile in nonResidentDomiciles)
		{
			IncomeDomicile key = nonResidentDomicile.Key;
			IncomeDomicileResult value = nonResidentDomicile.Value;
			foreach (IncomeDetailBusiness business in key.IncomeDetails.Business)
			{
				DetailBusinessResult businessResult = value.DetailResult.BusinessResults.Single((DetailBusinessResult _) => _.Id == business.Id);
				// A business with a negative cantonal profit adds no equity yield, while a zero
				// profit still goes through the computation.
				if (businessResult.ProfitCanton < 0m)
				{
					continue;
				}
				// The default base is the assets plus outside capital.
				decimal assets = businessResult.Assets + businessResult.OutsideCapital;
				DateTime? startYear = null;
				DateTime? endYear = null;
				// A start date counts only if it falls within the domicile's period, with both
				// ends included.
				if (business.StartDate.HasValue && business.StartDate.Value >= key.StartDate && business.StartDate.Value <= key.EndDate)
				{
					startYear = business.StartDate;
				}
				if (business.EndDate.HasValue && business.EndDate.Value >= key.StartDate && business.EndDate.Value <= key.EndDate)
				{
					endYear = business.EndDate;
					// A business that ends within the period instead uses its liquidation balance
					// minus liquidation outside capital as the base, with a missing value read as
					// zero.
					assets = business.LiquidationBalance.GetValueOrDefault() - business.OutsideCapitalLiquidation.GetValueOrDefault();
				}
				// The possession-duration factor is applied only if at least one date fell inside
				// the period; otherwise the full base is used.
				if (!(!startYear.HasValue && !endYear.HasValue))
				{
					decimal possessionDurationFactor = LorroTia.SelneRel.TaxCalculation.Calculations.Common.FinancialCalculator.GetPossessionDurationFactor(taxYear, key.DomicileData.Canton, key.StartDate, key.EndDate, startYear, endYear);
					assets *= possessionDurationFactor;
				}
				// For example, a base of 200,000 at a rate of 0.02 gives 4,000, and a negative
				// product adds zero.
				decimal equityYield = assets * businessResult.RateOfReturnOnEquity;
				// += adds onto whatever value the domicile result already holds, so the yield
				// accumulates across its businesses.
				value.DetailResult.RepartitionIncome.YieldEquityCapital += Math.Max(0m, equityYield);
			}
			// += also accumulates over all non-resident domiciles on top of the value already in
			// the result.
			result.RepartitionIncome.YieldEquityCapitalCantonal += value.DetailResult.RepartitionIncome.YieldEquityCapital;
			IncomeDomicileRepartitionIncomeResult repartitionIncome = value.DetailResult.RepartitionIncome;
			decimal securitiesYield = repartitionIncome.YieldOnSecuritiesWithoutPrivateQualifiedDividends.GetValueOrDefault();
			decimal privilegedDividends = repartitionIncome.PriviledgedDividends.GetValueOrDefault();
			decimal assetManagementCosts = repartitionIncome.AssetManagementCosts.GetValueOrDefault();
			decimal undistributedInheritances = repartitionIncome.UndistributedInheritances.GetValueOrDefault();
			decimal otherYieldAssets = repartitionIncome.OtherYieldAssets.GetValueOrDefault();
			// Adds all components, with a missing nullable value counted as zero, and includes
			// this domicile's equity-capital yield.
			repartitionIncome.NetYieldMovableAssets = securitiesYield + privilegedDividends + assetManagementCosts + undistributedInheritances + otherYieldAssets + repartitionIncome.FurtherObjectRelatedDeductions + repartitionIncome.YieldEquityCapital;
			result.RepartitionIncome.NetYieldMovableAssetsCantonal += value.DetailResult.RepartitionIncome.NetYieldMovableAssets;
		}
		// Unlike the cantonal net yield, this sum has no equity-capital term and is assigned
		// rather than accumulated.
		result.RepartitionIncome.NetYieldMovableAssetsFederal = result.RepartitionIncome.YieldOnSecuritiesWithoutPrivateQualifiedDividendsFederal + result.RepartitionIncome.PriviledgedDividendsFederal + result.RepartitionIncome.AssetManagementCostsFederal + result.RepartitionIncome.UndistributedInheritancesFederal + result.RepartitionIncome.OtherYieldAssetsFederal + result.RepartitionIncome.FurtherObjectRelatedDeductionsFederal;
	}
}
