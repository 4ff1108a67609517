/*
 * Data-free marker for properties; only its presence carries meaning to whatever reads the
 * attributes.
 */
using System;

namespace LorroTia.SelneRel.BusinessObjects.Export
{
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class ExportableValuePrimaryKeyAttribute : Attribute
  {
    public ExportableValuePrimaryKeyAttribute()
    {
     
    }
  }
}
