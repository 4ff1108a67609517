/*
 * Builds a cell style string by joining fixed names with no separator, in the order font style,
 * alignment, borders. Font style and border are read as flag enums, so several values can combine
 * in one call. Alignment accepts one value, and anything it does not recognise becomes left.
 */
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper
{
  public static class CellStyleHelper
  {
    private const string LEFT = "left";
    private const string CENTER = "center";
    private const string RIGHT = "right";
    private const string ITALIC = "italic";
    private const string BOLD = "bold";
    private const string BORDERLEFT = "borderleft";
    private const string BORDERTOP = "bordertop";
    private const string BORDERRIGHT = "borderright";
    private const string BORDERBOTTOM = "borderbottom";

    public static string GetCellStyleTypeString(ContentAlignmentType contentAlignmentType, FontStyleType fontStyleType, BorderStyleType borderStyleType)
    {
      string contentAlignmentCssClassName = GetContentAlignmentString(contentAlignmentType);
      string fontStyleClassName = GetFontStyletString(fontStyleType);
      string borderStyleClassName = GetBorderTypeString(borderStyleType);

      // For example, Center with Bold|Italic and Left|Bottom gives
      // "bolditaliccenterborderleftborderbottom".
      return fontStyleClassName + contentAlignmentCssClassName + borderStyleClassName;
    }

    private static string GetBorderTypeString(BorderStyleType borderStyleType)
    {
      string returnValue = string.Empty;

      if (borderStyleType.HasFlag(BorderStyleType.None))
      {
        returnValue = string.Empty;
      }

      // Flags are tested in the fixed order left, top, right, bottom, so the output order does not
      // depend on how the caller combined the flags.
      if (borderStyleType.HasFlag(BorderStyleType.Left))
      {
        returnValue += BORDERLEFT;
      }

      if (borderStyleType.HasFlag(BorderStyleType.Top))
      {
        returnValue += BORDERTOP;
      }

      if (borderStyleType.HasFlag(BorderStyleType.Right))
      {
        returnValue += BORDERRIGHT;
      }

      if (borderStyleType.HasFlag(BorderStyleType.Bottom))
      {
        returnValue += BORDERBOTTOM;
      }

      return returnValue;
    }

    private static string GetContentAlignmentString(ContentAlignmentType contentAlignment)
    {
      switch (contentAlignment)
      {
        case ContentAlignmentType.Left:
          return LEFT;
        case ContentAlignmentType.Center:
          return CENTER;
        case ContentAlignmentType.Right:
          return RIGHT;
        default:
          // Unrecognised alignment values map to left instead of throwing, so every call yields an
          // alignment name.
          return LEFT;
      }
    }

    private static string GetFontStyletString(FontStyleType fontStyleType)
    {
      string returnValue = string.Empty;

      if (fontStyleType.HasFlag(FontStyleType.Bold))
      {
        // Bold is assigned because it is always the first part. Italic is appended after it, so
        // bold plus italic gives "bolditalic" and italic alone gives "italic".
        returnValue = BOLD;
      }

      if (fontStyleType.HasFlag(FontStyleType.Italic))
      {
        returnValue += ITALIC;
      }

      return returnValue;
    }
  }
}
