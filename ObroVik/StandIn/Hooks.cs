// Stand-in for the add-in framework's internal runtime: the Windows hook bases the host hooks derive from.
// No hook is installed: the bases only hold what the derived hooks set. Compile only.
using System;

namespace ObroVik.Extensions
{
    internal enum OBDELIXHostType { Unknown, Excel, Word, Outlook, PowerPoint }

    /// <summary>Office versions by their internal number (2003 is 11, 2007 is 12, 2010 is 14, 2013 is 15).</summary>
    internal enum OBDELIXHostVersion { Unknown = 0, v2000 = 9, v2002 = 10, v2003 = 11, v2007 = 12, v2010 = 14, v2013 = 15 }

    /// <summary>Base of the hooks: the host hook it belongs to.</summary>
    internal abstract class OBDELIXHook : IDisposable
    {
        protected OBDELIXCustomHostHook fParent;

        public virtual void Dispose() { }
    }

    internal class OBDELIXGetMessageHook : OBDELIXHook
    {
        protected virtual void DefaultHandler(WindowsAPI.MSG message) { }
    }

    internal class OBDELIXMessageHook : OBDELIXHook
    {
        protected virtual void DefaultHandler(WindowsAPI.CWPSTRUCT msg) { }
    }

    internal class OBDELIXMessageRetHook : OBDELIXHook
    {
        protected virtual void DefaultHandler(WindowsAPI.CWPRETSTRUCT msg) { }
    }

    internal class OBDELIXKeyboardHook : OBDELIXHook
    {
    }

    /// <summary>The keyboard hook of Excel.</summary>
    internal class ADXXLKeyboardHook : OBDELIXKeyboardHook
    {
        public ADXXLKeyboardHook(IntPtr hostHandle, ADXXLHook parent) { fParent = parent; }
    }

    /// <summary>Guards the hooks' watch lists.</summary>
    internal static class WatchEngine
    {
        public static readonly object LockObject = new object();
    }

    /// <summary>The hooks of one host application.</summary>
    internal abstract class OBDELIXCustomHostHook : IDisposable
    {
        protected OBDELIXHostVersion hostVersion;
        protected OBDELIXHostType hostType;
        protected OBDELIXMessageHook messageHook;
        protected OBDELIXMessageRetHook messageRetHook;
        protected OBDELIXGetMessageHook getMessageHook;
        protected OBDELIXKeyboardHook keyboardHook;
        internal OBDELIXIntResource intResource;

        internal OBDELIXHostVersion HostVersion => hostVersion;
        internal bool MenuActive { get; set; }
        internal IntPtr ActiveFormHandle { get; set; }

        /// <summary>Loads the native helper of the Outlook regions; not available here.</summary>
        internal void InitializeIntResource() { }

        internal virtual void EnableHooks(OBDELIXEnabledHooks hookID, bool enable)
        {
            if (enable)
            {
                return;
            }

            switch (hookID)
            {
                case OBDELIXEnabledHooks.keyboard: keyboardHook?.Dispose(); keyboardHook = null; break;
                case OBDELIXEnabledHooks.callWndProc: messageHook?.Dispose(); messageHook = null; break;
                case OBDELIXEnabledHooks.retWndProc: messageRetHook?.Dispose(); messageRetHook = null; break;
                case OBDELIXEnabledHooks.getMessage: getMessageHook?.Dispose(); getMessageHook = null; break;
            }
        }

        public virtual void Dispose()
        {
            EnableHooks(OBDELIXEnabledHooks.keyboard, false);
            EnableHooks(OBDELIXEnabledHooks.callWndProc, false);
            EnableHooks(OBDELIXEnabledHooks.retWndProc, false);
            EnableHooks(OBDELIXEnabledHooks.getMessage, false);
        }
    }

    /// <summary>Objects that watch the messages an Outlook hook sees.</summary>
    internal interface IProcessHookEvent
    {
        bool WatchEngineIsHook { get; set; }
        IntPtr WindowHandle { get; }
        bool StopWatch { get; }
        void ProcessHookEvent(IntPtr hWnd, int message, IntPtr wParam, IntPtr lParam);
        void START_WM_SETREDRAW(IntPtr hWnd);
        void END_WM_SETREDRAW(IntPtr hWnd);
    }
}
