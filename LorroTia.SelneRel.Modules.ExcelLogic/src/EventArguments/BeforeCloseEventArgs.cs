using System;

namespace LorroTia.SelneRel.Modules.ExcelLogic.EventArguments
{
    /// <summary>
    /// Raised before the session's workbook is closed; a handler may keep it open.
    /// </summary>
    public class BeforeCloseEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }
}
