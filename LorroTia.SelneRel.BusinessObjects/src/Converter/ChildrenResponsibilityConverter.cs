/*
 * Converts between a children-responsibility type and its decimal share in both directions.
 */
namespace LorroTia.SelneRel.BusinessObjects.Converter
{
  public class ChildrenResponsibilityConverter
  {
    /// <summary>
    /// Full gives 1 and Half gives 0.5; null and every other member, such as None, give 0.
    /// </summary>
    public static decimal Convert(ChildrenResponsibilityType? responsibilityType)
    {
      if (responsibilityType.HasValue)
      {
        switch (responsibilityType.Value)
        {
          case ChildrenResponsibilityType.Full:
            return 1;
          case ChildrenResponsibilityType.Half:
            return 0.5M;
        }
      }
      return 0;
    }

    /// <summary>
    /// Exact decimal comparison: only 0.5 and 1 map to Half and Full, so 0.4 or 2 both give None.
    /// </summary>
    public static ChildrenResponsibilityType Convert(decimal responsibility)
    {
      if (responsibility == 0.5M)
      {
        return ChildrenResponsibilityType.Half;
      }
      if (responsibility == 1)
      {
        return ChildrenResponsibilityType.Full;
      }
      return ChildrenResponsibilityType.None;
    }
  }
}
