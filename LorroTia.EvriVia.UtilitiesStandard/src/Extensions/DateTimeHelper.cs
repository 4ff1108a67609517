namespace LorroTia.EvriVia.UtilitiesStandard.Extensions
{
    using System;

    public static class DateTimeHelper
    {
        public static DateTime Min(this DateTime first, DateTime second)
        {
            // When the values are equal, the first argument is returned.
            return first <= second ? first : second;
        }

        public static DateTime Max(this DateTime first, DateTime second)
        {
            return first >= second ? first : second;
        }

        /// <summary>
        /// Full years completed from dateOfBirth up to date; the birthday itself counts.
        /// </summary>
        public static int GetAge(this DateTime date, DateTime dateOfBirth)
        {
            int age = date.Year - dateOfBirth.Year;
            // A 29 February birth counts from 1 March in non-leap years; the time of day is
            // ignored.
            if (date.Month < dateOfBirth.Month || (date.Month == dateOfBirth.Month && date.Day < dateOfBirth.Day))
            {
                age--;
            }

            return age;
        }
    }
}
