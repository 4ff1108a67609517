// Stand-in for ObroVik.MSO: the XLL module and the COM add-in module the add-in derives from, as the
// add-in calls them, and the calls by which Excel loads them (xlAutoOpen, OnConnection, ribbon callbacks).
// Written from the callers; nothing registers with Office.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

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

        internal IEnumerable<T> Components<T>() => GetContainer()?.Components.OfType<T>() ?? Enumerable.Empty<T>();

        /// <summary>Runs the add-in's handler; an error goes to <see cref="OnError"/> and, unhandled there, on to the host.</summary>
        internal void Guard(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception error)
            {
                var e = new OBDELIXErrorEventArgs(error);
                OnError?.Invoke(e);
                if (!e.Handled)
                {
                    throw;
                }
            }
        }
    }

    /// <summary>The XLL module: its worksheet function categories are registered with Excel by the native loader.</summary>
    public abstract class ADXXLLModule : OBDELIXModuleBase
    {
        public string HelpFile { get; set; }

        public event EventHandler OnInitialize;

        /// <summary>COM registration of the module's type: nothing to do without Office.</summary>
        public static void RegisterXLLInternal(Type t) { }

        public static void UnregisterXLLInternal(Type t) { }

        /// <summary>
        /// Excel loading the XLL (xlAutoOpen): raises <see cref="OnInitialize"/>, then registers each function of
        /// the module's categories under its name shown in Excel, bound to the static method of the module's
        /// nested XLLContainer class (hidden functions too: Excel only leaves them out of its function list).
        /// </summary>
        public IDictionary<string, MethodInfo> AutoOpen()
        {
            Guard(() => OnInitialize?.Invoke(this, EventArgs.Empty));
            var container = GetType().GetNestedType("XLLContainer", BindingFlags.Public | BindingFlags.NonPublic);
            var functions = new Dictionary<string, MethodInfo>();
            foreach (var function in Components<OBDELIXExcelFunctionCategory>().SelectMany(category => category.FunctionDescriptors))
            {
                // Two functions shown under one name: the one not hidden holds it.
                var name = function.UnicodeName ?? function.FunctionName;
                if (!function.IsHidden || !functions.ContainsKey(name))
                {
                    functions[name] = container.GetMethod(function.FunctionName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                }
            }

            return functions;
        }
    }

    /// <summary>The COM add-in module: ribbon, application events and the host application.</summary>
    public abstract class OBDELIXAddinModule : OBDELIXModuleBase
    {
        /// <summary>The host's application object (Excel's Application), given when the host connects.</summary>
        public object HostApplication { get; set; }

        public OBDELIXOfficeHostApp SupportedApps { get; set; }

        public event OBDELIXEvents_EventHandler AddinInitialize;

        public event OBDELIXEvents_EventHandler AddinFinalize;

        /// <summary>COM registration of the add-in: nothing to do without Office.</summary>
        public static void OBDELIXRegister(Type t) { }

        public static void OBDELIXUnregister(Type t) { }

        /// <summary>
        /// Excel connecting the add-in (OnConnection, then OnStartupComplete): the module takes the host's
        /// application, is listed among its COM add-ins under its ProgId, hooks its Excel event components to
        /// it and raises <see cref="AddinInitialize"/>.
        /// </summary>
        public void OnConnection(object application)
        {
            HostApplication = application;
            if (application is NetOffice.ExcelApi.Application excel)
            {
                excel.COMAddIns[ProgId] = this;
                foreach (var events in Components<OBDELIXExcelAppEvents>())
                {
                    events.Connect(excel, this);
                }
            }

            Guard(() => AddinInitialize?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>Excel disconnecting the add-in: raises <see cref="AddinFinalize"/> and drops it from the COM add-ins.</summary>
        public void OnDisconnection()
        {
            Guard(() => AddinFinalize?.Invoke(this, EventArgs.Empty));
            (HostApplication as NetOffice.ExcelApi.Application)?.COMAddIns.Remove(ProgId);
            HostApplication = null;
        }

        /// <summary>The ribbon's callback for the control with the id: a button's click, or the choice of a drop-down's item.</summary>
        public void OnRibbonAction(string controlId, int selectedIndex = -1)
        {
            var control = Components<OBDELIXRibbonComponent>().Single(c => c.Id == controlId);
            Guard(() =>
            {
                if (control is OBDELIXRibbonDropDown dropDown)
                {
                    dropDown.Select(this, selectedIndex);
                }
                else
                {
                    ((OBDELIXRibbonButton)control).Click(this);
                }
            });
        }

        private string ProgId => GetType().GetCustomAttribute<ProgIdAttribute>()?.Value ?? GetType().FullName;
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
