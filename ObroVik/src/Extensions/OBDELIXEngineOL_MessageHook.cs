/*
 * Outlook's call-window-procedure hook. Each message first goes to the watch objects registered
 * through ADXOLHook.AddHandleHookWatchObject. WM_SETREDRAW starts or ends a redraw on each of
 * them, and a fixed set of window messages goes to the objects that watch that window or all
 * windows; objects that ask to stop are disposed and removed. After that, the hook tracks the
 * focused add-in form, sends msgReadingPaneShow or msgReadingPaneHide to the Outlook receiver
 * windows for 2010 and later, and passes window-position and scroll-bar changes back to ADXOLHook.
 */
using System;

using System.Runtime.InteropServices;
using System.Collections;


namespace ObroVik.Extensions
{
	/// <summary>
	/// Messages hook. Is my homemade procedure for Outlook
	/// </summary>
	internal class ADXOLMessageHook : OBDELIXMessageHook
    {
        /// <summary>
        /// Null is ignored and duplicates are not checked, so an object added twice receives each
        /// event twice.
        /// </summary>
        public void AddWatchObjects(IProcessHookEvent watchObject)
        {
            if (watchObject != null)
            {
                lock (watchObject)
                {
                    watchObjects.Add(watchObject);
                }
            }
        }
        private System.Collections.ArrayList watchObjects = null;

        // add-in parent
        private ADXOLHook fParent;

        // some variables
        protected IntPtr HostHandle = IntPtr.Zero;

        public ADXOLMessageHook(IntPtr ObdelixHostHandle, ADXOLHook parent)
        {
            watchObjects = new System.Collections.ArrayList();
            // go
            HostHandle = ObdelixHostHandle;

            // ADXOLHook
            fParent = parent;
        }

        /// <summary>
        /// Disposes each watch object that implements IDisposable before dropping the list, then
        /// runs the base teardown.
        /// </summary>
        public override void Dispose()
        {
            for (int i = 0; i < watchObjects.Count; i++)
            {
                if (watchObjects[i] is IDisposable)
                {
                    (watchObjects[i] as IDisposable).Dispose();
                }
            }
            watchObjects = null;
            base.Dispose();
        }

        private void ProcessWatchObjects(IntPtr hWnd, int message, IntPtr wParam, IntPtr lParam)
        {
            int i;
            // A wParam of 0 turns redraw off: every watch object gets START_WM_SETREDRAW and
            // processing stops there. Any other value gives END_WM_SETREDRAW and continues to the
            // dispatch for each window below.
            if (message == (int) WindowsAPI.WM_SETREDRAW)
            {
                for (i = 0; i < watchObjects.Count; i++)
                {
                    if (((int) wParam) == 0)
                        ((IProcessHookEvent) watchObjects[i]).START_WM_SETREDRAW(hWnd);
                    else
                        ((IProcessHookEvent) watchObjects[i]).END_WM_SETREDRAW(hWnd);
				}
                if (((int) wParam) == 0) return;
			}
            switch (message)
            {
                // Only these messages are forwarded to watch objects.
                case 0x0002: // WM_DESTROY
                case WindowsAPI.WM_SETREDRAW:
                case 0x0010: // WM_CLOSE
                case 0x0018: // WM_SHOWWINDOW
                case 0x0047: // WM_WINDOWPOSCHANGED
                case 0x0082: // WM_NCDESTROY
                case 0x0232: // WM_EXITSIZEMOVE
                    // ok
                    break;
                default :
                    return;

            }
            for (i = 0; i < watchObjects.Count; i++)
            {
                // A watch object with a zero WindowHandle receives messages for every window.
                if (((IProcessHookEvent) watchObjects[i]).WindowHandle == hWnd || ((IProcessHookEvent) watchObjects[i]).WindowHandle == IntPtr.Zero)
                {
                    ((IProcessHookEvent) watchObjects[i]).ProcessHookEvent(hWnd, message, wParam, lParam);
                    if (((IProcessHookEvent) watchObjects[i]).StopWatch)
                    {
                        if (watchObjects[i] is IDisposable)
                        {
                            (watchObjects[i] as IDisposable).Dispose();
                        }
                        // Remove drops the first equal element, and i-- keeps the next element
                        // from being skipped; with three objects and a removal at index 1, the
                        // former index 2 moves to 1 and is visited next.
                        watchObjects.Remove(watchObjects[i]);
                        i--;
                    }
                }
            }
        }
        // that's my main procedure
        protected override void DefaultHandler(WindowsAPI.CWPSTRUCT msg)
        {
            IntPtr hWnd = IntPtr.Zero;
            // Watch objects see every message before the focus and visibility handling below.
            ProcessWatchObjects(msg.hWnd, msg.message, msg.wParam, msg.lParam);

            switch (msg.message)
            {
                // WM_SETFOCUS
                case WindowsAPI.WM_SETFOCUS:
                    // For WM_SETFOCUS, ActiveFormHandle follows the focused window; for
                    // WM_KILLFOCUS it follows wParam, the window gaining focus.
                    if (!Utils.IsObdelixFormHandle(msg.hWnd, ref hWnd))
                    {
                        fParent.ActiveFormHandle = IntPtr.Zero;
                    }
                    else fParent.ActiveFormHandle = hWnd;
                    break;
                // WM_KILLFOCUS
                case WindowsAPI.WM_KILLFOCUS:
                    if (!Utils.IsObdelixFormHandle(msg.wParam, ref hWnd))
                    {
                        fParent.ActiveFormHandle = IntPtr.Zero;
                    }
                    else fParent.ActiveFormHandle = hWnd;
                    break;
                // WM_SHOWWINDOW
                case 0x0018: // WM_SHOWWINDOW 
                    // For 2010 and later, an AfxWndW window whose path under its visible main
                    // window is rctrl_renwnd32\AfxWndW sends msgReadingPaneShow with the main
                    // window and 10; wParam is not checked, so this happens for both show and
                    // hide.
                    if ((int) fParent.HostVersion >= (int) OBDELIXHostVersion.v2010)
                    {
                        if (msg.hWnd != IntPtr.Zero)
                        {
                            if (WindowsAPI.GetClassName(msg.hWnd) == "AfxWndW")
                            {
                                IntPtr olApp = WindowsAPI.GetMainHandle(msg.hWnd);
                                if (WindowsAPI.IsWindowVisible(olApp))
                                {
                                    // have to check our clients explorer or an other ?
                                    if (Utils.GetWindowPath(olApp, msg.hWnd) == @"rctrl_renwnd32\AfxWndW")
                                    {
                                        Utils.SendMessageFindWindows(WindowsAPI.GetDesktopWindow(), IntPtr.Zero, Utils.OBDELIXOlReceiverWindowCaption, "",
                                            (int) SubclassMessages.msgReadingPaneShow, olApp, (IntPtr) 10, true);
                                    }
                                }
                            }
                        }
                    }
                    break;
                    // WM_WINDOWPOSCHANGING
                case WindowsAPI.WM_WINDOWPOSCHANGING:
                    // lParam has to be non-zero before it is read as a WINDOWPOS.
                    if ((int) fParent.HostVersion >= (int) OBDELIXHostVersion.v2010 && msg.lParam != IntPtr.Zero)
                    {
                        WindowsAPI.WINDOWPOS pos = (WindowsAPI.WINDOWPOS) Marshal.PtrToStructure(msg.lParam, typeof(WindowsAPI.WINDOWPOS));
                        if ((pos.flags & WindowsAPI.SWP_SHOWWINDOW) > 0)
                        {
                            if (WindowsAPI.GetClassName(msg.hWnd) == "rctrl_renwnd32")
                            {
                                // For a top-level rctrl_renwnd32, hasParent is true when the
                                // window contains a child of the same class; for a child window,
                                // it is true when the parent has the same class.
                                bool hasParent = false;
                                if (WindowsAPI.GetParent(msg.hWnd) == IntPtr.Zero) hasParent = Utils.FindAnyChildWindow(msg.hWnd, string.Empty, "rctrl_renwnd32", false) != IntPtr.Zero;
                                else hasParent = WindowsAPI.GetClassName(WindowsAPI.GetParent(msg.hWnd)) == "rctrl_renwnd32";
                                if (hasParent)
                                {
                                    IntPtr olApp = WindowsAPI.GetMainHandle(msg.hWnd);
                                    Utils.SendMessageFindWindows(WindowsAPI.GetDesktopWindow(), IntPtr.Zero, Utils.OBDELIXOlReceiverWindowCaption, "",
                                        (int) SubclassMessages.msgReadingPaneShow, olApp, (IntPtr) 10, true);
                                }
                            }
                        }
                        else if ((pos.flags & 0x0080) > 0)
                        {
                            // When a window is being hidden (0x0080, SWP_HIDEWINDOW), an
                            // rctrl_renwnd32 that is a direct child of the main window and has
                            // empty text sends msgReadingPaneHide.
                            if (WindowsAPI.GetClassName(msg.hWnd) == "rctrl_renwnd32")
                            {
                                IntPtr olApp = WindowsAPI.GetMainHandle(msg.hWnd);
                                {
                                    if (WindowsAPI.GetParent(msg.hWnd) == olApp)
                                    {
                                        if (WindowsAPI.GetWindowText(msg.hWnd) == string.Empty)
                                            Utils.SendMessageFindWindows(WindowsAPI.GetDesktopWindow(), IntPtr.Zero, Utils.OBDELIXOlReceiverWindowCaption, "",
                                                (int) SubclassMessages.msgReadingPaneHide, olApp, (IntPtr) 10, true);
                                    }
                                }
                            }
                        }
                        // Runs for every WM_WINDOWPOSCHANGING on 2010 and later whose lParam is
                        // set, not only in the rctrl_renwnd32 cases; ADXOLHook decides by version
                        // and view whether to act.
                        fParent.UpdateOLExplorerParam(msg.hWnd, msg.lParam);
                    }
                    break;
                case WindowsAPI.WM_SETREDRAW:
                    if ((int) fParent.HostVersion >= (int) OBDELIXHostVersion.v2010)
                    {
                        // Redraw changes on NUIScrollbar windows go to UpdateOLScrollBar, which
                        // acts only for 2010.
                        if (Utils.GetWindowClassName(msg.hWnd) == "NUIScrollbar") fParent.UpdateOLScrollBar(msg.hWnd);
                    }
                    break;
            }
        }
    }

	internal class ADXOLGetMessageHook : OBDELIXGetMessageHook
	{
		/// <summary>
		/// Adds no handling; the constructor only sets the inherited parent.
		/// </summary>
		public ADXOLGetMessageHook(ADXOLHook parent)
        {
			fParent = parent;
		}
	}

	internal class ADXOLKeyboardHook : OBDELIXKeyboardHook
    {
        public ADXOLKeyboardHook(ADXOLHook parent)
        {
			fParent = parent;
		}
	}
}
