/*
 * Static pass-throughs to UnitsJuggler for converting between days, weeks and months, plus a fixed
 * month length, so callers in this module depend on this class only.
 */
using Providence.Calculation.Logic.Helper;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper
{
    public static class UnitsJugglerWrapper
    {
        /// <summary>
        /// Returns a fixed 30 without consulting UnitsJuggler.
        /// </summary>
        public static int GetDaysInMonths()
        {
            return 30;
        }

        /// <summary>
        /// Returns a tuple splitting a day count into whole months and remaining days.
        /// </summary>
        public static (int months, int days) FromDayToMonthsAndDays(int days)
        {
            return UnitsJuggler.FromDayToMonthsAndDays(days);
        }

        public static int FromMonthsToDays(int months)
        {
            return UnitsJuggler.FromMonthsToDays(months);
        }

        public static int FromWeeksToDays(int weeks)
        {
            return UnitsJuggler.FromWeeksToDays(weeks);
        }

        public static int FromDaysToWeeks(int days)
        {
            return UnitsJuggler.FromDaysToWeeks(days);
        }
    }
}
