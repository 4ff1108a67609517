/*
 * Immutable key/value pair whose debugger view shows "Key: Value"; neither argument is checked for
 * null.
 */
using System.Diagnostics;

namespace LorroTia.SelneRel.ModuleHandler
{
  [DebuggerDisplay("{Key}: {Value}")]
  public class ExportObject
  {
    public ExportObject(string key, object value)
    {
      Key = key;
      Value = value;
    }

    public string Key { get; private set; }

    public object Value { get; private set; }
  }
}
