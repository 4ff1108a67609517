// Stand-in for the add-in framework's internal runtime: the task panes' event delegates and the event
// arguments the fragment raises without defining them. Compile only.
using System;

namespace ObroVik.Extensions
{
    internal delegate void ObdelixXLCellEventHandler();
}

namespace ObroVik.XL
{
    public delegate void OBDELIXAfterCellEditEventHandler(object sender, OBDELIXAfterCellEditEventArgs e);
    public delegate void OBDELIXAfterTaskPaneHideEventHandler(object sender, OBDELIXAfterTaskPaneHideEventArgs e);
    public delegate void OBDELIXAfterTaskPaneShowEventHandler(object sender, OBDELIXAfterTaskPaneShowEventArgs e);
    public delegate void OBDELIXBeforeCellEditEventHandler(object sender, OBDELIXBeforeCellEditEventArgs e);
    public delegate void OBDELIXBeforeTaskPaneShowEventHandler(object sender, OBDELIXBeforeTaskPaneShowEventArgs e);
    public delegate void OBDELIXBeforeTaskPaneInstanceCreateEventHandler(object sender, OBDELIXBeforeTaskPaneInstanceCreateEventArgs e);
    public delegate void OBDELIXCloseButtonClickEventHandler(object sender, OBDELIXCloseButtonClickEventArgs e);
    public delegate void OBDELIXEnterEventHandler(object sender, OBDELIXEnterEventArgs e);
    public delegate void OBDELIXErrorEventHandler(object sender, OBDELIXErrorEventArgs e);
    public delegate void OBDELIXInitializeEventHandler(object sender, OBDELIXInitializeEventArgs e);
    public delegate void OBDELIXKeyFilterEventHandler(object sender, OBDELIXKeyFilterEventArgs e);
    public delegate void OBDELIXLeaveEventHandler(object sender, OBDELIXLeaveEventArgs e);
    public delegate void OBDELIXPostMessageReceivedEventHandler(object sender, OBDELIXPostMessageReceivedEventArgs e);

    /// <summary>Before a task pane instance is created: the subscriber may cancel it.</summary>
    public class OBDELIXBeforeTaskPaneInstanceCreateEventArgs : EventArgs, IDisposable
    {
        internal OBDELIXBeforeTaskPaneInstanceCreateEventArgs(OBDELIXExcelTaskPanesCollectionItem item) { Item = item; }

        public OBDELIXExcelTaskPanesCollectionItem Item { get; }
        public bool Cancel { get; set; }
        public Type TaskPaneClassType { get; set; }
        public void Dispose() { }
    }

    /// <summary>An error caught in the task panes' code.</summary>
    public class OBDELIXErrorEventArgs : EventArgs, IDisposable
    {
        internal OBDELIXErrorEventArgs(Exception error) { OBDELIXError = error; }

        public Exception OBDELIXError { get; }
        public bool Handled { get; set; }
        public void Dispose() { }
    }

    public class OBDELIXInitializeEventArgs : EventArgs, IDisposable
    {
        public void Dispose() { }
    }
}
