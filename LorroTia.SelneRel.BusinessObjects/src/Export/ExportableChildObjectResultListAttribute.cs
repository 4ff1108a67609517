/*
 * Joins several matching object names with semicolons into the base ExportName, which
 * MatchingObjects returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.BusinessObjects.Export
{
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class ExportableChildObjectResultListAttribute : ExportableChildObjectAttribute
  {
    public string MatchingObjects
    {
      get { return ExportName; }
    }

    public ExportableChildObjectResultListAttribute(params string[] matchingObjects)
      : base(CsvString(matchingObjects))
    {

    }

    /// <summary>
    /// Adds a semicolon before each part, then strips the first: ("a","b") gives ";a;b" and then
    /// "a;b"; with no names, Substring(1) on the empty string throws, so at least one name is
    /// needed.
    /// </summary>
    private static string CsvString(IEnumerable<string> matchingObjects)
    {
      var p = "";
      p = matchingObjects.Aggregate(p,
        (current, part) => current + ";" + part);

      return p.Substring(1);
    }
  }
}
