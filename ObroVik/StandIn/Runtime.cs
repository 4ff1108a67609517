// Stand-in for the add-in framework's internal runtime: the host-window helpers, registry switches and log,
// the pane container and the COM event sinks the fragment uses. Nothing talks to Office or Windows.
// Compile only.
using System;

namespace ObroVik.Extensions
{
    /// <summary>Switches read from the registry; none is set here.</summary>
    internal static class RegistrySettings
    {
        public static bool DisableWndProcHook;
        public static bool DisableRetWndProcHook;
        public static bool DisableGetMessageHook;
        public static bool DisableKeyboardHook;
        public static bool StartIntResourceNET;

        public static void Load(string registryKeyName) { }
    }

    /// <summary>The framework's diagnostic log; entries are dropped.</summary>
    internal static class Log
    {
        public static string AddinName { get; set; }
        public static void AddWarning(string message) { }
        public static void AddMessage(string message) { }
        public static void AddError(string message) { }
        public static void AddException(Exception exception, string where) { }
        public static void AddException(string message, string where) { }
        public static void AddSystemInfo(string info) { }
        public static void AddIndent() { }
        public static void RemoveIndent() { }
    }

    /// <summary>Indents the log entries of a block.</summary>
    internal sealed class LogIndent : IDisposable
    {
        public LogIndent(string name) => Log.AddIndent();
        public void Dispose() => Log.RemoveIndent();
    }

    internal static class Globals
    {
        /// <summary>Compares two names without regard to case.</summary>
        /// <summary>Name of the registry key that keeps the task panes' positions and sizes.</summary>
        public const string ADXXLForm = "ADXXLForm";

        public static bool CompareOBDELIXStrings(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        public static int IndexOfOBDELIXString(string text, string value) => text?.IndexOf(value, StringComparison.OrdinalIgnoreCase) ?? -1;

        public static string ProductVersionAndPackage() => typeof(Globals).Assembly.GetName().Version.ToString();
    }

    /// <summary>What an event handler may change while the event is raised.</summary>
    internal enum EventOptions { Unknown, AvailableRegionState, LockRegionState }

    /// <summary>Marks the raising of an event (for the log and for re-entrancy).</summary>
    internal sealed class OBDELIXEventRaising : IDisposable
    {
        public OBDELIXEventRaising(string eventName, EventOptions options) { Log.AddMessage(eventName); }
        public void Dispose() { }
    }

    /// <summary>Handles the errors caught in the framework's code.</summary>
    internal class ExceptionManager : IDisposable
    {
        public virtual void Dispose() { }

        public static ExceptionManager Instance { get; set; }

        public static void ProcessError(Exception exception, object sender, string whereHappened) => Instance?.DoProcessError(exception, sender, whereHappened);

        protected virtual void DoProcessError(Exception exception, object sender, string whereHappened) => Log.AddException(exception, whereHappened);
    }

    internal static class OBDELIXExceptionManager
    {
        public static void DoError(Exception exception, object sender, string whereHappened) => ExceptionManager.ProcessError(exception, sender, whereHappened);
    }

    /// <summary>Reads the add-in module's name and registry key (late bound); nothing is known without the module.</summary>
    internal static class AddinModuleWrapper
    {
        public static Microsoft.Win32.RegistryKey GetRegistryKey(object addinModule) => null;
        public static string GetRegistryKeyName(object addinModule) => string.Empty;
        public static string GetAddinName(object addinModule) => addinModule?.GetType().Name ?? string.Empty;
    }

    /// <summary>How panes attach to the host's windows (one per host).</summary>
    internal class ObdelixAppWindowBehaviour
    {
        public static ObdelixAppWindowBehaviour Singleton { get; set; }

        public static void DisposeSingleton() => Singleton = null;
    }

    /// <summary>A message the receiver window handles by itself.</summary>
    internal abstract class ReceiverCustomMessage
    {
        protected ReceiverCustomMessage(IntPtr receiverHandle) { ReceiverHandle = receiverHandle; }

        public IntPtr ReceiverHandle { get; }
    }

    internal enum ObdelixCommand { obdelixKeyFilter = 1 }

    /// <summary>Messages the panes and hooks send to each other.</summary>
    internal enum SubclassMessages
    {
        msgExists = 0x0400 + 100,
        msgObdelixCommand,
        msgHostVisibleChanging,
        msgUpdateClipRegion,
        msgReadingPaneShow,
        msgReadingPaneHide
    }

    /// <summary>Window and library helpers of the framework.</summary>
    internal static class Utils
    {
        public const int S_OK = 0;
        public const string OBDELIXXlReceiverWindowCaption = "OBDELIXXlReceiverWindowCaption";
        public const string OBDELIXOlReceiverWindowCaption = "OBDELIXOlReceiverWindowCaption";
        public const string OBDELIXOeReceiverWindowCaption = "OBDELIXOeReceiverWindowCaption";
        public const string StartIntResourceNETAtomName = "OBDELIXStartIntResourceNET";
        public const string ObdelixResourceLib = "ObroVikResource.dll";
        public const string ServiceCTPPath = @"Software\ObroVik\CTP";

        public static string GetResourcePath() => typeof(Utils).Namespace;

        public static IntPtr GetAppWindowHandle(int hostVersion, ObdelixItemType itemType, IntPtr parent) => IntPtr.Zero;

        public static void CopyAppWindowProperty(ref AppWindowProperty destination, AppWindowProperty source) => destination = source;

        public static System.Drawing.Color DarkerColor(System.Drawing.Color color, int percent)
            => System.Drawing.Color.FromArgb(color.A, color.R * (100 - percent) / 100, color.G * (100 - percent) / 100, color.B * (100 - percent) / 100);

        public static int GetSize(IntPtr appHandle, OBDELIXWindowLayout layout) => 0;

        public static IntPtr FindAnyChildWindow(IntPtr parent, string caption, string className, bool recursive) => IntPtr.Zero;

        public static string GetWindowPath(IntPtr root, IntPtr handle) => string.Empty;

        public static string GetWindowClassName(IntPtr handle) => WindowsAPI.GetClassName(handle);

        public static bool IsObdelixFormHandle(IntPtr handle, ref IntPtr formHandle) => false;

        public static bool IsObdelixFormControl(IntPtr handle, ref System.Windows.Forms.Control control) => false;

        public static void SendMessageFindWindows(IntPtr parent, IntPtr childAfter, string caption, string className, int message, IntPtr wParam, IntPtr lParam, bool post) { }
    }

    /// <summary>Hides a scroll window of the Outlook host; nothing to hide here.</summary>
    internal class ObdelixAppScrollWindow : IDisposable
    {
        public IntPtr Handle { get; set; }
        public void Dispose() { }
    }

    /// <summary>Intercepts Outlook's region painting; nothing is intercepted here.</summary>
    internal class OBDELIXIntOlIntercept : IDisposable
    {
        public void UpdateParam(IntPtr explorerHandle, OBDELIXIntRegionType regionType, WindowsAPI.WINDOWPOS regionPos, IntPtr regionHandle) { }
        public void Dispose() { }
    }

    /// <summary>Intercepts the host's main message loop; nothing is intercepted here.</summary>
    internal class OBDELIXMainLoopIntercept : IDisposable
    {
        public OBDELIXMainLoopIntercept(int hostVersion) { HostVersion = hostVersion; }

        public int HostVersion { get; }

        public void RegisterMessageHandler(OBDELIXPeekMessageHandlerParam param) { }
        public void UnegisterMessageHandler(OBDELIXPeekMessageHandlerParam param) { }
        public void Dispose() { }
    }
}

namespace ObroVik.XL
{
    using ObroVik.Extensions;

    /// <summary>The Excel window a pane is shown in, read when the pane is shown.</summary>
    internal class ExcelContextArgs : IDisposable
    {
        public ExcelContextArgs(OBDELIXExcelTaskPanesManager manager) { Manager = manager; }

        public OBDELIXExcelTaskPanesManager Manager { get; }

        public IntPtr HostHandle { get; set; }

        public void Dispose() { }
    }

    /// <summary>COM event sink of the add-in module; connected by <see cref="ConnectionPointConnector"/>.</summary>
    internal class AddinEvents
    {
        public AddinEvents(OBDELIXExcelTaskPanesManager manager) { Manager = manager; }

        public OBDELIXExcelTaskPanesManager Manager { get; }
        public void Dispose() { }
    }

    /// <summary>COM event sink of Excel's application events.</summary>
    internal class ExcelApplicationEvents
    {
        public ExcelApplicationEvents(OBDELIXExcelTaskPanesManager manager) { Manager = manager; }

        public OBDELIXExcelTaskPanesManager Manager { get; }
        public void Dispose() { }
    }

    /// <summary>The task panes' error handling: hands errors to the manager's OBDELIXError event.</summary>
    internal class ADXXXlExceptionManager : ExceptionManager
    {
        public ADXXXlExceptionManager(OBDELIXExcelTaskPanesManager manager) { Manager = manager; }

        public OBDELIXExcelTaskPanesManager Manager { get; }
    }

    /// <summary>How task panes attach to Excel's windows.</summary>
    internal class ObdelixExcelAppWindowBehaviour : ObdelixAppWindowBehaviour
    {
    }

    /// <summary>The receiver window's message for a click on a pane's close button.</summary>
    internal class RegionCloseButtonClickMessage : ReceiverCustomMessage
    {
        public RegionCloseButtonClickMessage(IntPtr receiverHandle, OBDELIXExcelTaskPanesManager manager) : base(receiverHandle) { }
    }

    /// <summary>The receiver window's message for Excel's main window being shown or hidden.</summary>
    internal class HostVisibleChangedMessage : ReceiverCustomMessage
    {
        public HostVisibleChangedMessage(IntPtr receiverHandle, OBDELIXExcelTaskPanesManager manager) : base(receiverHandle) { }
    }

    /// <summary>Connects an event sink to a COM object's connection point; without COM nothing is connected.</summary>
    internal class ConnectionPointConnector : IDisposable
    {
        public ConnectionPointConnector(object sink, object source, Guid interfaceId) { }

        public void Dispose() { }
    }

    /// <summary>Hidden window that receives the panes' messages (by caption); none is created here.</summary>
    internal class ADXXReceiverWindow : IDisposable
    {
        public ADXXReceiverWindow(string caption) { Caption = caption; }

        public string Caption { get; }

        public IntPtr Handle => IntPtr.Zero;

        public void AddReceiverCustomMessage(ReceiverCustomMessage message) { }

        public void Dispose() { }
    }

    /// <summary>Marks designer-visible properties.</summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class SupportedInVisualDesignerAttribute : Attribute
    {
    }

    /// <summary>The toolbox icon of a component.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class OBDELIXToolBoxItemAttribute : Attribute
    {
        public OBDELIXToolBoxItemAttribute(Type type, string icon, string smallIcon) { }
    }
}
