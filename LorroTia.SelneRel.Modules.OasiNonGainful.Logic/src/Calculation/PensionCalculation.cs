/*
 * Turns the stored pensions of one or two persons into per-period results and reduces them to an
 * annual relevant pension. CalculatePensionResults builds each person's month-adjusted analysis
 * period through DueDateCalculation, cuts the two into consecutive pieces with
 * CalculatePensionPeriods, and pairs each piece with the next stored pension.
 * CalculateRelevantPension then keeps the results inside a person's full and half parts and scales
 * them to twelve months.
 */
using System;
using System.Collections.Generic;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects;
using System.Linq;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic.Calculation
{
    public static class PensionCalculation
    {
        /// <summary>
        /// This method calculates all pensions and returns a collection of
        /// OasiNonGainfulPensionResult
        /// </summary>
        public static Collection<OasiNonGainfulPensionResult> CalculatePensionResults(SelneRel.BusinessObjects.OasiNonGainful oasiNonGainful,
            DateTime? dateOfRetirementLeading, DateTime? dateOfRetirementSecond, bool isSecondPersonRequired)
        {
            var result = new Collection<OasiNonGainfulPensionResult>();

            var periodLeading = DueDateCalculation.CalculatePeriodOfAnalysisForPensions(oasiNonGainful.Year,
                                                                 oasiNonGainful.ArrivalChLeading,
                                                                 oasiNonGainful.DepartureChLeading,
                                                                 oasiNonGainful.DeceaseDateLeading,
                                                                 dateOfRetirementLeading);
            Period periodSecond = null;
            // The second person's period is built only when isSecondPersonRequired is set;
            // otherwise only the leading period is cut.
            if (isSecondPersonRequired)
            {
                periodSecond = DueDateCalculation.CalculatePeriodOfAnalysisForPensions(oasiNonGainful.Year,
                                                                 oasiNonGainful.ArrivalChSecond,
                                                                 oasiNonGainful.DepartureChSecond,
                                                                 oasiNonGainful.DeceaseDateSecond,
                                                                 dateOfRetirementSecond);
            }

            // Pensions are consumed in their stored order, one per period sorted by start date, so
            // the stored list must follow that order.
            var pensions = new Queue<SelneRel.BusinessObjects.OasiNonGainfulPension>(oasiNonGainful.Pensions);
            var periods = CalculatePensionPeriods(periodLeading, periodSecond);
            // For example, overlapping persons giving three periods but only two pensions throw
            // here, before any pair is built.
            if (pensions.Count() != periods.Count())
                throw new InvalidOperationException("invalid number of periods");

            if (pensions.Any())
            {
                foreach (var period in periods)
                {
                    var pension = pensions.Dequeue();

                    result.Add(new OasiNonGainfulPensionResult()
                    {
                        PensionId = pension.Id,
                        PeriodStart = period.StartDate,
                        PeriodEnd = period.EndDate,
                        Total = CalculatePensionTotal(pension)
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Cuts the two periods into consecutive pieces, each covered by the same persons
        /// throughout. Disjoint periods stay unchanged, while overlapping ones give up to three
        /// pieces. For example, Jan 1 to Dec 31 and Apr 1 to Sep 30 give Jan 1 to Mar 31, Apr 1 to
        /// Sep 30, and Oct 1 to Dec 31.
        /// </summary>
        public static IEnumerable<Period> CalculatePensionPeriods(Period periodLeading, Period periodSecond)
        {
            if (periodLeading != null && periodSecond != null)
            {
                var periods = new List<Period>();

                var start1 = new DateTime(Math.Min(periodLeading.StartDate.Ticks, periodSecond.StartDate.Ticks));
                var start2 = new DateTime(Math.Max(periodLeading.StartDate.Ticks, periodSecond.StartDate.Ticks));

                var end1 = new DateTime(Math.Min(periodLeading.EndDate.Ticks, periodSecond.EndDate.Ticks));
                var end2 = new DateTime(Math.Max(periodLeading.EndDate.Ticks, periodSecond.EndDate.Ticks));

                // The earlier end lies before the later start, so the periods do not overlap.
                if (end1 < start2)
                {
                    periods.Add(periodLeading);
                    periods.Add(periodSecond);
                }
                else
                {
                    // Leading and trailing pieces appear only when the starts or the ends differ;
                    // identical periods give one piece.
                    if (start1 < start2)
                        periods.Add(new Period(start1, start2.AddDays(-1)));
                    periods.Add(new Period(start2, end1));
                    if (end1 < end2)
                        periods.Add(new Period(end1.AddDays(1), end2));
                }

                return periods.OrderBy(period => period.StartDate);
            }

            // With one period that period is the only piece; with none, the list is empty.
            if (periodLeading != null)
                return new List<Period> { periodLeading };

            if (periodSecond != null)
                return new List<Period> { periodSecond };

            return new List<Period>();
        }

        /// <summary>
        /// The countable period ends at retirement, and it is split around the spouse's death.
        /// Results lying wholly inside each part are summed and scaled to twelve months, and the
        /// half part counts at 50%.
        /// </summary>
        public static decimal CalculateRelevantPension(ICollection<OasiNonGainfulPensionResult> pensionResults, bool hasSpouse, int yearOfAnalyse, DateTime? arrivalChDate, DateTime? departureChDate, DateTime? deceaseDate, DateTime? dateOfRetirement, DateTime? deceaseDateSpouse, bool hasDomicileOutsideCh, bool calculateAsWidowed = false)
        {
            if (pensionResults == null || !pensionResults.Any())
                return 0;

            var countablePeriod = DueDateCalculation.CalculateCountablePeriodForPensions(yearOfAnalyse, arrivalChDate, departureChDate, deceaseDate, dateOfRetirement, hasDomicileOutsideCh, false);
            if (countablePeriod == null)
                return 0;

            var (periodFull, periodHalf) = DueDateCalculation.SplitPeriodForPensions(countablePeriod, deceaseDateSpouse, hasSpouse, calculateAsWidowed);

            // A result that only partly overlaps a part is left out of that part.
            var relevantPensionTotalFull = periodFull != null ?
                pensionResults.Where(pens => pens.PeriodStart >= periodFull.StartDate && pens.PeriodEnd <= periodFull.EndDate).Sum(pens => pens.Total) :
                0;

            var relevantPensionTotalHalf = periodHalf != null ?
                pensionResults.Where(pens => pens.PeriodStart >= periodHalf.StartDate && pens.PeriodEnd <= periodHalf.EndDate).Sum(pens => pens.Total) :
                0;

            // correct for years without 12 month
            relevantPensionTotalFull = (periodFull != null && periodFull.Months != 0) ?
                relevantPensionTotalFull / periodFull.Months * 12 :
                0;

            // For example, a half part from Jan 1 to Jun 30 has Months 6, so 6000 becomes 6000 / 6
            // × 12 = 12000, and half of it is returned. A part with zero months adds nothing.
            relevantPensionTotalHalf = (periodHalf != null && periodHalf.Months != 0) ?
                relevantPensionTotalHalf / periodHalf.Months * 12 :
                0;

            // Math.Round on a decimal rounds halves to even by default, so 1234.5 gives 1234.
            return Math.Round(relevantPensionTotalFull + relevantPensionTotalHalf / 2, 0);
        }

        /// <summary>
        /// A stored Total takes precedence; otherwise the ten income components are added.
        /// </summary>
        private static decimal CalculatePensionTotal(SelneRel.BusinessObjects.OasiNonGainfulPension pension)
        {
            if (pension == null)
                return 0;

            if (pension.Total != null)
                return pension.Total.Value;

            return
                pension.Alimonies +
                pension.BusinessIncomeOutsideCh +
                pension.DailyAllowancesSichnessAccident +
                pension.Pensions +
                pension.PensionsDependentChildren +
                pension.RegularAllocation +
                pension.RentValueApptFreeOfCharge +
                pension.Scholarships +
                pension.StopGapAnnuity +
                pension.UnemploymentBenefits;
        }
    }
}
