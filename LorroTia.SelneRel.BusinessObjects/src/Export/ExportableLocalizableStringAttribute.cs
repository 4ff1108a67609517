/*
 * Exportable-value attribute for localizable text that keeps the base key and adds a flag for
 * exporting every language.
 */
using System;

namespace LorroTia.SelneRel.BusinessObjects.Export
{
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class ExportableLocalizableStringAttribute : ExportableValueAttribute
  {
    public ExportableLocalizableStringAttribute(string key)
      : base(key)
    {

    }

    public bool ExportAllLanguages { get; set; }
  }
}
