/*
 * A date range whose Months property counts the calendar months it covers, for use by the period
 * calculations.
 */
using System;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects
{
    public class Period
    {
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>
        /// A month counts only if the range reaches its first day, and the year is ignored. For
        /// example, Jan 1 to Dec 31 gives 13 − 1 = 12, and Apr 15 to Dec 31 gives 13 − 5 = 8.
        /// </summary>
        public int Months
        {
            get
            {
                var firstIndex = StartDate.Month;
                if (StartDate.Day > 1)
                    firstIndex++;

                var lastIndex = EndDate.Month;
                if (EndDate.Day > 1)
                    lastIndex++;

                return lastIndex - firstIndex;
            }
        }

        public Period() { }

        public Period(DateTime startDate, DateTime endDate)
        {
            this.StartDate = startDate;
            this.EndDate = endDate;
        }
    }
}
