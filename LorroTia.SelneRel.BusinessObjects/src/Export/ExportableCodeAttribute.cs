/*
 * Holds one export code string, fixed at construction, for the enum member or other target it
 * decorates.
 */
using System;

namespace LorroTia.SelneRel.BusinessObjects.Export
{
  public sealed class ExportableCodeAttribute :Attribute
  {
    public ExportableCodeAttribute(string value)
    {
      Value = value;
    }

    public string Value { get; private set; }
  }
}
