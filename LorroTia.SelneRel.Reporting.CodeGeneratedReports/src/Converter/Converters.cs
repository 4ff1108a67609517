using System;
using System.Globalization;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Properties;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter
{
  /// <summary>
  /// Turns a cell value into the text written to the protocol XML; null gives an empty string.
  /// </summary>
  public interface IConverter
  {
    string Convert(object value);
  }

  /// <summary>
  /// Numbers in the current culture: whole, with two decimals, or as a percentage of a fraction
  /// (0.125 gives 12.50 %).
  /// </summary>
  public class DecimalConverter : IConverter
  {
    public static readonly DecimalConverter CurrentCultureNoDecimalPlaces = new DecimalConverter("N0");
    public static readonly DecimalConverter CurrentCultureTwoDecimalPlaces = new DecimalConverter("N2");
    public static readonly DecimalConverter CurrentCulturePercent = new DecimalConverter("P2");
    public static readonly DecimalConverter CurrentCulturePercentThreeDecimals = new DecimalConverter("P3");

    private readonly string format;

    private DecimalConverter(string format)
    {
      this.format = format;
    }

    public string Convert(object value)
    {
      if (value == null)
      {
        return string.Empty;
      }

      if (value is IFormattable)
      {
        return System.Convert.ToDecimal(value, CultureInfo.CurrentCulture).ToString(format, CultureInfo.CurrentCulture);
      }

      return value.ToString();
    }
  }

  public class DateTimeToStringConverter : IConverter
  {
    public static readonly DateTimeToStringConverter ShortDate = new DateTimeToStringConverter("d");

    private readonly string format;

    private DateTimeToStringConverter(string format)
    {
      this.format = format;
    }

    public string Convert(object value)
    {
      return value is DateTime date ? date.ToString(format, CultureInfo.CurrentCulture) : ObjectConverter.Default.Convert(value);
    }
  }

  /// <summary>
  /// A boolean as the localized yes or no of the report.
  /// </summary>
  public class BooleanToStringConverter : IConverter
  {
    public static readonly BooleanToStringConverter Default = new BooleanToStringConverter();

    public string Convert(object value)
    {
      if (!(value is bool flag))
      {
        return string.Empty;
      }

      return flag ? Resources.BooleanToStringTrue : Resources.BooleanToStringFalse;
    }
  }

  /// <summary>
  /// A boolean as the "yes"/"no" that the protocol's head attributes hold.
  /// </summary>
  public class BooleanToSpecialStringConverter : IConverter
  {
    public static readonly BooleanToSpecialStringConverter Default = new BooleanToSpecialStringConverter();

    public string Convert(object value)
    {
      return value is bool flag && flag ? "yes" : "no";
    }
  }

  /// <summary>
  /// A boolean as the technical "true"/"false" of the protocol's flags.
  /// </summary>
  public class BooleanToSpecialTechTrueFalseStringConverter : IConverter
  {
    public static readonly BooleanToSpecialTechTrueFalseStringConverter Default = new BooleanToSpecialTechTrueFalseStringConverter();

    public string Convert(object value)
    {
      return value is bool flag && flag ? "true" : "false";
    }
  }

  /// <summary>
  /// Any value in the current culture.
  /// </summary>
  public class ObjectConverter : IConverter
  {
    public static readonly ObjectConverter Default = new ObjectConverter();

    public string Convert(object value)
    {
      if (value == null)
      {
        return string.Empty;
      }

      return value is IFormattable formattable ? formattable.ToString(null, CultureInfo.CurrentCulture) : value.ToString();
    }
  }
}
