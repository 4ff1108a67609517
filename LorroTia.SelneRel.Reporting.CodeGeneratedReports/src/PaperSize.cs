/*
 * Internal table entry pairing a page size and orientation with its width and height. The
 * constructor wraps the dimensions in a new measurement object, and orientation defaults to
 * portrait.
 */
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.PrintMeasurements;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports
{
  internal class PaperSize
  {
    public PaperSize(PageSizeType pageSizeType, decimal width, decimal height, bool isLandscape = false)
    {
      PageSizeType = pageSizeType;
      IsLandscape = isLandscape;
      PaperSizeMeasurement = new PaperSizeMeasurement{ Width = width, Height = height };
    }

    public PageSizeType PageSizeType { get; private set; }

    public bool IsLandscape { get; private set; }

    public PaperSizeMeasurement PaperSizeMeasurement { get; private set; }
  }
}
