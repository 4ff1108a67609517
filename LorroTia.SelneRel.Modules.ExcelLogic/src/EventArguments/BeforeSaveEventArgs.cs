using System;

namespace LorroTia.SelneRel.Modules.ExcelLogic.EventArguments
{
    /// <summary>
    /// Raised before the session's workbook is saved; a handler may cancel the save.
    /// </summary>
    public class BeforeSaveEventArgs : EventArgs
    {
        public BeforeSaveEventArgs(bool saveAsUi)
        {
            SaveAsUi = saveAsUi;
        }

        /// <summary>True when the save would show Excel's "Save As" dialog.</summary>
        public bool SaveAsUi { get; }

        public bool Cancel { get; set; }
    }
}
