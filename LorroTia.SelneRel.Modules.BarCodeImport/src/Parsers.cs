using System;
using System.Globalization;

/// <summary>
/// Reads a yes/no text of the barcode data: "1", "true", "yes", "ja", "oui" or "x" is yes; "0",
/// "false", "no", "nein", "non" or an empty text is no; anything else is no value (null).
/// </summary>
internal sealed class BooleanParser
{
    private static readonly Lazy<BooleanParser> instance = new Lazy<BooleanParser>(() => new BooleanParser());

    private BooleanParser()
    {
    }

    public static BooleanParser Instance => instance.Value;

    public object Parse(string text)
    {
        switch ((text ?? string.Empty).Trim().ToLowerInvariant())
        {
            case "1":
            case "true":
            case "yes":
            case "ja":
            case "oui":
            case "x":
                return true;
            case "":
            case "0":
            case "false":
            case "no":
            case "nein":
            case "non":
                return false;
            default:
                return null;
        }
    }
}

/// <summary>
/// Reads a date text of the barcode data: ISO (yyyy-MM-dd, with or without time), dd.MM.yyyy or a
/// year alone (1 January); anything else is no value (null).
/// </summary>
internal sealed class DateParser
{
    private static readonly Lazy<DateParser> instance = new Lazy<DateParser>(() => new DateParser());

    private static readonly string[] Formats = { "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "dd.MM.yyyy", "yyyy" };

    private DateParser()
    {
    }

    public static DateParser Instance => instance.Value;

    public object Parse(string text)
    {
        return DateTime.TryParseExact(text?.Trim(), Formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date : (object)null;
    }
}
