using System;

namespace Providence.Calculation.Logic.Helper
{
	public static class UnitsJuggler
	{
		public const int MONTHS_IN_YEAR = 12;
		/// <summary>
		/// Uses a 30-day month and a 360-day year, not calendar lengths.
		/// </summary>
		public const int DAYS_IN_MONTH = 30;
		public const int DAYS_IN_YEAR = 360;
		public const int DAYS_IN_WEEK = 7;
		/// <summary>
		/// gets the number of months and day fitting into the number of days
		/// </summary>
		/// <param name="days">number of days</param>
		/// <returns>the months and the remaining days</returns>
		public static (int months, int days) FromDayToMonthsAndDays(this int days)
		{
			// Negative day counts round toward minus infinity here while the remainder keeps the
			// sign, e.g. -1 gives (-1, -1).
			var months = (int)Math.Floor(days / (decimal)DAYS_IN_MONTH);
			var remainder = days % DAYS_IN_MONTH;

			return (months, remainder);
		}

		/// <summary>
		/// Gets the number of days in that many months, __ not considering remainders __ ..
		/// </summary>
		/// <param name="moths">number of months</param>
		/// <returns>number of days</returns>
		public static int FromMonthsToDays(int moths)
		{
			// 7 months gives 210 days.
			return (int)Math.Floor(moths * 30.0);
		}

		/// <summary>
		/// converts the number of weeks to number of days, every 13 weeks count as 90 days
		/// and each remaining week as 7 days
		/// </summary>
		/// <param name="weeks">number of weeks</param>
		/// <returns>number of days</returns>
		public static int FromWeeksToDays(int weeks)
		{
			// Integer division first, e.g. 15 weeks gives 90 + 2*7 = 104 days.
			return (int)Math.Floor((weeks / 13) * 90 + ((weeks % 13) * 7.0));
		}


		/// <summary>
		/// Converts a number of days to a number of weeks, every 90 days count as 13 weeks
		/// </summary>
		/// <param name="days">number of days</param>
		/// <returns>number of weeks</returns>
		public static int FromDaysToWeeks(int days)
		{
			// Inverse of the week conversion for whole blocks, e.g. 104 days gives 13 + 14/7 = 15
			// weeks; leftover days short of a week are dropped.
			return ((int)Math.Floor((decimal)days / 90)) * 13 + (int)Math.Floor(days % 90 / 7.0);
		}
	}
}
