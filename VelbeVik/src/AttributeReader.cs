/*
 * Reads typed values from attributes of LINQ to XML elements, converting the attribute text to a
 * string, DateTime, int, double, decimal, enum or bool. Most types come in two forms. The Required
 * form logs an error and throws InvalidTaxDataException when the attribute is absent. The
 * OrDefault form returns the caller's default in that case. Both forms log and throw
 * InvalidTaxDataException when text is present but cannot be converted. Numbers and dates are
 * parsed with invariant culture, while exception messages are built from resource templates with
 * the current culture.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using LorroTia.EvriVia.Logging;
using VelbeVik.Exceptions;
using VelbeVik.Properties;

internal static class AttributeReader
{
    /// <summary>
    /// Shared by every method. Each failure is logged with the attribute name, the element name
    /// and, for conversion errors, the raw value before the exception is thrown.
    /// </summary>
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(AttributeReader));

    public static string GetRequiredAttribute(XElement element, string attributeName)
    {
        XAttribute attribute;
        // Only an absent attribute counts as missing here, so an attribute written as name=""
        // returns the empty string instead of throwing. The typed readers below instead treat
        // empty text as missing.
        if ((attribute=element.Attribute((XName) attributeName))==null) {
            Logger.ErrorFormat("Attribute '{0}' is missing in {1}", new object[] { attributeName, element.Name });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataAttributeMissing, attributeName, element.Name));
        }
        return attribute.Value;
    }

    /// <summary>
    /// Returns the value of the specified attribute. If the attribute is not present the specified default value is returned.
    /// </summary>
    /// <param name="element">The element to read the attribute from.</param>
    /// <param name="attributeName">The name of the attribute.</param>
    /// <param name="defaultValue">The default value to be used when the attribute does not exist.</param>
    /// <returns>The value of the atribute.</returns>
    public static string GetAttributeOrDefault(XElement element, string attributeName, string defaultValue)
    {
        XAttribute attribute;
        // The default applies only when the attribute is absent. A present but empty attribute
        // returns "", not defaultValue.
        if ((attribute=element.Attribute((XName) attributeName))==null) {
            return defaultValue;
        }
        return attribute.Value;
    }

    /// <summary>
    /// This method gets the value of a <see cref="DateTime"/>-attribute of an XML element.
    /// </summary>
    /// <param name="element">The XML element.</param>
    /// <param name="attributeName">The name of the attribute.</param>
    /// <returns>The value of the <see cref="DateTime"/>-attribute.</returns>
    /// <exception cref="InvalidTaxDataException">Is thrown when the attribute value cannot be converted to a <see cref="DateTime"/> value.</exception>
    public static DateTime GetRequiredDateTime(XElement element, string attributeName)
    {
        XAttribute attribute;
        // Empty text is rejected just like an absent attribute. The null test comes first, so
        // attribute.Value is read only when the attribute exists.
        if ((attribute=element.Attribute((XName) attributeName))==null||string.IsNullOrEmpty(attribute.Value)) {
            Logger.ErrorFormat("Attribute '{0}' is missing in {1}", new object[] { attributeName, element.Name });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataAttributeMissing, attributeName, element.Name));
        }
        DateTime value;
        // Invariant culture reads numeric dates month first, so "03/15/2021" and "2021-03-15" both
        // give 15 March 2021, while "15/03/2021" fails and throws.
        if ((!DateTime.TryParse(attribute.Value, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out value))) {
            Logger.ErrorFormat("Attribute '{0}' in {1} cannot be converted to DateTime, value={2}", new object[] { attributeName, element.Name, attribute.Value });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataNoDateTime, attributeName, element.Name, attribute.Value));
        }
        return value;
    }

    /// <summary>
    /// This method gets the value of an <see cref="Int32"/>-attribute of an XML element.
    /// </summary>
    /// <param name="element">The XML element.</param>
    /// <param name="attributeName">The name of the attribute.</param>
    /// <returns>The value of the <see cref="Int32"/>-attribute.</returns>
    /// <exception cref="InvalidTaxDataException">Is thrown when the attribute value cannot be converted to an <see cref="Int32"/> value.</exception>
    public static int GetRequiredInt(XElement element, string attributeName)
    {
        XAttribute attribute;
        // Absent or empty is reported with the same missing-attribute message as the other
        // required readers.
        if ((attribute=element.Attribute((XName) attributeName))==null||string.IsNullOrEmpty(attribute.Value)) {
            Logger.ErrorFormat("Attribute '{0}' is missing in {1}", new object[] { attributeName, element.Name });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataAttributeMissing, attributeName, element.Name));
        }
        int value;
        // NumberStyles.Number allows surrounding whitespace, a sign, thousands separators and a
        // decimal point. "1,000" yields 1000, and "12.0" yields 12 because its fraction is zero.
        // "12.5" and values beyond the Int32 range, such as "3000000000", fail and throw.
        if ((!int.TryParse(attribute.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out value))) {
            Logger.ErrorFormat("Attribute '{0}' in {1} cannot be converted to Integer, value={2}", new object[] { attributeName, element.Name, attribute.Value });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataNoInteger, attributeName, element.Name, attribute.Value));
        }
        return value;
    }

    public static int GetIntOrDefault(XElement element, string attributeName, int defaultValue)
    {
        XAttribute attribute;
        // The default covers both an absent attribute and empty text. Text that is present is
        // still validated.
        if ((attribute=element.Attribute((XName) attributeName))==null||string.IsNullOrEmpty(attribute.Value)) {
            return defaultValue;
        }
        int value;
        // Malformed text is an error even in this lenient form: "abc" throws rather than falling
        // back to defaultValue.
        if ((!int.TryParse(attribute.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out value))) {
            Logger.ErrorFormat("Attribute '{0}' in {1} cannot be converted to Integer, value={2}", new object[] { attributeName, element.Name, attribute.Value });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataNoInteger, attributeName, element.Name, attribute.Value));
        }
        return value;
    }

    public static double GetRequiredDouble(XElement element, string attributeName)
    {
        // A null element is caught before any attribute lookup and reported as
        // ArgumentNullException, with a message naming the requested attribute.
        if ((element==null)) {
            Logger.ErrorFormat("The supplied XML element is null.  Requested attribute name: '{0}'", new object[] { attributeName });
            throw new ArgumentNullException("xElement", string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataElementNull, attributeName));
        }
        XAttribute attribute;
        if ((attribute=element.Attribute((XName) attributeName))==null||string.IsNullOrEmpty(attribute.Value)) {
            Logger.ErrorFormat("Attribute '{0}' is missing in {1}", new object[] { attributeName, element.Name });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataAttributeMissing, attributeName, element.Name));
        }
        double value;
        // NumberStyles.Number has no exponent flag, so "1e3" fails and throws, while "1,234.5"
        // gives 1234.5.
        if ((!double.TryParse(attribute.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out value))) {
            Logger.ErrorFormat("Attribute '{0}' in {1} cannot be converted to Double, value={2}", new object[] { attributeName, element.Name, attribute.Value });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataNoDouble, attributeName, element.Name, attribute.Value));
        }
        return value;
    }

    public static double GetDoubleOrDefault(XElement element, string attributeName, double defaultValue)
    {
        // Same null-element check as the required double reader. The default is returned only
        // after the element is known to exist.
        if ((element==null)) {
            Logger.ErrorFormat("The supplied XML element is null.  Requested attribute name: '{0}'", new object[] { attributeName });
            throw new ArgumentNullException("xElement", string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataElementNull, attributeName));
        }
        XAttribute attribute;
        // Absent or empty text returns defaultValue. Anything else must parse under the same rules
        // as GetRequiredDouble.
        if ((attribute=element.Attribute((XName) attributeName))==null||string.IsNullOrEmpty(attribute.Value)) {
            return defaultValue;
        }
        double value;
        if ((!double.TryParse(attribute.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out value))) {
            Logger.ErrorFormat("Attribute '{0}' in {1} cannot be converted to Double, value={2}", new object[] { attributeName, element.Name, attribute.Value });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataNoDouble, attributeName, element.Name, attribute.Value));
        }
        return value;
    }

    public static decimal GetRequiredDecimal(XElement element, string attributeName)
    {
        // The decimal readers share the double readers' checks and messages, differing only in the
        // target type.
        if ((element==null)) {
            Logger.ErrorFormat("The supplied XML element is null.  Requested attribute name: '{0}'", new object[] { attributeName });
            throw new ArgumentNullException("xElement", string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataElementNull, attributeName));
        }
        XAttribute attribute;
        if ((attribute=element.Attribute((XName) attributeName))==null||string.IsNullOrEmpty(attribute.Value)) {
            Logger.ErrorFormat("Attribute '{0}' is missing in {1}", new object[] { attributeName, element.Name });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataAttributeMissing, attributeName, element.Name));
        }
        decimal value;
        // Decimal keeps the written digits exactly, so "0.1" yields 0.1 with no binary rounding.
        // As with double, exponent notation is rejected.
        if ((!decimal.TryParse(attribute.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out value))) {
            Logger.ErrorFormat("Attribute '{0}' in {1} cannot be converted to Decimal, value={2}", new object[] { attributeName, element.Name, attribute.Value });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataNoDecimal, attributeName, element.Name, attribute.Value));
        }
        return value;
    }

    public static decimal GetDecimalOrDefault(XElement element, string attributeName, decimal defaultValue)
    {
        if ((element==null)) {
            Logger.ErrorFormat("The supplied XML element is null.  Requested attribute name: '{0}'", new object[] { attributeName });
            throw new ArgumentNullException("xElement", string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataElementNull, attributeName));
        }
        XAttribute attribute;
        // Absent or empty text returns defaultValue, while malformed text still throws.
        if ((attribute=element.Attribute((XName) attributeName))==null||string.IsNullOrEmpty(attribute.Value)) {
            return defaultValue;
        }
        decimal value;
        if ((!decimal.TryParse(attribute.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out value))) {
            Logger.ErrorFormat("Attribute '{0}' in {1} cannot be converted to Decimal, value={2}", new object[] { attributeName, element.Name, attribute.Value });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataNoDecimal, attributeName, element.Name, attribute.Value));
        }
        return value;
    }

    public static T0 GetRequiredEnum<T0>(XElement element, string attributeName)
    {
        // The enum readers also check for a null element before any lookup.
        if ((element==null)) {
            Logger.ErrorFormat("The supplied XML element is null.  Requested attribute name: '{0}'", new object[] { attributeName });
            throw new ArgumentNullException("xElement", string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataElementNull, attributeName));
        }
        XAttribute attribute;
        if ((attribute=element.Attribute((XName) attributeName))==null||string.IsNullOrEmpty(attribute.Value)) {
            Logger.ErrorFormat("Attribute '{0}' is missing in {1}", new object[] { attributeName, element.Name });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataAttributeMissing, attributeName, element.Name));
        }
        try {
            // Matching ignores case, so "monthly" and "MONTHLY" give the same member. Enum.Parse
            // also accepts comma-separated names and numeric strings, and a number such as "5" is
            // returned even if no member has that value.
            return (T0) Enum.Parse(typeof (T0), attribute.Value, true);
        }
        catch (Exception) {
            Logger.ErrorFormat("Attribute '{0}' in {1} cannot be converted to enumeration of type {2}. The invalid value is '{3}'", new object[] { attributeName, element.Name, typeof (T0), attribute.Value });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataNoEnumOfType, new object[] { attributeName, element.Name, typeof (T0), attribute.Value }));
        }
    }

    public static T0 GetEnumOrDefault<T0>(XElement element, string attributeName, T0 defaultValue)
    {
        if ((element==null)) {
            Logger.ErrorFormat("The supplied XML element is null.  Requested attribute name: '{0}'", new object[] { attributeName });
            throw new ArgumentNullException("xElement", string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataElementNull, attributeName));
        }
        XAttribute attribute;
        if ((attribute=element.Attribute((XName) attributeName))==null||string.IsNullOrEmpty(attribute.Value)) {
            // Only an absent or empty attribute yields defaultValue. Unknown names still throw
            // through the catch below.
            return defaultValue;
        }
        try {
            // Parsing follows the same case-insensitive rules as GetRequiredEnum.
            return (T0) Enum.Parse(typeof (T0), attribute.Value, true);
        }
        catch (Exception) {
            Logger.ErrorFormat("Attribute '{0}' in {1} cannot be converted to enumeration of type {2}. The invalid value is '{3}'", new object[] { attributeName, element.Name, typeof (T0), attribute.Value });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataNoEnumOfType, new object[] { attributeName, element.Name, typeof (T0), attribute.Value }));
        }
    }

    public static bool GetRequiredBool(XElement element, string attributeName)
    {
        XAttribute attribute;
        // Empty text counts as missing, so the switch below always receives a non-empty value.
        if ((attribute=element.Attribute((XName) attributeName))==null||string.IsNullOrEmpty(attribute.Value)) {
            Logger.ErrorFormat("Attribute '{0}' is missing in {1}", new object[] { attributeName, element.Name });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataAttributeMissing, attributeName, element.Name));
        }
        string text;
        // The trimmed text is used only to match the short forms. For example, " 1 " trims to "1"
        // and maps to True.
        string trimmed=attribute.Value.Trim();
        // "-1", "1", "T" and "t" map to True, and "0", "F" and "f" map to False. Any other text is
        // passed unchanged to bool.TryParse, which accepts "true" or "false" in any case with
        // surrounding whitespace, so "yes" or "2" throws.
        switch ((trimmed??"")) {
            case "-1":
            case "1":
            case "T":
            case "t":
            {
                    text=bool.TrueString;
                    break;
                }
            case "0":
            case "F":
            case "f":
            {
                    text=bool.FalseString;
                    break;
                }
            default:
            {
                    // The untrimmed value is used here, which works because bool.TryParse ignores
                    // leading and trailing whitespace itself.
                    text=attribute.Value;
                    break;
                }
        }
        bool value;
        // Only reached with a mapped or passed-through string. The error log and message report
        // the original attribute text, not the mapped string.
        if ((!bool.TryParse(text, out value))) {
            Logger.ErrorFormat("Attribute '{0}' in {1} cannot be converted to Bool, value={2}", new object[] { attributeName, element.Name, attribute.Value });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataNoBool, attributeName, element.Name, attribute.Value));
        }
        return value;
    }

    public static bool GetBoolOrDefault(XElement element, string attributeName, bool defaultValue)
    {
        XAttribute attribute;
        // Unlike the double, decimal and enum readers, this method has no null-element check. An
        // absent or empty attribute returns defaultValue.
        if ((attribute=element.Attribute((XName) attributeName))==null||string.IsNullOrEmpty(attribute.Value)) {
            return defaultValue;
        }
        string text;
        string trimmed=attribute.Value.Trim();
        // Uses the same short-form mapping as GetRequiredBool, so "-1" means true and "f" means
        // false.
        switch ((trimmed??"")) {
            case "-1":
            case "1":
            case "T":
            case "t":
            {
                    text=bool.TrueString;
                    break;
                }
            case "0":
            case "F":
            case "f":
            {
                    text=bool.FalseString;
                    break;
                }
            default:
            {
                    // Unmatched text is passed through untrimmed, as in the required form.
                    text=attribute.Value;
                    break;
                }
        }
        bool value;
        // Text that is present but unrecognised, such as "maybe", throws instead of returning
        // defaultValue.
        if ((!bool.TryParse(text, out value))) {
            Logger.ErrorFormat("Attribute '{0}' in {1} cannot be converted to Bool, value={2}", new object[] { attributeName, element.Name, attribute.Value });
            throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataNoBool, attributeName, element.Name, attribute.Value));
        }
        return value;
    }
}
