/*
 * Turns a sequence into a CellValueCollection by passing each item through a selector. The output
 * holds one cell per item, in sequence order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions
{
  public static class ReportExtensions
  {
    public static CellValueCollection Extract<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector)
    {
      var returnValue = new CellValueCollection();

      foreach (TResult item in source.Select(selector))
      {
        returnValue.CellValues.Add(item);
      }

      return returnValue;
    }
    
    public static CellValueCollection ExtractWithDummy<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector)
        where TSource : IDummyItem
    {
      var returnValue = new CellValueCollection();

      foreach (TSource item in source)
      {
        // Dummy items still take a slot as null, so cell positions keep matching source positions;
        // null slots also match RowHelper.GetDummyValues.
        object value = null;
        if (!item.IsDummy)
        {
          value = selector.Invoke(item);

        }

        returnValue.CellValues.Add(value);
      }

      return returnValue;
    }
  }
}
