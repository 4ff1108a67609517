/*
 * Builds a cell collection holding the requested number of nulls, the same placeholder
 * ExtractWithDummy uses. A count of zero or less gives an empty collection.
 */
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper
{
  public static class RowHelper
  {
    public static CellValueCollection GetDummyValues(int numberOfDummyValues)
    {
      var returnValue = new CellValueCollection();
      for (int i = 0; i < numberOfDummyValues; i++)
      {
        returnValue.CellValues.Add(null);
      }

      return returnValue;
    }
  }
}
