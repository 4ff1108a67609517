using System;
using System.Collections.Generic;


namespace Providence.Calculation.Logic.Helper
{
    public static class DateTimeHelpers
    {
        const int MONTHS_IN_YEAR = 12;
        const int DAYS_IN_YEAR = 365;
        const int DAYS_IN_LEAP_YEAR = 366;

        /// <summary>
        /// Calculates the amount of months in between of 2 DateTime objects. 
        /// For example: 2020-01-31 to 2020-02-15 = 0 months.
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        public static int TotalMonthsDifference(this DateTime value1, DateTime value2)
        {
            // The dates are ordered first, so argument order does not change the result.
            var earlier = value1 > value2 ? value2 : value1;
            var later = value1 > value2 ? value1 : value2;
            // Estimation.
            int months = later.Month - earlier.Month + MONTHS_IN_YEAR * (later.Year - earlier.Year);

            // A month only counts once the later date reaches the earlier day of month. For
            // example, Jan 31 to Feb 15 gives 1 - 1 = 0.
            if (later.Day < earlier.Day)
            {
                months--;
            }

            return Math.Abs(months);
        }

        /// <summary>
        /// Calculates the difference of 2 dates in years by taking into account leap years.
        /// </summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <param name="includingEndDay">if set to <c>true</c> [including end day].</param>
        /// <returns>
        /// An errr double
        /// </returns>
        /// <remarks>
        /// This is a way harder problem then expected. But this works more or less.
        /// Found via https://stackoverflow.com/a/1117978 after searching through various posts
        /// 
        /// A big disclaimer. Tax has it's own way of calculation the difference.
        /// </remarks>
        public static double TotalYearsDifferenceExact(this DateTime value1, DateTime value2, bool includingEndDay = false)
        {
            // The whole-year part is counted from value2 up to value1. When value1 is earlier, the
            // result is negative.
            var diffYears = value1.Year - value2.Year; 
            var tempDate = value2.AddYears(diffYears);

            // The remainder in days can be negative when value1 falls before the shifted
            // anniversary. For example, 2021-03-01 against 2020-06-01 gives 1 + (-92/365).
            var diff = value1.Subtract(tempDate);
            if (includingEndDay)
            {
                diff = diff.Add(new TimeSpan(1, 0, 0, 0)); // add 1 day here
            }
            // Only value1's year decides whether the remaining days are divided by 365 or 366.
            var daysInYear = (DateTime.IsLeapYear(value1.Year) ? DAYS_IN_LEAP_YEAR : DAYS_IN_YEAR) ; 
            var daysDiff = diff.TotalDays / daysInYear;
            return diffYears + daysDiff;
        }

        /// <summary>
        /// Calculates the difference of 2 dates in day and divides it.
        /// </summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <returns></returns>
        public static double TotalYearsDifference360DaysInYear(this DateTime value1, DateTime value2)
        {
            // The arguments are swapped, so a later value1 gives a positive number of years.
            return value2.TotalDays360Difference(value1) / 360d;
        }

        /// <summary>
        /// 360 days version<br />
        /// This difference is calculate as 360 days per year.
        /// </summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <returns></returns>
        public static int TotalDays360Difference(this DateTime value1, DateTime value2)
        {
            var day1 = value1.Day;
            var day2 = value2.Day;

            // When both dates are the last day of February, they count as the same day 30.
            if (IsLastDayOfFebruary(value1) && IsLastDayOfFebruary(value2))
                day2 = 30;

            // Day 31 and the last day of February both count as day 30. For example, Jan 31 to Mar
            // 1 gives 30 + (1 - 30) = 1.
            if (day1 == 31 || IsLastDayOfFebruary(value1))
                day1 = 30;

            // Day 31 is only lowered to 30 when the start day is already 30.
            if (day1 == 30 && day2 == 31) day2 = 30;

            return
                  (value2.Year - value1.Year) * 12 * 30
                + (value2.Month - value1.Month) * 30
                + (day2 - day1)
            ;
        }

        static bool IsLastDayOfFebruary(DateTime dt)
        {
            if (dt.Month != 2)
            {
                return false;
            }

            var tmpLastOfFebrauari = DateTime.DaysInMonth(dt.Year, 2);
            return dt.Day == tmpLastOfFebrauari;
        }

        public static IEnumerable<DateTime> EachDay(DateTime from, DateTime thru)
        {
            // Both ends are inclusive and any time of day is dropped; from after thru yields
            // nothing.
            for (var day = from.Date; day.Date <= thru.Date; day = day.AddDays(1))
                yield return day;
        }
    }
}
