/*
 * Pads strings with non-breaking spaces (U+00A0). Each indent level adds two of them on the left
 * or on the right, and the overload without a count adds a single one on the left.
 */
namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions
{
  public static class TextExentsion
  {
    private const string TWO_NON_BREAKING_SPACES = "\u00A0\u00A0";
    private const string NON_BREAKING_SPACE = "\u00A0";
    
    public static string Indent(this string value, int indentCount)
    {
      string returnValue = string.Empty;
      for (int i = 0; i < indentCount; i++)
      {
        returnValue +=  TWO_NON_BREAKING_SPACES;
      }

      returnValue += value;
      return returnValue;
    }
    
    public static string Indent(this string value)
    {
      return $"{NON_BREAKING_SPACE}{value}";
    }
    
    public static string IndentRight(this string value, int indentCount)
    {
      string returnValue = string.Empty;
      for (int i = 0; i < indentCount; i++)
      {
        // For example, "ab".IndentRight(2) yields "ab" followed by four non-breaking spaces. A
        // count of zero or less returns the value unchanged.
        returnValue =  TWO_NON_BREAKING_SPACES+returnValue;
      }
      
      returnValue = value+returnValue;
      return returnValue;
    }
  }
}
