using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using System;

namespace Providence.Calculation.Logic.Logic
{
    /// <summary>
    /// Prorate calculator.
    /// </summary>
    public static class ProrataCalculator
    {
        /// <summary>
        /// Calculate prorated amount for period (360) including the begin date and end date
        /// </summary>
        /// <param name="periodBegin">Start period</param>
        /// <param name="periodEnd">End period</param>
        /// <param name="amount">Amount to prorate</param>
        /// <param name="includeFirstDay">Include first day (default)</param>
        /// <param name="includeLastDay">Include last day (default)</param>
        /// <returns></returns>
        public static decimal CalculateYearProrataAmount360(DateTime periodBegin, DateTime periodEnd, decimal amount, bool includeFirstDay = true, bool includeLastDay = true)
        {
            // Reversed bounds are swapped so the day count is never negative; the sign of the
            // result never depends on argument order.
            if (periodBegin > periodEnd)
            {
                var tmp = periodEnd;
                periodEnd = periodBegin;
                periodBegin = tmp;
            }

            var days360 = GetDays360(periodBegin, periodEnd, includeFirstDay, includeLastDay);
            // Days are measured against a 360-day year, so a full calendar year with both ends
            // included gives 361/360 of the amount, not exactly the amount.
            var total = (decimal)days360 / 360m;

            amount *= total;
            return amount;
        }

        /// <summary>
        /// Prorata benefit amount for period.
        /// </summary>
        /// <param name="periodBegin">Period start date (inclusive).</param>
        /// <param name="periodEnd">Period end date (inclusive).</param>
        /// <param name="benefitStartDate">Benefit start date.</param>
        /// <param name="benefitEndDate">Benefit end date. Is null if no end date.</param>
        /// <param name="amount">Benefit amount.</param>
        /// <returns></returns>
        public static decimal CalculateProrata(DateTime periodBegin, DateTime periodEnd, DateTime benefitStartDate, DateTime? benefitEndDate, decimal amount)
        {
            // Swapping keeps the later day ratio positive when the caller passes the period
            // backwards.
            if (periodBegin > periodEnd)
            {
                var tmp = periodEnd;
                periodEnd = periodBegin;
                periodBegin = tmp;
            }

            // An open-ended benefit (null end) is never swapped; only a closed range with reversed
            // dates is reordered.
            if (benefitEndDate != null && benefitStartDate > benefitEndDate)
            {
                var tmp = benefitEndDate.Value;
                benefitEndDate = benefitStartDate;
                benefitStartDate = tmp;
            }

            // A benefit covering the whole period returns the amount unchanged, skipping the day
            // arithmetic.
            if (benefitStartDate <= periodBegin && (benefitEndDate == null || benefitEndDate.Value >= periodEnd))
            {
                return amount;
            }

            // The benefit is clipped to the period; a null end date is treated as running to the
            // period end.
            var benefitStart = DateTimeHelper.Max(periodBegin, benefitStartDate);
            var benefitEnd = DateTimeHelper.Min(periodEnd, benefitEndDate ?? periodEnd);

            var daysInPeriod = GetDays(periodBegin, periodEnd);
            var daysInBenefits = GetDays(benefitStart, benefitEnd);

            // A benefit lying wholly outside the period clips to a reversed range and prorates
            // to zero.
            if (benefitStart > benefitEnd)
            {
                return 0m;
            }

            // Example: period Jan 1 to Dec 31 is 360 days, benefit from Jul 1 gives 180 days, so
            // half the amount.
            var total = (decimal)daysInBenefits / daysInPeriod;
            amount *= total;

            return amount;
        }

        /// <summary>
        /// This calculator will not correct for leap years. this is done specifically because we want the related benefits to be
        /// calculated with the same base (same as AHV/AI)
        /// get the total days between begin and enddate
        /// </summary>
        /// <param name="beginDate">Start period.</param>
        /// <param name="endDate">End period.</param>
        /// <returns></returns>
        public static int GetDays(DateTime beginDate, DateTime endDate)
        {
            // the end date is moved one day forward so that the whole end date is counted
            endDate = endDate.AddDays(1);

            // Every month counts as 30 days, so February and 31-day months weigh the same as any
            // other.
            var diffYears = 0;
            var diffMonths = 0;
            var diffDays = 0;

            diffYears = endDate.Year - beginDate.Year;
            diffMonths = endDate.Month - beginDate.Month;
            // Example: Jan 31 to Feb 28 moves the end to Mar 1, giving months 2, days -30, which
            // becomes 1 month and 0 days, i.e. 30 days.
            diffDays = endDate.Day - beginDate.Day;

            // reset the diffdays if days are negative, resulting in a month correction
            if (diffDays < 0)
            {
                // get back the previous month and substract the diffdays from the 30 to get the remaining days instead of the negative value
                diffMonths = diffMonths - 1;
                // Adding 30 rather than the real month length keeps the 30-day-month convention
                // when borrowing a month.
                diffDays = 30 + diffDays;
            }

            // set the diffMonths in the same year computation
            if (diffMonths < 0)
            {
                // add 12 to the amount of months to get the remaining amounth of months to a full year
                diffMonths = diffMonths + 12;
                // reduce the difference in years by 1 to get a correct years diff
                diffYears = diffYears - 1;
            }

            // Result is total months times 30 plus leftover days; one day (begin equals end) gives
            // 1.
            var result = diffYears * 12 + diffMonths;
            return result * 30 + diffDays;
        }

        /// <summary>
        /// Calculate prorated amount for period (360) including the begin date and end date
        /// </summary>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <param name="includeFirstDay"></param>
        /// <param name="includeLastDay"></param>
        /// <returns></returns>
        public static int GetDays360(DateTime beginDate, DateTime endDate, bool includeFirstDay, bool includeLastDay)
        {
            bool bothDates = includeFirstDay && includeLastDay;
            bool noDates = !(includeLastDay || includeFirstDay);
            // Day 31 is capped to 30, so a period starting on the 31st contributes no days in its
            // first month.
            var diffDays = 30 - Math.Min(30, beginDate.Day);
            var diffMonthBegin = 12 - beginDate.Month;
            var diffMonthEnd = endDate.Month - 1;
            var diffMonth = diffMonthBegin + diffMonthEnd;
            // Counted as the rest of the begin year, the full years between, and the part of the
            // end year, so the year difference is reduced by one.
            var diffYear = endDate.Year - beginDate.Year - 1;
            var endDays = Math.Min(endDate.Day, 30);
            // Example: Jan 1 to Dec 31 of one year gives -360 + 11*30 + 29 + 30 = 359, then 360
            // with both days included.
            var result = diffYear * 360 + diffMonth * 30 + diffDays + endDays;
            // adapt if required
            if (bothDates)
            {
                result = result + 1;
            }
            else
            {
                if (noDates)
                {
                    // When both days are excluded and the dates are equal, nothing is subtracted.
                    if (beginDate != endDate)
                    {
                        result = result - 1;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Calculates periode - depending on amount of days includes extra week(s)
        /// </summary>
        /// <param name="beginDate">The begin date.</param>
        /// <param name="endDate">The end date.</param>
        /// <param name="includeFirstDay">if set to <c>true</c> [include first day].</param>
        /// <param name="includeLastDay">if set to <c>true</c> [include last day].</param>
        /// <returns></returns>
        public static int GetPeriodInActualWeeks(DateTime beginDate, DateTime endDate, bool includeFirstDay = true, bool includeLastDay = true)
        {
            bool bothDates = includeFirstDay && includeLastDay;
            bool noDates = !(includeLastDay || includeFirstDay);
            // Uses real calendar days from the date parts only, unlike the 30-day conventions
            // above, so times of day are ignored.
            var result = (endDate.Date - beginDate.Date).Days;
            if (bothDates)
            {
                result = result + 1;
            }
            else
            {
                if (noDates)
                {
                    result = result - 1;
                }
            }

            // Integer division drops any partial week; 13 days gives 1 week.
            return result / 7;
        }
    }
}
