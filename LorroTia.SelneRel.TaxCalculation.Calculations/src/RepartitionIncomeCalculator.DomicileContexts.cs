/*
 * Holds the small context objects whose fields and methods the repartition income calculation uses
 * as filters and per-entry actions when it walks domiciles, domicile results and income detail
 * assets. Each object has its fields filled in first; its methods then match a domicile to its
 * result by id, or test an asset against participation thresholds. Other methods rewrite one
 * domicile's repartition income figures from a shared reference domicile and the taxpayer totals.
 * For the business chain the calls must follow a fixed order:
 * AssignBusinessPositiveDomicileIncome, then AssignBusinessQuota, then AssignBusinessEqualization,
 * since each reads the value the one before it wrote.
 */
using LorroTia.SelneRel.BusinessObjects;
using System;
using System.Linq;
using System.Collections.Generic;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

partial class RepartitionIncomeCalculator
{
    private sealed partial class DomicileParticipationContext
    {
        /// <summary>
        /// An asset passes if its participation part reaches FirstAmount; if not, it can still pass
        /// through its value, but only when SecondAmount is positive. Example: FirstAmount 10,
        /// SecondAmount 1,000,000: participation 5 with value 2,000,000 passes; participation 5
        /// with value 500,000 fails. With SecondAmount zero or below, only the participation test
        /// counts.
        /// </summary>
        internal bool MatchesParticipationAndValue(IncomeDetailAsset asset)
        {
            if ((!(asset.ParticipationPart >= this.FirstAmount) ? 0 : 1) == 0)
            {
                int secondAmountFlag;
                if (this.SecondAmount > decimal.Zero)
                {
                    secondAmountFlag = 0;
                }
                else
                {
                    secondAmountFlag = 1;
                }
                return secondAmountFlag == 0 && asset.Value >= this.SecondAmount;
            }
            return true;
        }

        /// <summary>
        /// Unlike MatchesParticipationAndValue, this test uses ParticipationFloor alone and ignores
        /// the asset's value.
        /// </summary>
        internal bool MeetsParticipationFloor(IncomeDetailAsset asset)
        {
            return asset.ParticipationPart >= this.ParticipationFloor;
        }
    }

    private sealed class DomicileHolder
    {
        public IncomeDomicile Domicile;

        /// <summary>
        /// Finds the result that belongs to the stored domicile by comparing ids, so Domicile must
        /// be set before the method is used as a predicate.
        /// </summary>
        internal bool MatchesDomicile(IncomeDomicileResult result)
        {
            return result.DomicileId == this.Domicile.Id;
        }
    }

    private sealed class DomicileEntry
    {
        public IncomeDomicile Domicile;

        internal bool MatchesDomicile(IncomeDomicileResult result)
        {
            return result.DomicileId == this.Domicile.Id;
        }
    }

    private sealed class ForeignCorrectionAccumulator
    {
        public decimal TotalRepartitionBase;

        /// <summary>
        /// Writes the entry's share of TotalRepartitionBase. A negative income is clamped to zero
        /// first, so it gets a zero quota rather than a negative one. Example: 50,000 over a base
        /// of 200,000 gives 0.25. TotalRepartitionBase must be set and non-zero before this runs,
        /// because decimal division by zero throws.
        /// </summary>
        internal void AssignSocialDeductionQuota(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            entry.Value.DetailResult.RepartitionIncome.QuotaForSocialDeductions = Math.Max(decimal.Zero, entry.Value.DetailResult.RepartitionIncome.PureIncomeAfterEqualization) / this.TotalRepartitionBase;
        }
    }

    private sealed class DomicileResultSelector
    {
        public IncomeDomicile Domicile;

        internal bool MatchesDomicile(IncomeDomicileResult result)
        {
            return result.DomicileId == this.Domicile.Id;
        }
    }

    private sealed class DomicileMatchByResult
    {
        public IncomeDomicileResult DomicileResult;

        /// <summary>
        /// Matches in the reverse direction from the holders above: a fixed result is tested
        /// against candidate domiciles.
        /// </summary>
        internal bool MatchesDomicileResult(IncomeDomicile domicile)
        {
            return domicile.Id == this.DomicileResult.DomicileId;
        }
    }

    private sealed class CantonForeignDomicileFilter
    {
        public IncomeTaxPayer TaxPayer;

        /// <summary>
        /// True only for a domicile in the taxpayer's perspective canton that has no country set. A
        /// domicile in that canton with a country, or in any other canton, is excluded.
        /// </summary>
        internal bool IsCantonWithoutCountry(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            if (entry.Key.DomicileData.Canton == this.TaxPayer.IncomeTaxPayerRepartitionAssets.PerspectiveOfCanton)
            {
                return !entry.Key.DomicileData.Country.HasValue;
            }
            return false;
        }
    }

    private sealed class CantonForeignDomicileMatcher
    {
        public IncomeTaxPayer TaxPayer;

        internal bool IsCantonWithoutCountry(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            if (entry.Key.DomicileData.Canton == this.TaxPayer.IncomeTaxPayerRepartitionAssets.PerspectiveOfCanton)
            {
                return !entry.Key.DomicileData.Country.HasValue;
            }
            return false;
        }
    }

    /// <summary>
    /// All four fields must be set before any method runs. Every entry's domicile id must be a key
    /// in SelectedDomicileIds, or the dictionary indexer throws KeyNotFoundException.
    /// </summary>
    private sealed class DomicileAllocationContext
    {
        public Dictionary<int, bool> SelectedDomicileIds;
        public IncomeDomicile ReferenceDomicile;
        public IncomeDomicileResult ReferenceDomicileResult;
        public IncomeTaxPayerResult TaxPayerResult;

        internal bool IsSelectedDomicile(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            return this.SelectedDomicileIds[entry.Key.Id];
        }

        /// <summary>
        /// The reference domicile is the source of the equalization amounts that the Assign methods
        /// spread to other entries. Keeping it out of those passes stops its own figure from being
        /// rewritten while later entries still read it.
        /// </summary>
        internal bool IsNotReferenceDomicile(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            return !(entry.Key.Id == this.ReferenceDomicile.Id);
        }

        internal bool IsSelectedDomicileAlternate(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            return this.SelectedDomicileIds[entry.Key.Id];
        }

        internal bool IsOtherSelectedDomicile(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            return entry.Key.Id != this.ReferenceDomicile.Id && this.SelectedDomicileIds[entry.Key.Id];
        }

        /// <summary>
        /// Copies the entry's Swiss business equalization only when the reference domicile's
        /// business equalization is positive and the entry is a business domicile. Otherwise it
        /// stores zero. In both cases the result has a value, never null, so AssignBusinessQuota
        /// always divides for entries handled here.
        /// </summary>
        internal void AssignBusinessPositiveDomicileIncome(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            var repartitionIncome = entry.Value.DetailResult.RepartitionIncome;
            int equalizationFlag;
            if (this.ReferenceDomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationBusiness > decimal.Zero)
            {
                equalizationFlag = 0;
            }
            else
            {
                equalizationFlag = 1;
            }
            repartitionIncome.PureIncomeEqualizationBusinessPositiveDomiciles = (decimal?)(equalizationFlag == 0 && entry.Value.DetailResult.RepartitionAssets.DomicileType == RepartitionDomicileType.Business ? entry.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationBusinessSwitzerland : decimal.Zero);
        }

        internal bool IsNotReferenceDomicileForBusiness(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            return !(entry.Key.Id == this.ReferenceDomicile.Id);
        }

        internal bool IsNotReferenceDomicileForPositive(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            return !(entry.Key.Id == this.ReferenceDomicile.Id);
        }

        /// <summary>
        /// The quota is the entry's positive business amount over the taxpayer's cantonal total.
        /// That total must already be set on TaxPayerResult. Example: 30,000 over 120,000 gives
        /// 0.25. A missing entry amount, or a total of zero or less, gives quota zero, which also
        /// keeps the division from running.
        /// </summary>
        internal void AssignBusinessQuota(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            var repartitionIncome = entry.Value.DetailResult.RepartitionIncome;
            int missingFlag;
            if (entry.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationBusinessPositiveDomiciles.HasValue)
            {
                missingFlag = 0;
            }
            else
            {
                missingFlag = 1;
            }
            decimal quota;
            if (missingFlag != 0 || (!(this.TaxPayerResult.RepartitionIncome.PureIncomeEqualizationBusinessPositiveDomicilesCantonal > decimal.Zero) ? 0 : 1) == 0)
            {
                quota = decimal.Zero;
            }
            else
            {
                quota = entry.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationBusinessPositiveDomiciles.Value / this.TaxPayerResult.RepartitionIncome.PureIncomeEqualizationBusinessPositiveDomicilesCantonal;
            }
            repartitionIncome.PureIncomeQuotaBusiness = quota;
        }

        internal bool IsNotReferenceDomicileForQuota(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            return !(entry.Key.Id == this.ReferenceDomicile.Id);
        }

        /// <summary>
        /// Each entry receives the reference domicile's business equalization, negated and scaled
        /// by the entry's quota. Example: reference 40,000 and quota 0.25 give -10,000. A missing
        /// quota gives zero.
        /// </summary>
        internal void AssignBusinessEqualization(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            entry.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationBusiness = ((!entry.Value.DetailResult.RepartitionIncome.PureIncomeQuotaBusiness.HasValue ? 0 : 1) != 0 ? (-this.ReferenceDomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationBusiness * entry.Value.DetailResult.RepartitionIncome.PureIncomeQuotaBusiness.Value) : decimal.Zero);
        }

        internal bool IsOtherPositiveSelectedDomicile(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            return entry.Key.Id != this.ReferenceDomicile.Id && this.SelectedDomicileIds[entry.Key.Id];
        }

        internal bool IsNotReferenceDomicileForRealEstate(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            return !(entry.Key.Id == this.ReferenceDomicile.Id);
        }

        internal bool IsNotReferenceDomicileForRealEstateQuota(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            return !(entry.Key.Id == this.ReferenceDomicile.Id);
        }

        /// <summary>
        /// Uses the same rule as AssignBusinessQuota but for real estate. It reads
        /// PureIncomeEqualizationRealEstatePositiveDomiciles, which no method here sets, so that
        /// value must already be filled when this runs.
        /// </summary>
        internal void AssignRealEstateQuota(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            var repartitionIncome = entry.Value.DetailResult.RepartitionIncome;
            int missingFlag;
            if (entry.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstatePositiveDomiciles.HasValue)
            {
                missingFlag = 0;
            }
            else
            {
                missingFlag = 1;
            }
            decimal quota;
            if (missingFlag != 0 || (!(this.TaxPayerResult.RepartitionIncome.PureIncomeEqualizationRealEstatePositiveDomicilesCantonal > decimal.Zero) ? 0 : 1) == 0)
            {
                quota = decimal.Zero;
            }
            else
            {
                quota = entry.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstatePositiveDomiciles.Value / this.TaxPayerResult.RepartitionIncome.PureIncomeEqualizationRealEstatePositiveDomicilesCantonal;
            }
            repartitionIncome.PureIncomeQuotaRealEstate = quota;
        }

        internal bool IsNotReferenceDomicileForRealEstateEqualization(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            return !(entry.Key.Id == this.ReferenceDomicile.Id);
        }

        /// <summary>
        /// Example: reference real estate equalization 12,000 and quota 0.5 give -6,000. This reads
        /// the quota written by AssignRealEstateQuota, so it must run after that method.
        /// </summary>
        internal void AssignRealEstateEqualization(KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry)
        {
            entry.Value.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstate = ((!entry.Value.DetailResult.RepartitionIncome.PureIncomeQuotaRealEstate.HasValue ? 0 : 1) != 0 ? (-this.ReferenceDomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstate * entry.Value.DetailResult.RepartitionIncome.PureIncomeQuotaRealEstate.Value) : decimal.Zero);
        }
    }
}
