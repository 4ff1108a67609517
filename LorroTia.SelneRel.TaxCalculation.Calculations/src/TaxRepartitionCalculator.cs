/*
 * Turns the results of the repartition calculation into final cantonal and federal taxable income,
 * a domicile's income after deductions, and taxable assets. The income methods share one pattern:
 * a base sum is clamped at zero, then privileged dividends are adjusted by factors from
 * TaxWrapper, then the result is clamped again. The asset methods return zero for a zero
 * repartition factor; otherwise they scale RepartitionValueTwo by that factor and add the
 * allocation terms. SumSurchargeOnDebts totals one field over every domicile result through a
 * lazily cached delegate.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;

class TaxRepartitionCalculator {
	public static decimal CalculateCantonalTaxableIncome(IncomeDomicileResult domicileResult, IncomeDomicile domicile, IncomeTaxPayerResult taxPayerResult, int taxYear, CantonType canton)
	{
		// Deductions are added, so they enter with the sign they are stored with. The clamp
		// applies before the dividend adjustment, so a negative base counts as zero.
		decimal taxableIncome = Math.Max(decimal.Zero, taxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationCantonal + domicileResult.DetailResult.RepartitionIncome.OtherDeductionsTotal + domicileResult.DetailResult.RepartitionIncome.SocialDeductionsTotal + taxPayerResult.RepartitionIncome.ManualAllocationSocialDeductionsCantonal);
		int reductionFlag;
		if (TaxWrapper.Instance.QualParticipationReductionIncome(taxYear, canton)) {
			reductionFlag = 0;
		} else {
			reductionFlag = 1;
		}
		if (reductionFlag == 0) {
			// Each factor minus one is the part of the dividends that is removed. Example: factor
			// 0.7 on 10,000 privileged dividends adds -3,000, leaving 70% taxed. Private and
			// business-asset dividends use separate factors, selected by the boolean argument.
			taxableIncome += ((TaxWrapper.Instance.QualParticipationTaxationIncome(taxYear, canton, false) - decimal.One) * taxPayerResult.RepartitionIncome.PriviledgedDividendsCantonal + (TaxWrapper.Instance.QualParticipationTaxationIncome(taxYear, canton, true) - decimal.One) * taxPayerResult.RepartitionIncome.DividendsOnBusinessAssetPriviledgedCantonal);
		}
		// The dividend adjustment can push a small base below zero again, so the result is clamped
		// a second time.
		return Math.Max(decimal.Zero, taxableIncome);
	}

	public static decimal CalculateFederalTaxableIncome(IncomeTaxPayer taxPayer, IncomeTaxPayerResult taxPayerResult, int taxYear)
	{
		// Mirrors the cantonal method but uses federal totals. Manual social deductions come from
		// the taxpayer's own input rather than from the result.
		decimal taxableIncome = Math.Max(decimal.Zero, taxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationFederal + taxPayerResult.RepartitionIncome.OtherDeductionsTotalFederal + taxPayerResult.RepartitionIncome.SocialDeductionsFederal + taxPayer.IncomeTaxPayerRepartitionIncome.ManualAllocationSocialDeductions);
		int reductionFlag;
		// A null canton asks TaxWrapper for the federal rules.
		if (TaxWrapper.Instance.QualParticipationReductionIncome(taxYear, null)) {
			reductionFlag = 0;
		} else {
			reductionFlag = 1;
		}
		if (reductionFlag == 0) {
			taxableIncome += ((TaxWrapper.Instance.QualParticipationTaxationIncome(taxYear, null, false) - decimal.One) * taxPayerResult.RepartitionIncome.PriviledgedDividendsFederal + (TaxWrapper.Instance.QualParticipationTaxationIncome(taxYear, null, true) - decimal.One) * taxPayerResult.RepartitionIncome.DividendsOnBusinessAssetPriviledgedFederal);
		}
		return Math.Max(decimal.Zero, taxableIncome);
	}

	public static decimal CalculateDomicileIncomeAfterDeductions(IncomeTaxPayerResult taxPayerResult, IncomeDomicileResult domicileResult, IncomeDomicile domicile, CantonType canton, int taxYear, IncomeDomicileRepartitionIncomeResult repartitionIncome)
	{
		decimal? priviledgedDividends = default;
		decimal dividendReduction;
		dividendReduction = default(decimal);
		int reductionFlag;
		if (TaxWrapper.Instance.QualParticipationReductionIncome(taxYear, canton)) {
			reductionFlag = 0;
		} else {
			reductionFlag = 1;
		}
		if (reductionFlag == 0) {
			// The reduction is the untaxed part of the dividends, dividends times (1 - factor).
			// Example: 10,000 with factor 0.6 gives 4,000. Private dividends are nullable and add
			// to the reduction only when present.
			dividendReduction = domicileResult.DetailResult.RepartitionIncome.DividendsOnBusinessAssetPriviledged - TaxWrapper.Instance.QualParticipationTaxationIncome(taxYear, canton, true) * domicileResult.DetailResult.RepartitionIncome.DividendsOnBusinessAssetPriviledged;
			priviledgedDividends = domicileResult.DetailResult.RepartitionIncome.PriviledgedDividends;
			if (priviledgedDividends.HasValue) {
				decimal dividendsValue = priviledgedDividends.Value;
				decimal taxationFactor = TaxWrapper.Instance.QualParticipationTaxationIncome(taxYear, canton, false);
				dividendReduction += dividendsValue - taxationFactor * dividendsValue;
			}
		}
		// When the taxpayer and this domicile disagree on recovery of losses incurred abroad, the
		// caller's repartitionIncome is used in place of the domicile's own figures. If
		// repartitionIncome is null, the code falls back to the domicile result.
		if (taxPayerResult.RepartitionAssets.AreRecoveryLossesIncurredAbroad != domicileResult.DetailResult.RepartitionAssets.AreRecoveryLossesIncurredAbroad) {
			int incomeFlag;
			if (repartitionIncome != null) {
				incomeFlag = 0;
			} else {
				incomeFlag = 1;
			}
			if (incomeFlag == 0) {
				return Math.Max(decimal.Zero, repartitionIncome.PureIncomeAfterEqualization + repartitionIncome.DeductionsAccordingToQuotaTotal + domicile.IncomeDetails.RepartitionIncome.ManualAllocationSocialDeductions - dividendReduction);
			}
		}
		return Math.Max(decimal.Zero, domicileResult.DetailResult.RepartitionIncome.PureIncomeAfterEqualization + domicileResult.DetailResult.RepartitionIncome.DeductionsAccordingToQuotaTotal - dividendReduction + domicile.IncomeDetails.RepartitionIncome.ManualAllocationSocialDeductions);
	}

	public static decimal CalculateTaxableAssets(IncomeDomicileResult domicileResult, IncomeDomicile domicile, IncomeTaxPayerResult taxPayerResult)
	{
		// Subtracting a social deduction times minus one adds it, so its sign carries through as
		// stored. A zero repartition factor, which the division cannot take, gives zero.
		if (domicileResult.DetailResult.RepartitionAssets.RepartitionFactor == decimal.Zero) {
			return decimal.Zero;
		}
		// The term RepartitionValueTwo / factor - RepartitionValueTwo equals value × (1/factor -
		// 1). Example: 100,000 at factor 0.8 adds 25,000. Taxpayer-level totals are combined with
		// this domicile's factor, social deduction and qualified participation reductions.
		return Math.Max(decimal.Zero, taxPayerResult.RepartitionAssets.NetAssetsOne + (taxPayerResult.RepartitionAssets.RepartitionValueTwo / domicileResult.DetailResult.RepartitionAssets.RepartitionFactor - taxPayerResult.RepartitionAssets.RepartitionValueTwo) - domicileResult.DetailResult.RepartitionAssets.SocialDeductionsForCanton * decimal.MinusOne + domicileResult.DetailResult.RepartitionAssets.ReductionsForQualifiedParticipations + domicile.IncomeDetails.Various.OtherSocialDeductionsAssets + taxPayerResult.RepartitionAssets.SeparateAssetsCollective + taxPayerResult.RepartitionAssets.ManualAllocationTaxableAssets + taxPayerResult.RepartitionAssets.ManualAllocationNetAssets);
	}

	public static decimal CalculateDomicileTaxableAssets(IncomeDomicileResult domicileResult, IncomeDomicile domicile, IncomeTaxPayerResult taxPayerResult)
	{
		int differenceFlag;
		// This guard covers a zero repartition factor, which would otherwise reach the division.
		if (domicileResult.DetailResult.RepartitionAssets.RepartitionFactor == decimal.Zero) {
			differenceFlag = 0;
		} else {
			differenceFlag = 1;
		}
		if (differenceFlag == 0) {
			return decimal.Zero;
		}
		// Unlike CalculateTaxableAssets, this uses the domicile's own asset figures. The social
		// deduction is taken as an absolute value, so it is always subtracted whatever its stored
		// sign. It is scaled by the domicile-view quota. Example: a deduction of 20,000 or -20,000
		// with quota 0.4 subtracts 8,000.
		return Math.Max(decimal.Zero, domicileResult.DetailResult.RepartitionAssets.NetAssetsOne + domicileResult.DetailResult.RepartitionAssets.ReductionsForQualifiedParticipations + (domicileResult.DetailResult.RepartitionAssets.RepartitionValueTwo / domicileResult.DetailResult.RepartitionAssets.RepartitionFactor - domicileResult.DetailResult.RepartitionAssets.RepartitionValueTwo) - Math.Abs(domicileResult.DetailResult.RepartitionAssets.SocialDeductionsForCanton) * domicileResult.DetailResult.RepartitionAssets.NetAssetsTwoQuotaDomicileView + domicile.IncomeDetails.RepartitionAssets.ManualAllocationTaxableAssets + domicileResult.DetailResult.RepartitionAssets.SeparateAssetsCollective + domicile.IncomeDetails.Various.OtherSocialDeductionsAssets + domicile.IncomeDetails.RepartitionAssets.ManualAllocationNetAssets);
	}

	public static decimal SumSurchargeOnDebts(IncomeTaxPayerResult taxPayerResult)
	{
		Collection<IncomeDomicileResult> domicileResults = taxPayerResult.DomicileResults;
		// The delegate is built on the first call and stored in a static field; later calls reuse
		// it. Sum over an empty collection returns zero.
		Func<IncomeDomicileResult, decimal> selector = SurchargeOnDebtsSelector.CachedSurchargeSelector;
		if ((selector == null ? false : true) == false) {
			selector = new Func<IncomeDomicileResult, decimal>(SurchargeOnDebtsSelector.Instance.GetSurchargeOnDebts);
			SurchargeOnDebtsSelector.CachedSurchargeSelector = selector;
		}
		return domicileResults.Sum(selector);
	}

	/// <summary>
	/// Provides the single instance whose method backs the cached delegate, so the delegate is
	/// built once and not on each call.
	/// </summary>
	[Serializable]
    private sealed class SurchargeOnDebtsSelector
    {
        public static readonly SurchargeOnDebtsSelector Instance = new SurchargeOnDebtsSelector();
        public static Func<IncomeDomicileResult, decimal> CachedSurchargeSelector;

        internal decimal GetSurchargeOnDebts(IncomeDomicileResult domicileResult)
        {
            return domicileResult.DetailResult.RepartitionIncome.SurchargeOnDebts;
        }
    }
}
