/*
 * Derives the date ranges that count within a year of analysis from arrival, departure, death,
 * retirement and spouse-death dates. CalculatePeriodOfAnalysis closes the year at the earliest
 * cut-off date, while CalculateCountablePeriod intersects the year with the given dates.
 * SplitPeriod then divides a countable period into a full part and a half part around the spouse's
 * death. Each ForPensions variant first moves the dates to month boundaries and then delegates, so
 * pensions are counted in whole months. A null period means nothing in the year counts.
 */
using System;
using System.Collections.Generic;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects;
using System.Linq;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic.Calculation
{
    internal static class DueDateCalculation
    {
        /// <summary>
        /// Returns null when CalculateEndDateOfAnalysis finds no end. Otherwise the period starts
        /// on January 1, or on an arrival that falls in the end date's year and before the end.
        /// </summary>
        public static Period CalculatePeriodOfAnalysis(int yearOfAnalyse, DateTime? arrivalChDate, DateTime? departureChDate, DateTime? deceaseDate, DateTime? deceaseDateSpouse, DateTime? dateOfRetirement)
        {
            var endDateOfAnalysis = CalculateEndDateOfAnalysis(yearOfAnalyse, arrivalChDate, departureChDate, deceaseDate, deceaseDateSpouse, dateOfRetirement);

            if (endDateOfAnalysis == null)
                return null;

            DateTime startDateOfAnalysis = new DateTime(yearOfAnalyse, 1, 1);

            if (arrivalChDate != null)
                if (arrivalChDate.Value.Year == endDateOfAnalysis.Value.Year)
                    if (arrivalChDate.Value < endDateOfAnalysis.Value)
                        startDateOfAnalysis = arrivalChDate.Value;

            return new Period(startDateOfAnalysis, endDateOfAnalysis.Value);
        }

        /// <summary>
        /// Arrival moves to the first of the next month unless it is already a first, so Mar 15
        /// becomes Apr 1. Departure, death and retirement move to month end. The spouse's death is
        /// passed as null, so it never shortens this period.
        /// </summary>
        public static Period CalculatePeriodOfAnalysisForPensions(int yearOfAnalyse, DateTime? arrivalChDate, DateTime? departureChDate, DateTime? deceaseDate, DateTime? dateOfRetirement)
        {
            // for edge cases between two month, pensions are calculated by the following month
            var arrivalChDateForPension = arrivalChDate == null ? (DateTime?)null : GetNextValidMonth(arrivalChDate.Value);
            var departureChDateForPension = departureChDate == null ? (DateTime?)null : GetLastOfMonth(departureChDate.Value);
            var deceaseDateForPension = deceaseDate == null ? (DateTime?)null : GetLastOfMonth(deceaseDate.Value);
            var dateOfRetirementForPension = dateOfRetirement == null ? (DateTime?)null : GetLastOfMonth(dateOfRetirement.Value);


            return CalculatePeriodOfAnalysis(yearOfAnalyse, arrivalChDateForPension, departureChDateForPension, deceaseDateForPension, null, dateOfRetirementForPension);
        }

        /// <summary>
        /// The start is the latest of January 1, arrival and, when useRetirementAsStartDate is set,
        /// the day after retirement. The end is the earliest of December 31, departure, death and,
        /// otherwise, retirement. Dates in other years lose to January 1 or December 31.
        /// </summary>
        public static Period CalculateCountablePeriod(int yearOfAnalyse, DateTime? arrivalChDate, DateTime? departureChDate, DateTime? deceaseDate, DateTime? dateOfRetirement, bool hasDomicileOutsideCh, bool useRetirementAsStartDate = false)
        {
            if (hasDomicileOutsideCh)
                return null;

            List<DateTime> startDates = new List<DateTime>() { new DateTime(yearOfAnalyse, 1, 1) };
            if (useRetirementAsStartDate && dateOfRetirement != null)
                startDates.Add(dateOfRetirement.Value.AddDays(1));

            if (arrivalChDate != null)
                startDates.Add(arrivalChDate.Value);

            List<DateTime> endDates = new List<DateTime>() { new DateTime(yearOfAnalyse, 12, 31) };
            if (!useRetirementAsStartDate && dateOfRetirement != null)
                endDates.Add(dateOfRetirement.Value);
            if (departureChDate != null)
                endDates.Add(departureChDate.Value);
            if (deceaseDate != null)
                endDates.Add(deceaseDate.Value);

            DateTime startDate = startDates.Max();
            DateTime endDate = endDates.Min();

            // An inverted range returns null, and so does a single-day range where start equals
            // end.
            if (startDate >= endDate)
                return null;

            return new Period(startDate, endDate);
        }

        /// <summary>
        /// With useRetirementAsStartDate, the month-end retirement plus one day makes the period
        /// start on the first of the following month.
        /// </summary>
        public static Period CalculateCountablePeriodForPensions(int yearOfAnalyse, DateTime? arrivalChDate, DateTime? departureChDate, DateTime? deceaseDate, DateTime? dateOfRetirement, bool hasDomicileOutsideCh, bool useRetirementAsStartDate = false)
        {
            // for edge cases between two month, pensions are calculated by the following month
            var arrivalChDateForPension = arrivalChDate == null ? (DateTime?)null : GetNextValidMonth(arrivalChDate.Value);
            var departureChDateForPension = departureChDate == null ? (DateTime?)null : GetLastOfMonth(departureChDate.Value);
            var deceaseDateForPension = deceaseDate == null ? (DateTime?)null : GetLastOfMonth(deceaseDate.Value);
            var dateOfRetirementForPension = dateOfRetirement == null ? (DateTime?)null : GetLastOfMonth(dateOfRetirement.Value); ;

            return CalculateCountablePeriod(yearOfAnalyse, arrivalChDateForPension, departureChDateForPension, deceaseDateForPension, dateOfRetirementForPension, hasDomicileOutsideCh, useRetirementAsStartDate);
        }

        /// <summary>
        /// Either or both tuple items can be null; the caller sums each non-null part separately.
        /// </summary>
        public static (Period periodFull, Period periodHalf) SplitPeriod(Period countablePeriod, DateTime? deceaseDateSpouse, bool hasSpouse, bool calculateAsWidowed = false)
        {
            if (countablePeriod == null)
                return (null, null);

            Period periodFull = null;
            Period periodHalf = null;

            // The widowed variant yields nothing unless DetailCalculation.HasDiedInYearOfAnalyse
            // holds for the period's start year.
            if (calculateAsWidowed)
            {
                if (!DetailCalculation.HasDiedInYearOfAnalyse(countablePeriod.StartDate.Year, deceaseDateSpouse))
                    return (null, null);
            }

            if (!hasSpouse || (deceaseDateSpouse != null && countablePeriod.StartDate > deceaseDateSpouse.Value))
            {
                periodFull = new Period
                {
                    StartDate = countablePeriod.StartDate,
                    EndDate = countablePeriod.EndDate
                };
            }
            else if (deceaseDateSpouse == null || countablePeriod.EndDate < deceaseDateSpouse.Value)
            {
                periodHalf = new Period
                {
                    StartDate = countablePeriod.StartDate,
                    EndDate = countablePeriod.EndDate
                };
            }
            else if (!calculateAsWidowed)
            {
                // The spouse died inside the period: without the widowed flag, only the part up to
                // and including the death date is kept, as half.
                periodHalf = new Period
                {
                    StartDate = countablePeriod.StartDate,
                    EndDate = deceaseDateSpouse.Value
                };
            }
            else
            {
                // With the widowed flag, only the part after the death is kept, as full. For
                // example, period Jan 1 to Dec 31 with death on Jun 30 gives half Jan 1 to Jun 30
                // in one call and full Jul 1 to Dec 31 in the other.
                periodFull = new Period
                {
                    StartDate = deceaseDateSpouse.Value.AddDays(1),
                    EndDate = countablePeriod.EndDate
                };
            }

            return (periodFull, periodHalf);
        }

        public static (Period periodFull, Period periodHalf) SplitPeriodForPensions(Period countablePeriod, DateTime? deceaseDateSpouse, bool hasSpouse, bool calculateAsWidowed)
        {
            // Moving the death to month end makes a death on Jun 10 split the period at Jun 30.
            var deceaseDateSpouseForPension = deceaseDateSpouse == null ? (DateTime?)null : GetLastOfMonth(deceaseDateSpouse.Value);

            return SplitPeriod(countablePeriod, deceaseDateSpouseForPension, hasSpouse, calculateAsWidowed);
        }

        /// <summary>
        /// Returns null when death, departure or retirement lies in an earlier year, or when
        /// arrival comes after the resulting end. Otherwise it returns the earliest of December 31
        /// and any of those dates within the year.
        /// </summary>
        private static DateTime? CalculateEndDateOfAnalysis(int yearOfAnalyse, DateTime? arrivalChDate, DateTime? departureChDate, DateTime? deceaseDate, DateTime? deceaseDateSpouse, DateTime? dateOfRetirement)
        {
            List<DateTime> dates = new List<DateTime>() { new DateTime(yearOfAnalyse, 12, 31) };
            if (deceaseDate != null)
                if (deceaseDate.Value.Year < yearOfAnalyse)
                    return null;
            if (deceaseDate != null)
                if (deceaseDate.Value.Year == yearOfAnalyse)
                    dates.Add(deceaseDate.Value);
            if (deceaseDateSpouse != null)
                if (deceaseDateSpouse.Value.Year == yearOfAnalyse)
                    if (deceaseDateSpouse.Value.Month == 12) //nur wenn im Dezember, sonst Existenzminimum bereits gewaehrt
                        dates.Add(deceaseDateSpouse.Value);
            if (departureChDate != null)
                if (departureChDate.Value.Year < yearOfAnalyse)
                    return null;
            if (departureChDate != null)
                if (departureChDate.Value.Year == yearOfAnalyse)
                    dates.Add(departureChDate.Value);
            if (dateOfRetirement != null)
                if (dateOfRetirement.Value.Year < yearOfAnalyse)
                    return null;
            if (dateOfRetirement != null)
                if (dateOfRetirement.Value.Year == yearOfAnalyse)
                    dates.Add(dateOfRetirement.Value);

            // The list always holds December 31, so Min never runs on an empty list.
            var dateTmp = dates.Min(dd => dd);
            // An arrival after the end, including one in a later year, leaves nothing to analyse.
            if (arrivalChDate != null)
                if (arrivalChDate.Value > dateTmp)
                    return null;

            return dateTmp;
        }

        /// <summary>
        /// Stepping back a day first keeps a date that is already a first: Mar 1 becomes Feb 28,
        /// then Feb 1, then Mar 1.
        /// </summary>
        private static DateTime GetNextValidMonth(DateTime date)
        {
            var dateTmp = date.AddDays(-1);

            return new DateTime(dateTmp.Year, dateTmp.Month, 1).AddMonths(1);
        }
        /// <summary>
        /// Taking the first of the next month minus one day handles leap years, so Feb 10 in a leap
        /// year gives Feb 29.
        /// </summary>
        private static DateTime GetLastOfMonth(DateTime date)
        {
            var newDate = new DateTime(date.Year, date.Month, 1).AddMonths(1);

            return newDate.AddDays(-1);
        }
    }
}
