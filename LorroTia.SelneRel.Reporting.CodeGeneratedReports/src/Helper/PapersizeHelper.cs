/*
 * Lazily created singleton holding a fixed table of A4 and A3 paper dimensions in millimetres, one
 * entry each for portrait and landscape. Callers look up the width and height by page size and
 * orientation. Lazy<T> creates the single instance on first access to Instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.PrintMeasurements;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper
{
  public class PapersizeHelper
  {
    private static readonly Lazy<PapersizeHelper> LazyInstance = new Lazy<PapersizeHelper>(
      () => new PapersizeHelper());

    private readonly Collection<PaperSize> paperSizes = new Collection<PaperSize>();

    private PapersizeHelper()
    {
      InitializePapersizes();
    }

    public static PapersizeHelper Instance => LazyInstance.Value;

    public PaperSizeMeasurement GetPaperSizeMeasurementByPageSizeAndOrientation(PageSizeType pageSizeType, bool isLandscape = false)
    {
      PaperSize paperSize = paperSizes.FirstOrDefault(ps => ps.PageSizeType == pageSizeType && ps.IsLandscape == isLandscape);

      // A page size or orientation missing from the table yields a new measurement with zero width
      // and height instead of null. Callers therefore get numbers built on zero rather than an
      // exception.
      if (paperSize == null)
      {
        return new PaperSizeMeasurement();
      }

      return paperSize.PaperSizeMeasurement;
    }

    private void InitializePapersizes()
    {
      var a4Portrait = new PaperSize(PageSizeType.A4, 210.0M, 297.0M);
      var a3Portrait = new PaperSize(PageSizeType.A3, 297.0M, 420.0M);

      // Landscape entries swap the portrait width and height, so width always means the horizontal
      // extent as printed.
      var a4Landscape = new PaperSize(PageSizeType.A4, 297.0M, 210.0M, true);
      var a3Landscape = new PaperSize(PageSizeType.A3, 420.0M, 297.0M, true);

      paperSizes.Add(a4Portrait);
      paperSizes.Add(a3Portrait);

      paperSizes.Add(a4Landscape);
      paperSizes.Add(a3Landscape);
    }
  }
}
