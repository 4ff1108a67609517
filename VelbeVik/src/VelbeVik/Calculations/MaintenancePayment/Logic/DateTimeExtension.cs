/*
 * Detects overlapping date ranges: the result is true when some range starts on a later calendar
 * day than another range that is open-ended or ends on or after that start, and an empty list
 * gives false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelbeVik.Calculations.MaintenancePayment.Logic
{
    public static class DateTimeExtension
    {
        public static bool HasOverlappingDates(this IList<(DateTime StartDate, DateTime? EndDate)> ranges)
        {
            if (ranges == null) throw new ArgumentNullException();
            return ranges
                .Any(range => ranges
                    .Any(tuple => tuple.StartDate.Date > range.StartDate.Date && (!range.EndDate.HasValue || range.EndDate >= tuple.StartDate)));
        }
    }
}
