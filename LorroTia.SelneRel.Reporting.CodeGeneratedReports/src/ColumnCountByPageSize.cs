/*
 * Immutable pairing of a page size and orientation with a maximum column count. The values are set
 * once in the constructor and are only readable afterwards.
 */
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports
{
  public class ColumnCountByPageSize
  {
    public ColumnCountByPageSize(PageSizeType pageSize, bool isLandscape, int maxColumns)
    {
      PageSize = pageSize;
      IsLandscape = isLandscape;
      MaxColumns = maxColumns;
    }

    public PageSizeType PageSize { get; private set; }

    public bool IsLandscape { get; private set; }

    public int MaxColumns { get; private set; }
  }
}
