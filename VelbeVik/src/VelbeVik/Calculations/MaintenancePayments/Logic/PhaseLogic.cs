using System;
using VelbeVik.Exceptions;

namespace VelbeVik.Calculations.MaintenancePayments.Logic
{
    /// <summary>
    /// Provides methods to handle date parameters.
    /// </summary>
    public static class PhaseLogic
    {

        /// <summary>
        /// Calculates the total amount during the defined duration in months of phase.
        /// </summary>
        /// <param name="monthlyAmount">monthly amount of payment</param>
        /// <param name="durationOfPhaseInMonths">duration of phase in months</param>
        public static decimal CalculatePhaseAmount(decimal monthlyAmount, decimal durationOfPhaseInMonths)
        {
            // Example: 1500 per month over 1.8333 months gives 2749.95. The duration may be
            // fractional, as from GetDurationOfPhaseDuringYearInMonths.
            return monthlyAmount * durationOfPhaseInMonths;
        }

        /// <summary>
        /// Calcluates the duration of a phase by months. Decimal of part of month according its number of days.
        /// It's assumed that start- or enddate cannot start in one and end in another year.
        /// </summary>
        public static decimal GetDurationOfPhaseDuringYearInMonths(DateTime startDate, DateTime endDate)
        {
            // Phases must lie inside one calendar year, with the end on or after the start. Only
            // the date parts are compared, so a same-day phase is allowed.
            if ((endDate.Date < startDate.Date) || (startDate.Year != endDate.Year))
            {
                throw new InconsistentDataException("EndDate < StartDate or startDate.Year != endDate.Year");
            }

            var numberDaysInStartMonth = DateTime.DaysInMonth(startDate.Year, startDate.Month);
            // This is -1 when both dates are in the same month. The two partial-month factors then
            // overlap, and subtracting one whole month leaves just the inclusive days. Example:
            // Jan 10 to Jan 20 gives 22/31 - 1 + 20/31 = 11/31.
            var monthesInBetween = (endDate.Month - startDate.Month - 1);
            // The fraction of the start month from startDate on, counting the start day itself.
            // Example: Feb 15 in a 28-day February gives 14/28 = 0.5.
            var factorLeading = (decimal)(numberDaysInStartMonth - startDate.Day + 1) / numberDaysInStartMonth;
            var factorEnd = (decimal)(endDate.Day) / DateTime.DaysInMonth(endDate.Year, endDate.Month);

            // Both end days are counted. Example: Feb 15 to Apr 10 gives 0.5 + 1 + 10/30 = 1.8333.
            // Jan 1 to Dec 31 gives 1 + 10 + 1 = 12.
            return factorLeading + monthesInBetween + factorEnd;
        }
    }
}
