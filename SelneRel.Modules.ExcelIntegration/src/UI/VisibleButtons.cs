using System;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI
{
    /// <summary>
    /// The buttons the naming dialog shows; combinable.
    /// </summary>
    [Flags]
    public enum VisibleButtons
    {
        None = 0,
        SaveInSelneRel = 1,
        SaveAsExcelWorkbook = 2,
        Cancel = 4,
        DontSave = 8,
        Override = 16
    }
}
