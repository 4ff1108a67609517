/*
 * Marks a property for export under a key fixed at construction, with an enum key that may be set
 * afterwards.
 */
using System;

namespace LorroTia.SelneRel.BusinessObjects.Export
{
  [AttributeUsage(AttributeTargets.Property)]
  public class ExportableValueAttribute : Attribute
  {
    public ExportableValueAttribute(string key)
    {
      Key = key;
    }
    public string Key { get; private set; }

    public string ExportableEnumKey { get; set; }
  }
}
