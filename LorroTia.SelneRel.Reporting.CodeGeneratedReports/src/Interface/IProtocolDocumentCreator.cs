namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.Interface
{
  /// <summary>
  /// Creates the protocol XML that the report engine renders.
  /// </summary>
  public interface IProtocolDocumentCreator
  {
    string CreateXmlString();
  }
}
