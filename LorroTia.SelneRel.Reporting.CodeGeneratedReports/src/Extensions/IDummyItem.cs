namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions
{
  /// <summary>
  /// A row item that only keeps a column in place and has no value of its own.
  /// </summary>
  public interface IDummyItem
  {
    bool IsDummy { get; }
  }
}
