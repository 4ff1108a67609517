/*
 * Mutable width and height pair. A new instance has both set to zero.
 */
namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.PrintMeasurements
{
  public class PaperSizeMeasurement
  {
    public decimal Width { get; set; }

    public decimal Height { get; set; }
  }
}
