/*
 * Wraps a list of untyped cell values and creates it empty, so callers can add to it at once.
 */
using System.Collections.Generic;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel
{
  public class CellValueCollection
  {
    public CellValueCollection()
    {
      CellValues = new List<object>();
    }
    
    public IList<object> CellValues { get; private set; }
  }
}
