using System;

namespace LorroTia.SelneRel.Modules.ExcelLogic.EventArguments
{
    /// <summary>
    /// Raised after the session's workbook was saved.
    /// </summary>
    public class AfterSaveEventArgs : EventArgs
    {
        public AfterSaveEventArgs(bool success)
        {
            Success = success;
        }

        public bool Success { get; }
    }
}
