/// <summary>
/// String helpers for decimal text: parsing with a fallback value, and removal of trailing
/// fractional zeros.
/// </summary>
internal static class NumberStringExtensions
{
    public static decimal ParseDecimalOrDefault(this string value, decimal defaultValue)
    {
        decimal result;
        // Invariant culture with NumberStyles.Number accepts '1,234.5' as 1234.5; unparsable text
        // yields defaultValue.
        if (decimal.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out result))
        {
            return result;

        }
        return defaultValue;
    }

    public static string TrimTrailingZeros(this string value)
    {
        // Only text with a '.' after its first character is trimmed: '12.500' becomes '12.5' and
        // '3.000' becomes '3', while '100' stays as is.
        if (!string.IsNullOrEmpty(value) && value.IndexOf('.') > 0)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(value);

            while (sb.Length > 1)
            {
                if (sb[sb.Length - 1] == '0')
                {
                    sb.Length = sb.Length - 1;
                }
                else if (sb[sb.Length - 1] == '.')
                {
                    sb.Length = sb.Length - 1;
                    break;
                }
                else
                {
                    break;
                }
            }
            return sb.ToString();
        }
        return value;
    }
}
