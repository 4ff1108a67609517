// Stand-in for ObroVik.MSO: the Excel application events of the COM add-in module, as the add-in
// subscribes to them, raised from the host application's events once the module is connected.
using System;
using System.ComponentModel;

namespace ObroVik.MSO
{
    public delegate void OBDELIXExcelSheet_EventHandler(object sender, object sheet, object range);

    public delegate void OBDELIXHostActiveObject_EventHandler(object sender, object hostObj);

    public delegate void OBDELIXHostBeforeSave_EventHandler(object sender, OBDELIXHostBeforeSaveEventArgs e);

    /// <summary>Before the host saves a workbook.</summary>
    public class OBDELIXHostBeforeSaveEventArgs : EventArgs
    {
    }

    public class OBDELIXExcelAppEvents : Component
    {
        public OBDELIXExcelAppEvents() { }
        public OBDELIXExcelAppEvents(IContainer container) { container?.Add(this); }

        public event OBDELIXExcelSheet_EventHandler SheetChange;
        public event OBDELIXHostActiveObject_EventHandler WorkbookOpen;
        public event OBDELIXHostActiveObject_EventHandler WorkbookActivate;
        public event OBDELIXHostBeforeSave_EventHandler WorkbookBeforeSave;

        /// <summary>Hands the application's events on to the add-in's handlers, through the module's error handling.</summary>
        internal void Connect(NetOffice.ExcelApi.Application application, OBDELIXModuleBase module)
        {
            application.WorkbookOpenEvent += workbook => module.Guard(() => WorkbookOpen?.Invoke(this, workbook));
            application.WorkbookActivateEvent += workbook => module.Guard(() => WorkbookActivate?.Invoke(this, workbook));
            application.SheetChangeEvent += (sheet, range) => module.Guard(() => SheetChange?.Invoke(this, sheet, range));
            application.WorkbookBeforeSaveEvent += (NetOffice.ExcelApi.Workbook workbook, bool saveAsUi, ref bool cancel)
                => module.Guard(() => WorkbookBeforeSave?.Invoke(this, new OBDELIXHostBeforeSaveEventArgs()));
        }
    }
}
