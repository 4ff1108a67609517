/*
 * Property attribute giving a single child object's export name, plus an optional Excel name and
 * suffix; it is unsealed, and the result-list attribute derives from it.
 */
using System;

namespace LorroTia.SelneRel.BusinessObjects.Export
{
  [AttributeUsage(AttributeTargets.Property)]
  public class ExportableChildObjectAttribute : Attribute
  {
    public string ExcelExportName { get; set; }

    public string ExportName { get; private set; }

    public string ExportSuffix { get; set; }

    public ExportableChildObjectAttribute(string exportName)
    {
      ExportName = exportName;
    }
  }
}
