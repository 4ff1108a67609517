/*
 * Pairs each asset record of a non-gainful OASI case with the end date of one person's analysis
 * period, then picks the asset totals that count for one person. CalculateAssetResults derives
 * each person's period, turns the periods into sorted end dates through CalculateAssetPeriods and
 * assigns the records to those dates in stored order. CalculateRelevantAsset later reads those
 * results by due date, taking the full-rate part plus half of the half-rate part. The number of
 * asset records must equal the number of distinct end dates, or no results are built.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic.Calculation
{
    using OasiNonGainful = LorroTia.SelneRel.BusinessObjects.OasiNonGainful;

    internal static class AssetCalculation
    {
        /// <summary>
        /// Builds one result per asset record, where the first record in stored order gets the
        /// earliest end date. The second person's period is computed only when required, so a
        /// single person yields at most one date and therefore allows at most one record.
        /// </summary>
        public static Collection<OasiNonGainfulAssetResult> CalculateAssetResults(OasiNonGainful oasiNonGainful, bool isSecondPersonRequired)
        {
            var assetResults = new Collection<OasiNonGainfulAssetResult>();

            var dateOfRetirementLeading = DetailCalculation.CalculateRetiredDate(oasiNonGainful.GenderLeading, oasiNonGainful.DateOfBirthLeading);
            // The other person's decease date is passed as well; the second person's call swaps
            // the two decease dates.
            var periodOfAnalysisLeading = DueDateCalculation.CalculatePeriodOfAnalysis(oasiNonGainful.Year, oasiNonGainful.ArrivalChLeading, oasiNonGainful.DepartureChLeading,
                oasiNonGainful.DeceaseDateLeading, oasiNonGainful.DeceaseDateSecond, dateOfRetirementLeading);

            Period periodOfAnalysisSecond = null;
            var dateOfRetirementSecond = DetailCalculation.CalculateRetiredDate(oasiNonGainful.GenderSecond, oasiNonGainful.DateOfBirthSecond);

            if (isSecondPersonRequired)
            {
                periodOfAnalysisSecond = DueDateCalculation.CalculatePeriodOfAnalysis(oasiNonGainful.Year, oasiNonGainful.ArrivalChSecond, oasiNonGainful.DepartureChSecond,
                    oasiNonGainful.DeceaseDateSecond, oasiNonGainful.DeceaseDateLeading, dateOfRetirementSecond);
            }

            // A queue hands out the records in order, one per period.
            var assets = new Queue<OasiNonGainfulAsset>(oasiNonGainful.Assets);
            var periods = CalculateAssetPeriods(periodOfAnalysisLeading, periodOfAnalysisSecond);

            // Count enumerates the ordered sequence. A mismatch aborts the whole calculation, for
            // example two records while both persons' periods end on the same day.
            if (assets.Count() != periods.Count())
            {
                throw new InvalidOperationException("invalid number of periods");
            }

            // With no records, the count check has already forced zero periods, so an empty
            // collection is returned.
            if (assets.Any())
            {
                foreach (var period in periods)
                {
                    var asset = assets.Dequeue();

                    // IsTotalOverriden is set whenever the four detail amounts sum above zero,
                    // whether or not the record's own Total is filled.
                    assetResults.Add(new OasiNonGainfulAssetResult
                    {
                        AssetId = asset.Id,
                        DueDate = period,
                        Total = CalculateAssetTotal(asset),
                        IsTotalOverriden = CalculateAssetDetails(asset) > decimal.Zero
                    });
                }
            }

            return assetResults;
        }

        /// <summary>
        /// Determines the periods of the analysis of the given periods. There should be 1 or 2 periods assigned to each assetRecord.
        /// The assignment will be calculated from the order of the periods in list.
        /// </summary>
        public static IEnumerable<DateTime> CalculateAssetPeriods(Period periodLeading, Period periodSecond)
        {
            // both periods are not null and end on different dates
            if (periodLeading != null && periodSecond != null && periodLeading.EndDate != periodSecond.EndDate)
            {
                // Example: the leading period ends in June and the second in March. The result is
                // March then June, so the first asset record belongs to the second person's
                // earlier end.
                var periodsAdvanced = new List<DateTime>
                {
                    periodLeading.EndDate,
                    periodSecond.EndDate,
                };

                var ordered = periodsAdvanced.OrderBy(date => date);

                return ordered;
            }

            // first period is not null
            if (periodLeading != null)
            {
                // Equal end dates also reach this branch, so both persons then share one date and
                // one asset record.
                return new List<DateTime>
                {
                    periodLeading.EndDate,
                };
            }

            // second period is not null
            if (periodSecond != null)
            {
                return new List<DateTime>
                {
                    periodSecond.EndDate,
                };
            }

            // no period is not null
            return new List<DateTime>();
        }

        /// <summary>
        /// Returns 0 when there are no results or no countable period. Otherwise the countable
        /// period is split into a full part and a half part, and each part's end date selects the
        /// asset result with that due date. The full total plus half the half total is rounded to a
        /// whole number using the default to-even midpoint rule. Example: full 100000 and half
        /// 50001 give 125000.5, which rounds to 125000.
        /// </summary>
        public static decimal CalculateRelevantAsset(
            ICollection<OasiNonGainfulAssetResult> assetResults,
            bool hasSpouse,
            int yearOfAnalyse,
            DateTime? arrivalChDate,
            DateTime? departureChDate,
            DateTime? deceaseDate,
            DateTime? dateOfRetirement,
            DateTime? deceaseDateSpouse,
            bool hasDomicileOutsideCh,
            bool calculateAsWidowed = false)
        {
            if (assetResults == null || !assetResults.Any())
            {
                return 0;
            }

            var countablePeriod = DueDateCalculation.CalculateCountablePeriod(yearOfAnalyse, arrivalChDate, departureChDate, deceaseDate, dateOfRetirement, hasDomicileOutsideCh);

            if (countablePeriod == null)
            {
                return 0;
            }

            var (periodFull, periodHalf) = DueDateCalculation.SplitPeriod(countablePeriod, deceaseDateSpouse, hasSpouse, calculateAsWidowed);

            // get the end dates from the split period
            DateTime? assetEndDateFull = periodFull?.EndDate;
            DateTime? assetEndDateHalf = periodHalf?.EndDate;

            if (dateOfRetirement != null)
            {
                // if person retires in year of analysis
                // the dates of payment are targeted to the retirement date
                // the first payment should be on the next day after retirement (already done in the split function)
                // the last payment should be on the last day the person was working (day before the retirement date)
                if (dateOfRetirement.Value.Year == yearOfAnalyse)
                {
                    // The comparison with the nullable retirement date is lifted, keeping only due
                    // dates on or after retirement.
                    var payments = assetResults.Where(ass => ass.DueDate >= dateOfRetirement).ToList();

                    if (periodFull != null && payments.Any())
                    {
                        // Both parts read the same earliest due date, whichever part they belong
                        // to.
                        assetEndDateFull = payments.Min(ass => ass.DueDate);
                    }

                    if (periodHalf != null && payments.Any())
                    {
                        assetEndDateHalf = payments.Min(ass => ass.DueDate);
                    }
                }
            }

            // SingleOrDefault gives 0 when no result has the end date and throws if two results
            // share it. A part that does not exist contributes 0.
            var assetFull = periodFull == null ? 0 : assetResults.SingleOrDefault(ass => ass.DueDate == assetEndDateFull)?.Total ?? 0;
            var assetHalf = periodHalf == null ? 0 : assetResults.SingleOrDefault(ass => ass.DueDate == assetEndDateHalf)?.Total ?? 0;

            return Math.Round((assetFull + (assetHalf / 2)), 0);
        }

        /// <summary>
        /// A null record counts as zero. An explicit Total takes precedence over the detail sum,
        /// even when Total is zero.
        /// </summary>
        private static decimal CalculateAssetTotal(OasiNonGainfulAsset asset)
        {
            if (asset == null)
            {
                return decimal.Zero;
            }

            return asset.Total ?? CalculateAssetDetails(asset);
        }

        private static decimal CalculateAssetDetails(OasiNonGainfulAsset asset)
        {
            return asset.RealEstateNetAssets + asset.SavingsAccounts + asset.Securities + asset.AssetsWithUsufruct;
        }
    }
}
