/*
 * Maps a protocol format to the name string written into the protocol format element. Every input
 * yields the same fixed value.
 */
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper
{
  public class ProtocolFormatTypeHelper
  {
    #region Private Members
    private const string LIST = "liste";
    #endregion Private Members

    #region Public Methods
    public static string GetProtocolFormatString(ProtocolFormatType protocolFormat)
    {
      return LIST;
    }
    #endregion Public Methods
  }
}
