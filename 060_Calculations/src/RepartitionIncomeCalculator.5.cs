using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using Logic = LorroTia.SelneRel.TaxCalculation.Calculations.Common.CommonLogic;

internal partial class RepartitionIncomeCalculator
{
    /// <summary>
    /// Spreads loss adjustments and manual allocations over the domiciles, then balances business
    /// and real-estate results between negative and positive domiciles. Each step reads values
    /// written by an earlier one, so the order of steps must stay as it is.
    /// </summary>
    private void AllocateLossAdjustments(LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeTaxPayerResult taxPayerResult, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<LorroTia.SelneRel.BusinessObjects.IncomeDomicile, LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult>> domiciles, LorroTia.SelneRel.BusinessObjects.IncomeDomicile referenceDomicile, LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult referenceDomicileResult, System.Collections.Generic.Dictionary<int, bool> selectedDomicileIds) {
        DomicileAllocationContext context = new DomicileAllocationContext();

        context.ReferenceDomicile = referenceDomicile;
        context.SelectedDomicileIds = selectedDomicileIds;
        context.ReferenceDomicileResult = referenceDomicileResult;
        context.TaxPayerResult = taxPayerResult;

        // This must run first, because the loss-adjustment sums below read the values it sets on
        // the selected domiciles.
        Logic.SetLossAdjustmentInCantonAndMainDomicile(domiciles.Where(context.IsSelectedDomicile), context.ReferenceDomicile.Id);

        /// Beginning of acquainting tax authorities (Cantonal and municipal)
        context.ReferenceDomicileResult.DetailResult.RepartitionIncome.LossAdjustmentMainDomicile = -domiciles.Where(context.IsNotReferenceDomicile).Sum(a => a.Value.LossAdjustmentCantonal);
        context.TaxPayerResult.RepartitionIncome.LossAdjustmentMainDomicileCantonal = domiciles.Sum(a => a.Value.LossAdjustmentCantonalCanton);
        context.TaxPayerResult.RepartitionIncome.ManualAllocationPureIncomeCantonal = domiciles.Sum(a => a.Value.ManualAllocationPureIncomeCantonal);

        // The community share is what is left of the cantonal manual allocation after the canton
        // share. For example, 1000 minus 600 gives 400.
        domiciles.ForEach(a => a.Value.ManualAllocationPureIncomeCantonalCommunity = a.Value.ManualAllocationPureIncomeCantonal - a.Value.ManualAllocationPureIncomeCantonalCanton);

        context.TaxPayerResult.RepartitionIncome.PureIncomeAfterManualAllocationCantonal = domiciles.Sum(a => a.Value.PureIncomeCantonalAfterManualAllocation);
        // Business equalization values must be set here, before the minimum and sum below read
        // them.
        domiciles.Where(context.IsSelectedDomicileAlternate)
          .ForEach(DelegateCache.Instance.SetBusinessEqualizationSwitzerland);

        // This is the size of the most negative business value, or zero when none is negative. For
        // example, values -300 and 500 give 300. Min throws on an empty sequence, so domiciles
        // must not be empty.
        decimal businessEqualizationNegative = decimal.Abs(decimal.Min(decimal.Zero, domiciles.Min(DelegateCache.Instance.GetBusinessEqualizationSwitzerland)));
        decimal businessEqualizationPositive = domiciles.Where(DelegateCache.Instance.IsDomicileTypeOne)
                                                  .Sum(DelegateCache.Instance.GetBusinessEqualizationSwitzerlandValue);

        // The amount balanced can never be more than what the positive domiciles hold. For
        // example, 300 negative and 200 positive give 200.
        context.ReferenceDomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationBusiness = decimal.Min(businessEqualizationNegative, businessEqualizationPositive);

        domiciles.Where(context.IsOtherSelectedDomicile)
          .ForEach(context.AssignBusinessPositiveDomicileIncome);

        context.TaxPayerResult.RepartitionIncome.PureIncomeEqualizationBusinessPositiveDomicilesCantonal = domiciles.Where(context.IsNotReferenceDomicileForBusiness).Sum(DelegateCache.Instance.GetBusinessPositiveDomicilesOrZero);

        domiciles.Where(context.IsNotReferenceDomicileForPositive)
          .ForEach(context.AssignBusinessQuota);

        context.TaxPayerResult.RepartitionIncome.PureIncomeQuotaBusinessCantonal = domiciles.Sum(DelegateCache.Instance.GetQuotaBusinessOrZero);

        // Business equalization is only spread when there is something to balance. Otherwise the
        // per-domicile values keep what was set before.
        if (context.ReferenceDomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationBusiness > decimal.Zero)
        {
            domiciles.Where(context.IsNotReferenceDomicileForQuota)
              .ForEach(context.AssignBusinessEqualization);
        }

        // This sum is taken after the business equalization is spread, so it includes that result.
        context.TaxPayerResult.RepartitionIncome.PureIncomeEqualizationBusinessCantonal = domiciles.Sum(a => a.Value.PureIncomeEqualizationBusinessCanton);
        context.TaxPayerResult.RepartitionIncome.ManualAllocationPureIncomeBusinessCantonal = domiciles.Sum(DelegateCache.Instance.GetManualPureIncomeBusiness);

        domiciles.ForEach(DelegateCache.Instance.SetPureIncomeAfterBusinessEqualization);

        context.TaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationBusinessCantonal = domiciles.Sum(a => a.Value.PureIncomeAfterEqualizationBusinessCanton);

        // The federal total is copied over unchanged, because business equalization here applies
        // only at the cantonal level.
        context.TaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationBusinessFederal = context.TaxPayerResult.RepartitionIncome.PureIncomeFederal;

        domiciles.Where(DelegateCache.Instance.HasNoCountry)
          .ForEach(DelegateCache.Instance.SetRealEstateEqualizationSwitzerland);

        // This does the same as the business step, but reads the real-estate equalization values
        // set just above. An empty domiciles list throws here too.
        decimal amountBusinessIncomesNegative = decimal.Abs(decimal.Min(decimal.Zero, domiciles.Min(DelegateCache.Instance.GetRealEstateEqualizationSwitzerland)));
        decimal amountBusinessIncomesPositive = domiciles.Where(DelegateCache.Instance.IsDomicileTypeTwo)
                                                  .Sum(a => a.Value.PureIncomeEqualizationRealEstateCanton);

        // The real-estate amount is capped at the smaller of the negative and positive totals, in
        // the same way as business.
        context.ReferenceDomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstate = decimal.Min(amountBusinessIncomesNegative, amountBusinessIncomesPositive);

        domiciles.Where(context.IsOtherPositiveSelectedDomicile).ForEach(DelegateCache.Instance.SetRealEstatePositiveDomiciles);
        context.TaxPayerResult.RepartitionIncome.PureIncomeEqualizationRealEstatePositiveDomicilesCantonal = domiciles.Where(context.IsNotReferenceDomicileForRealEstate).Sum(DelegateCache.Instance.GetRealEstatePositiveDomicilesOrZero);

        domiciles.Where(context.IsNotReferenceDomicileForRealEstateQuota)
          .ForEach(context.AssignRealEstateQuota);

        context.TaxPayerResult.RepartitionIncome.PureIncomeQuotaRealEstateCantonal = domiciles.Sum(DelegateCache.Instance.GetQuotaRealEstateOrZero);

        // Real-estate equalization is only spread when the capped amount is above zero.
        if (context.ReferenceDomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstate > decimal.Zero)
        {
            domiciles.Where(context.IsNotReferenceDomicileForRealEstateEqualization)
              .ForEach(context.AssignRealEstateEqualization);
        }

        context.TaxPayerResult.RepartitionIncome.ManualAllocationPureIncomeRealEstateCantonal = domiciles.Sum(a => a.Value.ManualAllocationPureIncomeRealEstateCantonal);

        // The community share of the real-estate manual allocation is the cantonal amount minus
        // the canton share.
        domiciles.ForEach(a => a.Value.ManualAllocationPureIncomeRealEstateCantonalCommunity = a.Value.ManualAllocationPureIncomeRealEstateCantonal - a.Value.ManualAllocationPureIncomeRealEstateCantonalCanton);

        context.TaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationCantonal = domiciles.Sum(a => a.Value.PureIncomeAfterEqualizationCantonal);

        // The federal result carries over from the business step unchanged, since real-estate
        // balancing here is cantonal only.
        context.TaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationFederal = context.TaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationBusinessFederal;
        /// End of acquainting tax authorities (Cantonal and municipal)
    }
}
