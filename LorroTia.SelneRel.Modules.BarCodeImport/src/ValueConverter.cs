/*
 * Trims the value's text form and parses it into bool, int, decimal, string or DateTime. It
 * returns the type's default when the input is null or cannot be parsed. A separate helper turns a
 * decimal into a 1/0 zero flag.
 */
using System;
using System.Globalization;

internal static class ValueConverter
{
    public static T ConvertTo<T>(object value)
    {
        if (value == null)
        {
            return default(T);
        }

        object result = null;
        string text = value.ToString().Trim();

        if (typeof(T) == typeof(bool))
        {
            result = BooleanParser.Instance.Parse(text);
        }

        if (typeof(T) == typeof(int))
        {
            int intValue;
            // NumberStyles.Number with invariant culture accepts comma group separators, so
            // "1,234" gives 1234. "12.5" fails for int, so the method returns 0.
            if (int.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out intValue))
            {
                result = intValue;
            }
            else
            {
                result = null;
            }
        }

        if (typeof(T) == typeof(decimal))
        {
            decimal decimalValue;
            if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimalValue))
            {
                result = decimalValue;
            }
            else
            {
                result = null;
            }
        }

        if (typeof(T) == typeof(string))
        {
            result = text;
        }

        if (typeof(T) == typeof(DateTime) || typeof(T) == typeof(DateTime?))
        {
            result = DateParser.Instance.Parse(text);
        }

        // Failed parses and unhandled types both end here, so a returned 0 or false cannot be told
        // apart from bad input.
        if (result == null)
        {
            return default(T);
        }
        return (T)result;
    }
}

internal class ZeroIndicator
{
    /// <summary>
    /// Returns 1 when the value is zero, otherwise 0.
    /// </summary>
    internal static decimal FromValue(decimal value)
    {
        // Decimal equality ignores scale, so 0.00m also yields 1.
        return value == decimal.Zero ? 1m : 0m;
    }
}
