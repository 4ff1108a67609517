/*
 * Two numeric helpers: rounding a decimal down to a multiple, and counting the whole years between
 * two nullable dates.
 */
using System;

internal static class DateMath
{
    public static decimal FloorToMultiple(decimal value, int multiple)
    {
        if (multiple < 1)
            throw new ArgumentException();

        // Example: value 17.5 with multiple 5 gives floor(3.5) = 3, and 3 × 5 = 15.
        return Math.Floor(value / multiple) * multiple;
    }

    public static int? AgeInYears(DateTime? birthDate, DateTime? referenceDate)
    {
        if (!birthDate.HasValue || !referenceDate.HasValue)
            return null;

        DateTime birth = birthDate.Value;
        DateTime reference = referenceDate.Value;

        int years = reference.Year - birth.Year;

        // If the birthday has not yet come in the reference year, one is subtracted. For example,
        // 2000-03-10 to 2020-03-09 gives 19.
        if (reference.Month < birth.Month)
        {
            years--;
        }
        else if (reference.Month == birth.Month &&
            reference.Day < birth.Day)
        {
            years--;
        }

        return years;
    }
}
