/*
 * Supplies the small selectors, predicates and setters that the repartition income calculation
 * passes as delegates over domicile/result pairs, asset pairs, corrections, businesses and real
 * estate results. DelegateCache methods mostly read a single amount, with null federal amounts
 * read as zero, or write a value derived from other result fields. The context classes hold
 * captured state such as dictionaries keyed by domicile Id, a total repartition or thresholds, so
 * their fields must be assigned before their methods run. Order matters:
 * NegateProductionCostsSurplus must run before the offset is read, SetAssetsQuota before
 * SetSurplusAfterRepartition, and both repartition amounts before SetYieldAssets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

internal partial class RepartitionIncomeCalculator
{
	private sealed partial class DelegateCache
	{
		/// <summary>
		/// Reads the stored adjustment, which SetYieldAssetsAfterRepartition also adds as one of
		/// its four addends.
		/// </summary>
		internal decimal GetEquityCapitalInterestAdjustment(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			return domicile.Value.DetailResult.RepartitionIncome.AdjustmentEquityCapitalInterest;
		}

		/// <summary>
		/// Writes the offset as the negated elimination amount, e.g. elimination 1200 gives offset
		/// -1200. Readers of ProductionCostsSurplusOffset see the earlier value if they run before
		/// this.
		/// </summary>
		internal void NegateProductionCostsSurplus(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			domicile.Value.DetailResult.RepartitionIncome.ProductionCostsSurplusOffset = -domicile.Value.DetailResult.RepartitionIncome.EliminationOfProductionsCostsSurplus;
		}

		internal decimal GetProductionCostsSurplusOffset(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			return domicile.Value.DetailResult.RepartitionIncome.ProductionCostsSurplusOffset;
		}

		/// <summary>
		/// Unlike the neighbouring selectors, this reads the input side
		/// (domicile.Key.IncomeDetails) rather than the computed result.
		/// </summary>
		internal decimal GetManualAllocationNetYieldAssetsTwo(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			return domicile.Key.IncomeDetails.RepartitionIncome.ManualAllocationNetYieldAssetsTwo;
		}

		internal decimal GetYieldAssetsAfterRepartition(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			return domicile.Value.DetailResult.RepartitionIncome.YieldAssetsAfterRepartition;
		}

		/// <summary>
		/// True only for private (non-business) participations and securities; any business asset returns false whatever its type.
		/// </summary>
		internal bool IsNonBusinessPrimaryAsset(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			// Business assets are rejected before the type is checked.
			if (!asset.Key.IsBusinessAsset)
			{
				// A private Participation returns true straight away, and any other private type
				// is true only if it is Securities; a private Account gives false.
				if (asset.Key.AssetType != AssetType.Participation)
				{
					return asset.Key.AssetType == AssetType.Securities;
				}
				return true;
			}
			return false;
		}

		internal bool IsParticipationAsset(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			return asset.Key.AssetType == AssetType.Participation;
		}

		/// <summary>
		/// Returns the input asset's Income, not a computed canton or federal amount, just as
		/// GetAssetIncomeForSum and GetAssetIncomeForTotal do.
		/// </summary>
		internal decimal GetAssetIncome(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			return asset.Key.Income;
		}

		internal decimal GetAssetIncomeForSum(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			return asset.Key.Income;
		}

		internal decimal GetAssetIncomeForTotal(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			return asset.Key.Income;
		}

		internal decimal GetAssetCostsCanton(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			return asset.Value.CostsCanton;
		}

		internal decimal GetAssetCostsFederalOrZero(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			// A missing federal cost counts as zero, so a sum over assets stays a plain decimal.
			if (!asset.Value.CostsFederal.HasValue)
			{
				return decimal.Zero;
			}
			return asset.Value.CostsFederal.Value;
		}

		/// <summary>
		/// Makes the same test as IsUndistributedInheritanceAssetFederal.
		/// </summary>
		internal bool IsUndistributedInheritanceAsset(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			return asset.Key.AssetType == AssetType.UndistributedInheritance;
		}

		internal decimal GetAssetIncomeCanton(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			return asset.Value.IncomeCanton;
		}

		internal bool IsUndistributedInheritanceAssetFederal(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			return asset.Key.AssetType == AssetType.UndistributedInheritance;
		}

		internal decimal GetAssetIncomeFederalForSum(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			return asset.Value.IncomeFederal;
		}

		/// <summary>
		/// Matches the other yielding asset types (misc, accounts, savings, life insurance, usufruct);
		/// participations, securities, undistributed inheritances and vehicles return false.
		/// </summary>
		internal bool IsExcludedAssetKind(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			// Each nested check returns true as soon as the type matches Misc, Account, Savings or
			// LifeInsurance, and the innermost one decides on Usufruct alone.
			if (asset.Key.AssetType != AssetType.Misc)
			{
				if (asset.Key.AssetType != AssetType.Account)
				{
					if (asset.Key.AssetType != AssetType.Savings)
					{
						if (asset.Key.AssetType != AssetType.LifeInsurance)
						{
							return asset.Key.AssetType == AssetType.Usufruct;
						}
						return true;
					}
					return true;
				}
				return true;
			}
			return true;
		}

		internal decimal GetAssetIncomeCantonAmount(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			return asset.Value.IncomeCanton;
		}

		internal decimal GetAssetIncomeFederalForTotal(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			return asset.Value.IncomeFederal;
		}

		internal void ApplyFurtherDeductions(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			// The result object is taken first so the sum can be stored on it at the end.
			IncomeDomicileRepartitionIncomeResult repartitionIncome = domicile.Value.DetailResult.RepartitionIncome;
			Collection<DetailCorrectionResult> corrections = domicile.Value.DetailResult.CorrectionResults;
			// The filter delegate is built once from Instance, kept in DetailCorrectionFilter and
			// reused on later calls; the selector below is cached the same way in
			// CantonCorrectionSelector.
			Func<DetailCorrectionResult, bool> filter = DetailCorrectionFilter;
			if (filter == null)
			{
				filter = (DetailCorrectionFilter = Instance.IsNegativeCantonCorrection);
			}
			// Only negative canton corrections pass, so the stored total is zero or negative:
			// corrections -300, 500 and -200 give -500, and an empty collection gives 0.
			IEnumerable<DetailCorrectionResult> negativeCorrections = corrections.Where(filter);
			Func<DetailCorrectionResult, decimal> selector = CantonCorrectionSelector;
			if (selector == null)
			{
				selector = (CantonCorrectionSelector = Instance.GetCantonCorrection);
			}
			repartitionIncome.FurtherObjectRelatedDeductions = negativeCorrections.Sum(selector);
		}

		internal bool IsNegativeCantonCorrection(DetailCorrectionResult correction)
		{
			// Zero is not negative, so a zero correction is left out.
			return correction.IncomeCanton < decimal.Zero;
		}

		internal decimal GetCantonCorrection(DetailCorrectionResult correction)
		{
			return correction.IncomeCanton;
		}

		internal decimal GetFurtherDeductions(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			return domicile.Value.DetailResult.RepartitionIncome.FurtherObjectRelatedDeductions;
		}

		/// <summary>
		/// Federal counterpart of ApplyFurtherDeductions that returns the sum instead of storing
		/// it, with its delegates cached in DetailCorrectionFilter2 and
		/// DetailCorrectionDecimalSelector5.
		/// </summary>
		internal decimal SumNegativeFederalCorrections(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			Collection<DetailCorrectionResult> corrections = domicile.Value.DetailResult.CorrectionResults;
			Func<DetailCorrectionResult, bool> filter = DetailCorrectionFilter2;
			if (filter == null)
			{
				filter = (DetailCorrectionFilter2 = Instance.IsNegativeFederalCorrection);
			}
			IEnumerable<DetailCorrectionResult> negativeCorrections = corrections.Where(filter);
			Func<DetailCorrectionResult, decimal> selector = DetailCorrectionDecimalSelector5;
			if (selector == null)
			{
				selector = (DetailCorrectionDecimalSelector5 = Instance.GetFederalCorrection);
			}
			return negativeCorrections.Sum(selector);
		}

		internal bool IsNegativeFederalCorrection(DetailCorrectionResult correction)
		{
			decimal? incomeFederal = correction.IncomeFederal;
			decimal zero = default(decimal);
			// This is a lifted comparison, so a null IncomeFederal compares as false and is
			// filtered out.
			return incomeFederal < zero;
		}

		internal decimal GetFederalCorrection(DetailCorrectionResult correction)
		{
			// A null federal correction counts as zero.
			if (!correction.IncomeFederal.HasValue)
			{
				return decimal.Zero;
			}
			return correction.IncomeFederal.Value;
		}

		/// <summary>
		/// Complement of IsNonLeadingBusiness; together they split businesses by IsLeading.
		/// </summary>
		internal bool IsLeadingBusiness(IncomeDetailBusiness business)
		{
			return business.IsLeading;
		}

		internal int GetDetailBusinessId(IncomeDetailBusiness business)
		{
			return business.Id;
		}

		internal decimal GetProfitCanton(DetailBusinessResult businessResult)
		{
			return businessResult.ProfitCanton;
		}

		internal decimal GetInterestsOnDebts(IncomeDetailBusiness business)
		{
			return business.InterestsOnDebts;
		}

		internal decimal GetProfitFederalOrZero(DetailBusinessResult businessResult)
		{
			// A missing federal profit gives zero, the same as GetProfitFederalAmount.
			if (!businessResult.ProfitFederal.HasValue)
			{
				return decimal.Zero;
			}
			return businessResult.ProfitFederal.Value;
		}

		internal decimal GetDebtInterests(IncomeDetailBusiness business)
		{
			return business.InterestsOnDebts;
		}

		internal bool IsNonLeadingBusiness(IncomeDetailBusiness business)
		{
			return !business.IsLeading;
		}

		internal int GetDetailBusinessIdentifier(IncomeDetailBusiness business)
		{
			return business.Id;
		}

		internal decimal GetProfitCantonAmount(DetailBusinessResult businessResult)
		{
			return businessResult.ProfitCanton;
		}

		internal decimal GetDebtInterestsAmount(IncomeDetailBusiness business)
		{
			return business.InterestsOnDebts;
		}

		internal decimal GetProfitFederalAmount(DetailBusinessResult businessResult)
		{
			if (!businessResult.ProfitFederal.HasValue)
			{
				return decimal.Zero;
			}
			return businessResult.ProfitFederal.Value;
		}

		internal decimal GetDebtInterestsValue(IncomeDetailBusiness business)
		{
			return business.InterestsOnDebts;
		}

		internal decimal GetPropertyValueGainCorrectionCanton(DetailRealEstateResult realEstate)
		{
			return realEstate.PropertyValueGainIncreaseCorrectionCanton;
		}

		internal bool IsNonBusinessRealEstate(IncomeDetailAsset asset)
		{
			// Returns true only for a non-business asset whose type is Participation; every
			// business asset is false.
			if (!asset.IsBusinessAsset)
			{
				return asset.AssetType == AssetType.Participation;
			}
			return false;
		}

		internal decimal GetAssetIncomeFirst(IncomeDetailAsset asset)
		{
			return asset.Income;
		}

		internal decimal GetAssetIncomeSecond(IncomeDetailAsset asset)
		{
			return asset.Income;
		}

		internal decimal GetAssetIncomeThird(IncomeDetailAsset asset)
		{
			return asset.Income;
		}

		internal decimal GetAssetIncomeFourth(IncomeDetailAsset asset)
		{
			return asset.Income;
		}

		internal decimal GetNotionalRentalValueCanton(DetailRealEstateResult realEstate)
		{
			return realEstate.NotionalRentalValueCanton;
		}

		internal decimal GetNotionalRentalValueFederal(DetailRealEstateResult realEstate)
		{
			// GetValueOrDefault turns a null federal rental value into 0.
			return realEstate.NotionalRentalValueFederal.GetValueOrDefault();
		}

		internal decimal GetRentalIncomeCanton(DetailRealEstateResult realEstate)
		{
			return realEstate.RentalIncomeCanton;
		}

		internal decimal GetRentalIncomeFederalOrZero(DetailRealEstateResult realEstate)
		{
			// A null federal rental income counts as zero.
			if (!realEstate.RentalIncomeFederal.HasValue)
			{
				return decimal.Zero;
			}
			return realEstate.RentalIncomeFederal.Value;
		}

		internal decimal GetExpensesAndGroundRentCanton(DetailRealEstateResult realEstate)
		{
			// Canton expenses plus ground rent, e.g. 4000 + 600 = 4600.
			return realEstate.ExpensesCanton + realEstate.GroundRentCanton;
		}

		internal decimal GetExpensesAndGroundRentFederal(DetailRealEstateResult realEstate)
		{
			// Each nullable federal part falls back to zero on its own, so null expenses with
			// ground rent 600 give 600.
			return realEstate.ExpensesFederal.GetValueOrDefault() + (realEstate.GroundRentFederal ?? decimal.Zero);
		}
	}

	private sealed class RepartitionContext
	{
		/// <summary>
		/// Source of the cantonal first-repartition total that each domicile receives a share of.
		/// </summary>
		public IncomeTaxPayerResult TaxPayerResult;

		/// <summary>
		/// Copied into every repartition created by CreateDebtInterestsSurplusRepartition.
		/// </summary>
		public int Sequence;

		/// <summary>
		/// Both dictionaries are keyed by domicile Id, and the indexers below throw
		/// KeyNotFoundException for an Id that is missing.
		/// </summary>
		public Dictionary<int, bool> SurplusFlagsById;

		public Dictionary<int, decimal> YieldAssetsById;

		public Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, DebtInterestsSurplusRepartition> DebtSurplusRepartitionSelector;

		public Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, bool> DomicileSurplusFilter;

		public Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, bool> DomicileYieldFilter;

		public Action<KeyValuePair<int, DebtInterestsSurplusRepartition>> SurplusRepartitionSetter;

		public Func<KeyValuePair<int, DebtInterestsSurplusRepartition>, bool> SurplusRepartitionFilter;

		internal void SetFirstRepartitionInterestsOnDebt(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			// Domicile share = cantonal total × domicile quota, e.g. 10000 × 0.25 = 2500.
			domicile.Value.DetailResult.RepartitionIncome.FirstRepartitionInterestsOnDebt = TaxPayerResult.RepartitionIncome.FirstRepartitionInterestsOnDebtCantonal * domicile.Value.DetailResult.RepartitionIncome.FirstRepartitionInterestsOnDebtQuota;
		}

		internal DebtInterestsSurplusRepartition CreateDebtInterestsSurplusRepartition(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			// Only Sequence is set here; the surplus, quota and yield amounts keep their defaults
			// until later steps fill them.
			return new DebtInterestsSurplusRepartition
			{
				Sequence = Sequence,
			};
		}

		internal bool GetSurplusFlag(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			return SurplusFlagsById[domicile.Key.Id];
		}

		internal bool HasPositiveYieldWithoutSurplus(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			// True only when the domicile has no surplus flag and strictly positive yield; a yield
			// of 0 gives false.
			if (!SurplusFlagsById[domicile.Key.Id])
			{
				return YieldAssetsById[domicile.Key.Id] > decimal.Zero;
			}
			return false;
		}

		internal void SetYieldAssets(KeyValuePair<int, DebtInterestsSurplusRepartition> repartition)
		{
			// YieldAssets = base yield + surplus before + surplus after, e.g. 5000 + 0 + (-400) =
			// 4600.
			repartition.Value.YieldAssets = YieldAssetsById[repartition.Key] + repartition.Value.DebtInterestsSurplusBeforeRepartition + repartition.Value.DebtInterestsSurplusAfterRepartition;
		}

		internal bool IsYieldAssetsUnchanged(KeyValuePair<int, DebtInterestsSurplusRepartition> repartition)
		{
			// True when the two repartition amounts cancel out or are both zero.
			return repartition.Value.YieldAssets == YieldAssetsById[repartition.Key];
		}

		internal void SetYieldAssetsAfterRepartition(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			// Sum of four parts, e.g. yield 4600 + equity adjustment 200 + production offset -1200
			// + manual allocation 0 = 3600.
			domicile.Value.DetailResult.RepartitionIncome.YieldAssetsAfterRepartition = YieldAssetsById[domicile.Key.Id] + domicile.Value.DetailResult.RepartitionIncome.AdjustmentEquityCapitalInterest + domicile.Value.DetailResult.RepartitionIncome.ProductionCostsSurplusOffset + domicile.Key.IncomeDetails.RepartitionIncome.ManualAllocationNetYieldAssetsTwo;
		}
	}

	private sealed class DomicileContext
	{
		public IncomeDomicile Domicile;

		internal bool IsDetailInDomicilePeriod(IncomeDetailBusiness business)
		{
			// Passes the domicile's dates first and the business's dates second to
			// CommonLogic.IsInPeriod.
			return CommonLogic.IsInPeriod(Domicile.StartDate, Domicile.EndDate, business.StartDate, business.EndDate);
		}
	}

	private sealed class DebtSurplusLoop
	{
		/// <summary>
		/// Holds the same repartition objects that AddSurplusRepartition puts into each domicile's
		/// list, so values set through this dictionary show up in those lists too.
		/// </summary>
		public Dictionary<int, DebtInterestsSurplusRepartition> SurplusRepartitionsById;

		public RepartitionContext Context;

		internal void SetSurplusBeforeRepartition(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			// The surplus is the amount by which yield falls below zero: yield -1500 gives 1500,
			// and yield 800 gives 0.
			SurplusRepartitionsById[domicile.Key.Id].DebtInterestsSurplusBeforeRepartition = Math.Max(decimal.Zero, -Context.YieldAssetsById[domicile.Key.Id]);
		}

		internal void SetAssetsWithPositiveYield(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			// Copies the domicile's AssetsTotal, which SetAssetsQuota later divides by the total.
			SurplusRepartitionsById[domicile.Key.Id].AssetsWithPositiveYield = domicile.Value.DetailResult.RepartitionAssets.AssetsTotal;
		}

		internal void AddSurplusRepartition(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			domicile.Value.DetailResult.RepartitionIncome.DebtInterestsSurplusRepartitions.Add(SurplusRepartitionsById[domicile.Key.Id]);
		}
	}

	private sealed class QuotaCalculator
	{
		/// <summary>
		/// Holds the totals over all domiciles, and must be set before either method runs.
		/// </summary>
		public DebtInterestsSurplusRepartition TotalSurplusRepartition;

		internal void SetAssetsQuota(KeyValuePair<int, DebtInterestsSurplusRepartition> repartition)
		{
			// Quota = domicile assets / total assets, e.g. 40000 / 100000 = 0.4. A total of zero
			// throws DivideByZeroException, because decimal division does.
			repartition.Value.AssetsQuota = repartition.Value.AssetsWithPositiveYield / TotalSurplusRepartition.AssetsWithPositiveYield;
		}

		internal void SetSurplusAfterRepartition(KeyValuePair<int, DebtInterestsSurplusRepartition> repartition)
		{
			// Hands out the total surplus as a negative amount by quota, e.g. a total
			// before-surplus of 1000 × 0.4 gives -400. It reads AssetsQuota, so SetAssetsQuota
			// must run first.
			repartition.Value.DebtInterestsSurplusAfterRepartition = -TotalSurplusRepartition.DebtInterestsSurplusBeforeRepartition * repartition.Value.AssetsQuota;
		}
	}

	private sealed class ParticipationContext
	{
		public decimal ParticipationPartThreshold;

		public decimal ValueThreshold;

		public decimal ParticipationMinimum;

		public int QualificationYear;

		internal bool IsAboveThresholds(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			// An asset whose participation part reaches the part threshold passes at once.
			// Otherwise it passes only when a positive ValueThreshold is set and its Value reaches
			// it, so part 5 against threshold 10 with ValueThreshold 0 gives false.
			if (!(asset.Key.ParticipationPart >= ParticipationPartThreshold))
			{
				if (!(ValueThreshold > decimal.Zero))
				{
					return false;
				}
				return asset.Key.Value >= ValueThreshold;
			}
			return true;
		}

		internal bool IsParticipationAtLeastMinimum(KeyValuePair<IncomeDetailAsset, DetailAssetsResult> asset)
		{
			// The comparison is inclusive, so a part equal to the minimum passes.
			return asset.Key.ParticipationPart >= ParticipationMinimum;
		}

		internal void SetPartRateProcedure(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			// Stores the negation of the wrapper's answer for the qualification year and the
			// domicile's canton.
			domicile.Value.DetailResult.RepartitionIncome.IsPartRateProcedure = !TaxWrapper.Instance.QualParticipationReductionIncome(QualificationYear, domicile.Key.DomicileData.Canton);
		}
	}

	private sealed class AssetIdMatcher
	{
		public IncomeDetailAsset AssetToMatch;

		internal bool IsSameAssetId(DetailAssetsResult assetResult)
		{
			// Used as a predicate to find the result whose Id equals the captured asset's Id.
			return assetResult.Id == AssetToMatch.Id;
		}
	}

	private sealed class BusinessIdMatcher
	{
		public IncomeDetailBusiness BusinessToMatch;

		internal bool IsSameBusinessId(DetailBusinessResult businessResult)
		{
			return businessResult.Id == BusinessToMatch.Id;
		}
	}

	private sealed class DomicileMatcher
	{
		public IncomeDomicileResult DomicileResultToMatch;

		internal bool IsSameDomicileId(KeyValuePair<IncomeDomicile, IncomeDomicileResult> domicile)
		{
			// Compares the input domicile's Id with the result's DomicileId.
			return domicile.Key.Id == DomicileResultToMatch.DomicileId;
		}
	}

	private sealed partial class DomicileParticipationContext
	{
		public IEnumerable<int> PrimaryResultIds;

		public IEnumerable<int> SecondaryResultIds;

		public decimal FirstAmount;

		public decimal SecondAmount;

		public decimal ParticipationFloor;

		internal bool IsInPrimaryIds(DetailBusinessResult businessResult)
		{
			// Contains runs on the IEnumerable each time it is called, so the id sequence is
			// scanned once per business result.
			return PrimaryResultIds.Contains(businessResult.Id);
		}

		internal bool IsInSecondaryIds(DetailBusinessResult businessResult)
		{
			return SecondaryResultIds.Contains(businessResult.Id);
		}
	}
}
