/*
 * Maps a protocol name type to the string set as the protocol's name attribute. Every input yields
 * the same fixed value.
 */
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper
{
  internal class ProtocolNameTypeHelper
  {
    #region Private Members
    private const string DEFAULT = "default";
    #endregion Private Members

    #region Public Methods
    public static string GetProtocolNameString(ProtocolNameType protocolName)
    {
      return DEFAULT;
    }
    #endregion Public Methods
  }
}
