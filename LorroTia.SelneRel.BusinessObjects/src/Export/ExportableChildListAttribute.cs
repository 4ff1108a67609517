/*
 * Property attribute recording the list and item names a child collection is exported under; both
 * are fixed by the constructor, while an Excel export name may be set separately.
 */
using System;

namespace LorroTia.SelneRel.BusinessObjects.Export
{
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class ExportableChildListAttribute : Attribute
  {
    public string ListName { get; private set; }

    public string ItemName { get; private set; }

    public string ExcelExportName { get; set; }

    public ExportableChildListAttribute(string listName, string itemName)
    {
      ListName = listName;
      ItemName = itemName;
    }
  }
}
