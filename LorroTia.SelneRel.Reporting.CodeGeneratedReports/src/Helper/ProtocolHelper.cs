/*
 * Converts measurements and table and row style enums into the strings written into the protocol
 * XML.
 */
using System;
using System.Globalization;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper
{
  public static class ProtocolHelper
  {
    private const string MAIN = "main";
    private const string PARTIAL = "partial";
    private const string LONGLIST = "longList";
    private const string TABLEHEAD = "tablehead";
    private const string SEPARATOR = "separator";
    private const string NEUTRAL = "neutral";
    private const string MILLIMETER = "mm";

    public static string GetMeasurementString(Decimal value)
    {
      // Invariant culture keeps a point as the decimal separator whatever the thread culture is.
      // The decimal's scale is kept, so 16.5M gives "16.5mm" and 210.0M gives "210.0mm".
      return string.Format(CultureInfo.InvariantCulture, "{0}{1}", value, MILLIMETER);
    }

    public static string GetTableStyleTypeString(TableStyleType tableStyle)
    {
      switch (tableStyle)
      {
        case TableStyleType.Main:
          return MAIN;
        case TableStyleType.Partial:
          return PARTIAL;
        case TableStyleType.LongList:
          return LONGLIST;
        // Unlisted table styles fall back to the main style.
        default:
          return MAIN;
      }
    }

    public static string GetRowStyleTypeString(RowStyleType rowStyle)
    {
      switch (rowStyle)
      {
        case RowStyleType.TableHead:
          return TABLEHEAD;
        case RowStyleType.Separator:
          return SEPARATOR;
        case RowStyleType.Neutral:
          return NEUTRAL;
        // Unlisted row styles fall back to the table head style.
        default:
          return TABLEHEAD;
      }
    }
  }
}
