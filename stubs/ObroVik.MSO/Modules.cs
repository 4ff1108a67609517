// Stand-in for ObroVik.MSO: the XLL module and the COM add-in module the add-in derives from, as the
// add-in calls them. Written from the callers; nothing registers with Office.
using System;
using System.ComponentModel;

namespace ObroVik.MSO
{
    public delegate void OBDELIXError_EventHandler(OBDELIXErrorEventArgs e);

    public delegate void OBDELIXEvents_EventHandler(object sender, EventArgs e);

    /// <summary>An error the framework caught in the add-in's code.</summary>
    public class OBDELIXErrorEventArgs : EventArgs
    {
        public OBDELIXErrorEventArgs(Exception error) { OBDELIXError = error; }

        public Exception OBDELIXError { get; }

        /// <summary>Set by a handler that dealt with the error.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>Base of the modules: a component with the add-in's name and its error event.</summary>
    public abstract class OBDELIXModuleBase : Component
    {
        public string AddinName { get; set; }

        public bool DisplayAlerts { get; set; } = true;

        public event OBDELIXError_EventHandler OnError;

        /// <summary>The container of the module's designer components.</summary>
        public virtual IContainer GetContainer() => null;
    }

    /// <summary>The XLL module: its worksheet function categories are registered with Excel by the native loader.</summary>
    public abstract class ADXXLLModule : OBDELIXModuleBase
    {
        public string HelpFile { get; set; }

        public event EventHandler OnInitialize;

        /// <summary>COM registration of the module's type: nothing to do without Office.</summary>
        public static void RegisterXLLInternal(Type t) { }

        public static void UnregisterXLLInternal(Type t) { }
    }

    /// <summary>The COM add-in module: ribbon, application events and the host application.</summary>
    public abstract class OBDELIXAddinModule : OBDELIXModuleBase
    {
        /// <summary>The host's application object (Excel's Application), given when the host connects.</summary>
        public object HostApplication { get; }

        public OBDELIXOfficeHostApp SupportedApps { get; set; }

        public event OBDELIXEvents_EventHandler AddinInitialize;

        public event OBDELIXEvents_EventHandler AddinFinalize;

        /// <summary>COM registration of the add-in: nothing to do without Office.</summary>
        public static void OBDELIXRegister(Type t) { }

        public static void OBDELIXUnregister(Type t) { }
    }

    [Flags]
    public enum OBDELIXOfficeHostApp
    {
        ohaNone = 0,
        ohaExcel = 1,
        ohaWord = 2,
        ohaOutlook = 4,
        ohaPowerPoint = 8
    }
}
