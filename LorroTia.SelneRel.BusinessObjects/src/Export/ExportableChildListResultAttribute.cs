/*
 * Property attribute holding a list name and an item name set once at construction, with no Excel
 * name, unlike the child-list attribute.
 */
using System;

namespace LorroTia.SelneRel.BusinessObjects.Export
{
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class ExportableChildListResultAttribute : Attribute
  {
    public string ListName { get; private set; }

    public string ItemName { get; private set; }

    public ExportableChildListResultAttribute(string listName, string itemName)
    {
      ListName = listName;
      ItemName = itemName;
    }
  }
}
