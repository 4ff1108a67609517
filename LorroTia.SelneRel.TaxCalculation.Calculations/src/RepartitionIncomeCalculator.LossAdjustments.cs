/*
 * Moves pure income between domiciles in three chained stages and fills in each domicile's detail
 * result and the taxpayer's cantonal totals. The stages are loss adjustments plus manual
 * allocation, then business equalization, then real-estate equalization. Each stage starts from
 * the previous stage's after-figure. It then adds that stage's equalization and manual amounts,
 * and the cantonal total is summed over all domiciles. A DomicileAllocationContext holds the
 * reference domicile, its result, the selection map and the taxpayer result, and supplies the
 * filters and per-domicile assign steps used at each stage. Federal totals are copied through
 * unchanged.
 */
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
    /// Writes its results into the given result objects. domiciles must not be empty, because the
    /// Min calls in both equalization stages throw on an empty sequence.
    /// </summary>
    private void AllocateLossAdjustments(LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeTaxPayerResult taxPayerResult, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<LorroTia.SelneRel.BusinessObjects.IncomeDomicile, LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult>> domiciles, LorroTia.SelneRel.BusinessObjects.IncomeDomicile referenceDomicile, LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult referenceDomicileResult, System.Collections.Generic.Dictionary<int, bool> selectedDomicileIds) {
        // The context carries the inputs so that its predicate and assign methods, passed to Where
        // and ForEach below, can see the reference domicile and the selection.
        DomicileAllocationContext context = new DomicileAllocationContext();

        context.ReferenceDomicile = referenceDomicile;
        context.SelectedDomicileIds = selectedDomicileIds;
        context.ReferenceDomicileResult = referenceDomicileResult;
        context.TaxPayerResult = taxPayerResult;

        // Only selected domiciles are passed, together with the reference Id. The loss adjustments
        // read in the following lines depend on this call running first.
        Logic.SetLossAdjustmentInCantonAndMainDomicile(domiciles.Where(context.IsSelectedDomicile), context.ReferenceDomicile.Id);

        /// Beginning of acquainting tax authorities (Cantonal and municipal)
        context.ReferenceDomicileResult.DetailResult.RepartitionIncome.LossAdjustmentMainDomicile = -domiciles.Where(context.IsNotReferenceDomicile).Sum(a => a.Value.DetailResult.RepartitionIncome.LossAdjustmentMainDomicile);
        // The reference domicile's main-domicile adjustment was just set to minus the sum of all
        // the others, so this total nets to zero. For example, others of 300 and -100 give the
        // reference -200, and the total is 0.
        context.TaxPayerResult.RepartitionIncome.LossAdjustmentMainDomicileCantonal = domiciles.Sum(a => a.Value.DetailResult.RepartitionIncome.LossAdjustmentMainDomicile);
        context.TaxPayerResult.RepartitionIncome.ManualAllocationPureIncomeCantonal = domiciles.Sum(a => a.Key.IncomeDetails.RepartitionIncome.ManualAllocationPureIncome);

        // Pure income after the loss adjustments and the manual allocation of the domicile.
        domiciles.ForEach(a => a.Value.DetailResult.RepartitionIncome.PureIncomeAfterManualAllocation = a.Value.DetailResult.RepartitionIncome.PureIncome + a.Value.DetailResult.RepartitionIncome.LossAdjustmentInCanton + a.Value.DetailResult.RepartitionIncome.LossAdjustmentMainDomicile + a.Key.IncomeDetails.RepartitionIncome.ManualAllocationPureIncome);

        // Must follow the ForEach above, which computes each domicile's
        // PureIncomeAfterManualAllocation.
        context.TaxPayerResult.RepartitionIncome.PureIncomeAfterManualAllocationCantonal = domiciles.Sum(a => a.Value.DetailResult.RepartitionIncome.PureIncomeAfterManualAllocation);
        // Seeds the business equalization base for the selected domiciles. Domiciles that are not
        // selected keep their current value.
        domiciles.Where(context.IsSelectedDomicileAlternate)
          .ForEach(a => a.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationBusinessSwitzerland = a.Value.DetailResult.RepartitionIncome.PureIncomeAfterManualAllocation);

        // Deficit to cover: the lowest base over all domiciles, clamped at zero and made positive.
        // Bases of -500, 200 and 800 give 500, while all-positive bases give 0.
        decimal businessEqualizationNegative = System.Math.Abs(System.Math.Min(decimal.Zero, domiciles.Min(a => a.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationBusinessSwitzerland)));
        // Only positive bases of Business-type domiciles count. Business bases of 200 and 800 give
        // 1000.
        decimal businessEqualizationPositive = domiciles.Where(a => a.Value.DetailResult.RepartitionAssets.DomicileType == RepartitionDomicileType.Business)
                                                  .Sum(a => System.Math.Max(decimal.Zero, a.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationBusinessSwitzerland));

        // The reference domicile takes the smaller of the two amounts, so min(500, 1000) = 500. It
        // gets 0 when there is either no deficit or no positive business income.
        context.ReferenceDomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationBusiness = System.Math.Min(businessEqualizationNegative, businessEqualizationPositive);

        domiciles.Where(context.IsOtherSelectedDomicile)
          .ForEach(context.AssignBusinessPositiveDomicileIncome);

        // Null per-domicile amounts count as zero.
        context.TaxPayerResult.RepartitionIncome.PureIncomeEqualizationBusinessPositiveDomicilesCantonal = domiciles.Where(context.IsNotReferenceDomicileForBusiness).Sum(a => a.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationBusinessPositiveDomiciles.GetValueOrDefault());

        domiciles.Where(context.IsNotReferenceDomicileForPositive)
          .ForEach(context.AssignBusinessQuota);

        // Per-domicile business quotas must be assigned by the step above before they are summed
        // here.
        context.TaxPayerResult.RepartitionIncome.PureIncomeQuotaBusinessCantonal = domiciles.Sum(a => a.Value.DetailResult.RepartitionIncome.PureIncomeQuotaBusiness.GetValueOrDefault());

        // Other domiciles receive business equalization only when the reference amount is
        // positive. Otherwise their PureIncomeEqualizationBusiness keeps its earlier value.
        if (context.ReferenceDomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationBusiness > decimal.Zero)
        {
            domiciles.Where(context.IsNotReferenceDomicileForQuota)
              .ForEach(context.AssignBusinessEqualization);
        }

        // This sum includes the reference domicile's own amount as well as the other domiciles'
        // shares.
        context.TaxPayerResult.RepartitionIncome.PureIncomeEqualizationBusinessCantonal = domiciles.Sum(a => a.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationBusiness);
        context.TaxPayerResult.RepartitionIncome.ManualAllocationPureIncomeBusinessCantonal = domiciles.Sum(a => a.Key.IncomeDetails.RepartitionIncome.ManualAllocationPureIncomeBusiness);

        // The business stage's result, which also serves as the next stage's base.
        domiciles.ForEach(a => a.Value.DetailResult.RepartitionIncome.PureIncomeAfterEqualizationBusiness = a.Value.DetailResult.RepartitionIncome.PureIncomeAfterManualAllocation + a.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationBusiness + a.Key.IncomeDetails.RepartitionIncome.ManualAllocationPureIncomeBusiness);

        context.TaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationBusinessCantonal = domiciles.Sum(a => a.Value.DetailResult.RepartitionIncome.PureIncomeAfterEqualizationBusiness);

        // The federal figure passes through unchanged, because none of the equalization above
        // applies to it.
        context.TaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationBusinessFederal = context.TaxPayerResult.RepartitionIncome.PureIncomeFederal;

        // Only domiciles with a null Country get a real-estate equalization base. The others keep
        // their current value.
        domiciles.Where(a => a.Key.DomicileData.Country == null)
          .ForEach(a => a.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstateSwitzerland = a.Value.DetailResult.RepartitionIncome.PureIncomeAfterEqualizationBusiness);

        // Same clamp as the business stage: a lowest base of -300 gives 300, and 0 if nothing is
        // negative.
        decimal amountBusinessIncomesNegative = System.Math.Abs(System.Math.Min(decimal.Zero, domiciles.Min(a => a.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstateSwitzerland)));
        // Only positive bases of RealEstate-type domiciles are summed here.
        decimal amountBusinessIncomesPositive = domiciles.Where(a => a.Value.DetailResult.RepartitionAssets.DomicileType == RepartitionDomicileType.RealEstate)
                                                  .Sum(a => System.Math.Max(decimal.Zero, a.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstateSwitzerland));

        // Capped at the smaller of deficit and positive real-estate income.
        context.ReferenceDomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstate = System.Math.Min(amountBusinessIncomesNegative, amountBusinessIncomesPositive);

        // Positive real-estate domiciles report their base only when there is a positive reference
        // amount. Every other domicile passing the filter gets 0.
        domiciles.Where(context.IsOtherPositiveSelectedDomicile).ForEach(a => a.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstatePositiveDomiciles =
            context.ReferenceDomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstate > decimal.Zero && a.Value.DetailResult.RepartitionAssets.DomicileType == RepartitionDomicileType.RealEstate
                ? a.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstateSwitzerland : decimal.Zero);
        // Null per-domicile amounts count as zero.
        context.TaxPayerResult.RepartitionIncome.PureIncomeEqualizationRealEstatePositiveDomicilesCantonal = domiciles.Where(context.IsNotReferenceDomicileForRealEstate).Sum(a => a.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstatePositiveDomiciles.GetValueOrDefault());

        domiciles.Where(context.IsNotReferenceDomicileForRealEstateQuota)
          .ForEach(context.AssignRealEstateQuota);

        // Per-domicile real-estate quotas must be assigned by the step above before they are
        // summed here.
        context.TaxPayerResult.RepartitionIncome.PureIncomeQuotaRealEstateCantonal = domiciles.Sum(a => a.Value.DetailResult.RepartitionIncome.PureIncomeQuotaRealEstate.GetValueOrDefault());

        // As in the business stage, the distribution is skipped when the reference amount is not
        // positive.
        if (context.ReferenceDomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstate > decimal.Zero)
        {
            domiciles.Where(context.IsNotReferenceDomicileForRealEstateEqualization)
              .ForEach(context.AssignRealEstateEqualization);
        }

        // The real-estate manual allocation comes from the input details, not from the results.
        context.TaxPayerResult.RepartitionIncome.ManualAllocationPureIncomeRealEstateCantonal = domiciles.Sum(a => a.Key.IncomeDetails.RepartitionIncome.ManualAllocationPureIncomeRealestate);

        // The final figure: the business result plus real-estate equalization plus real-estate
        // manual allocation.
        domiciles.ForEach(a => a.Value.DetailResult.RepartitionIncome.PureIncomeAfterEqualization = a.Value.DetailResult.RepartitionIncome.PureIncomeAfterEqualizationBusiness + a.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstate + a.Key.IncomeDetails.RepartitionIncome.ManualAllocationPureIncomeRealestate);

        // Must follow the ForEach above, which computes each domicile's
        // PureIncomeAfterEqualization.
        context.TaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationCantonal = domiciles.Sum(a => a.Value.DetailResult.RepartitionIncome.PureIncomeAfterEqualization);

        // Carries the unchanged federal figure into the final federal total.
        context.TaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationFederal = context.TaxPayerResult.RepartitionIncome.PureIncomeAfterEqualizationBusinessFederal;
        /// End of acquainting tax authorities (Cantonal and municipal)
    }
}
