/*
 * Hooks Excel. ADXXLHook builds a call-window-procedure hook, a return hook, a get-message hook
 * and a keyboard hook, each unless a registry setting disables it, and it exposes BeforeCellEdit
 * and AfterCellEdit. ADXXLMessageHook reads focus, activation, capture and menu messages to track
 * the focused add-in form and a menu-active flag. It raises DoBeforeCellEdit when focus reaches an
 * EXCEL6 or EXCEL< window and DoAfterCellEdit when focus goes back to EXCEL7. The other two hooks
 * react to IME messages for add-in form controls by pre-processing pending keyboard messages; the
 * get-message hook does this through a one-shot subclass of the control's window.
 */
using System;

using System.Runtime.InteropServices;

using System.Runtime.CompilerServices;

using System.Resources;

namespace ObroVik.Extensions
{
    /// <summary>
    /// Library that is used by Excel application
    /// </summary>
    internal class ADXXLGetMessageHook : OBDELIXGetMessageHook
    {
        /// <summary>
        /// Created on the first WM_IME_KEYDOWN aimed at an add-in form control and disposed after
        /// it handles one, so at most one subclass exists at a time.
        /// </summary>
        private WindowsAPI.CustomSubclass wndProcHandler = null;

        public ADXXLGetMessageHook(ADXXLHook parent)
        {
            fParent = parent;
        }

        protected override void DefaultHandler(WindowsAPI.MSG message)
        {
            base.DefaultHandler(message);

            // WM_IME_KEYDOWN
            if (message.message == 0x0290)
            {
                System.Windows.Forms.Control control = null;

                if (Utils.IsObdelixFormControl(message.hwnd, ref control))
                {
                    // While a subclass exists, IME key-downs for other controls do not move it; it
                    // stays on the first window until it fires.
                    if (wndProcHandler == null)
                    {
                        wndProcHandler = new WindowsAPI.CustomSubclass();
                        wndProcHandler.OnCallRetWndProc += new WindowsAPI.CustomWindowProc(OnCallRetWndProc);
                        wndProcHandler.Handle = message.hwnd;
                    }
                }
            }
        }

        private IntPtr OnCallRetWndProc(IntPtr hwnd, int uMsg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // On WM_IME_KEYDOWN, pre-processes the pending messages from 0x0100 to 0x0103
            // (WM_KEYDOWN to WM_DEADCHAR) for this window and then removes the subclass; the
            // boolean result is not used.
            if (uMsg == 0x0290)
            {
                bool result = WindowsAPI.PreProcessMessages(hwnd, 0x0100, 0x0103);
                //releasing system resources
                wndProcHandler.Dispose();
                // Clearing the field lets DefaultHandler create a new subclass on the next IME
                // key-down.
                wndProcHandler = null;
            }
            return IntPtr.Zero;
        }
    }

    internal class ADXXLMessageRetHook : OBDELIXMessageRetHook
	{
		// add-in parent
		private ADXXLHook fParent = null;

		public ADXXLMessageRetHook(ADXXLHook parent)
		{
			fParent = parent;
		}

		/// <summary>
		/// When WM_IME_CHAR reaches an add-in form control, pre-processes its pending WM_CHAR to
		/// WM_DEADCHAR messages (0x0102 to 0x0103).
		/// </summary>
		protected override void DefaultHandler(WindowsAPI.CWPRETSTRUCT msg)
		{
			// WM_IME_CHAR
			if (msg.message == 0x286)
			{
				System.Windows.Forms.Control c = null;
                if (Utils.IsObdelixFormControl(msg.hWnd, ref c)) WindowsAPI.PreProcessMessages(msg.hWnd, 0x0102, 0x0103);
			}
		}

	}

	/// <summary>
	/// Messages hook. Is my homemade procedure for excel.exe
	/// </summary>
	internal class ADXXLMessageHook : OBDELIXMessageHook
	{
		// add-in parent
		private ADXXLHook fParent;

		// some variables
		protected IntPtr HostHandle = IntPtr.Zero;
		/// <summary>
		/// Holds the add-in form that had focus when XLMAIN was deactivated; command 44 is posted
		/// to it on reactivation and then the field is cleared.
		/// </summary>
		protected IntPtr ActiveControl = IntPtr.Zero;
		/// <summary>
		/// The last window that received WM_SETFOCUS; WM_ACTIVATE reads it to find the form that
		/// has to be remembered.
		/// </summary>
		protected IntPtr ActiveFocus = IntPtr.Zero;
		protected IntPtr FormHandle = IntPtr.Zero;
		/// <summary>
		/// The window that lost focus to a NetUIHWND whose parent is NUIPane; its form is notified
		/// when that NetUIHWND loses focus again.
		/// </summary>
		protected IntPtr LastFocus = IntPtr.Zero;

		// edit mode
		private bool fEditMode = false;

		public ADXXLMessageHook(IntPtr ObdelixHostHandle, ADXXLHook parent)
		{
			// go
			HostHandle = ObdelixHostHandle;

			// ADXXLHook
			fParent = parent;
		}

		// that's my main procedure
		protected override void DefaultHandler(WindowsAPI.CWPSTRUCT msg)
		{

			string str = "";
			IntPtr ptr = IntPtr.Zero;

			switch (msg.message)
			{
				// for Excel 2007
				case WindowsAPI.WM_WINDOWPOSCHANGING:
					// The versions are compared by their enum values, so this branch covers 2007
					// and every later version.
					if ((int) fParent.HostVersion >= (int) OBDELIXHostVersion.v2007)
					{
						WindowsAPI.WINDOWPOS pos = (WindowsAPI.WINDOWPOS) Marshal.PtrToStructure(msg.lParam, typeof(WindowsAPI.WINDOWPOS));
						if (WindowsAPI.GetClassName(msg.hWnd) == "XLMAIN")
						{
							// When XLMAIN is being shown (SWP_SHOWWINDOW set and 0x0020,
							// SWP_FRAMECHANGED, clear), sends msgHostVisibleChanging with wParam 1
							// and the main window as lParam to the Excel receiver windows.
							if ((pos.flags & WindowsAPI.SWP_SHOWWINDOW) > 0 && (pos.flags & 0x0020) == 0) Utils.SendMessageFindWindows(WindowsAPI.GetDesktopWindow(), IntPtr.Zero, Utils.OBDELIXXlReceiverWindowCaption, "", (int) SubclassMessages.msgHostVisibleChanging, new IntPtr(1), msg.hWnd, true);
							// When XLMAIN is being hidden (0x0080, SWP_HIDEWINDOW), sends the same
							// message with wParam 0.
							if ((pos.flags & 0x0080) > 0) Utils.SendMessageFindWindows(WindowsAPI.GetDesktopWindow(), IntPtr.Zero, Utils.OBDELIXXlReceiverWindowCaption, "", (int) SubclassMessages.msgHostVisibleChanging, IntPtr.Zero, msg.hWnd, false);
						}
					}
					break;
				// For 2000 to 2003, SC_KEYMENU (0xF100), the keyboard request to open the menu,
				// sets MenuActive.
				case 0x0112: // WM_SYSCOMMAND
					// for Excel 2000 - 2003 we have to fix an activate menu problem
					if (fParent.HostVersion == OBDELIXHostVersion.v2000 || fParent.HostVersion == OBDELIXHostVersion.v2002 || fParent.HostVersion == OBDELIXHostVersion.v2003)
					{
						// if the menu is deactivated and if the user activate the menu
						if (((int) msg.wParam) == 0xF100) 
							fParent.MenuActive = true;
					}
					break;
				// A wParam of 2 is MSGF_MENU, so an idle menu loop on XLMAIN also marks the menu
				// active if it was not already.
				case 0x0121: // WM_ENTERIDLE
					if (fParent.HostVersion == OBDELIXHostVersion.v2000 || fParent.HostVersion == OBDELIXHostVersion.v2002 || fParent.HostVersion == OBDELIXHostVersion.v2003)
					{
						if (fParent.MenuActive == false)
							if (WindowsAPI.GetClassName(msg.hWnd) == "XLMAIN" && ((int) msg.wParam) == 2) 
								fParent.MenuActive = true;
					}
					break;
				case WindowsAPI.WM_CAPTURECHANGED:
					if (fParent.HostVersion == OBDELIXHostVersion.v2000 || fParent.HostVersion == OBDELIXHostVersion.v2002 || fParent.HostVersion == OBDELIXHostVersion.v2003)
					{
						// A zero lParam means no window takes the capture, so a command bar window
						// releasing capture while the menu is active clears MenuActive.
						if (fParent.MenuActive == true && msg.lParam == IntPtr.Zero)
						{
							str = WindowsAPI.GetClassName(msg.hWnd);
							//for Excel 2000 - 2003 Menus
							if (str == "MsoCommandBar"  || str == "MsoCommandBarPopup") fParent.MenuActive = false;
						}
					}
					break;
				case WindowsAPI.WM_SETFOCUS:
                    // ActiveFormHandle follows the window gaining focus and is cleared when that
                    // window belongs to no add-in form.
                    ActiveFocus = msg.hWnd;

					if (!Utils.IsObdelixFormHandle(ActiveFocus, ref ptr)) fParent.ActiveFormHandle = IntPtr.Zero;
					else fParent.ActiveFormHandle = ptr;

					str = WindowsAPI.GetClassName(msg.hWnd);
					if (!fEditMode)
					{
						// Edit mode starts when focus moves from an EXCEL7 window (wParam, the
						// window losing focus) to an EXCEL6 window, or to any EXCEL< window;
						// fEditMode keeps BeforeCellEdit from firing twice before AfterCellEdit.
						if((WindowsAPI.GetClassName(msg.wParam) == "EXCEL7" && str == "EXCEL6")  || str == "EXCEL<")
						{
							fParent.DoBeforeCellEdit();
							fEditMode = true;
						}
					}
					break;
				case WindowsAPI.WM_KILLFOCUS:
					if (fParent.HostVersion == OBDELIXHostVersion.v2007 || fParent.HostVersion == OBDELIXHostVersion.v2010)
					{
						// For 2007 and 2010, when a NetUIHWND inside NUIPane loses focus,
						// MenuActive is cleared and command 44 is posted with LastFocus to that
						// window's form, but only if LastFocus is visible and belongs to an add-in
						// form.
						if (WindowsAPI.GetClassName(msg.hWnd) == "NetUIHWND")
						{
							str = WindowsAPI.GetClassName(WindowsAPI.GetParent(msg.hWnd));
							if (str == "NUIPane")
							{
								// we've got a mouse down
								fParent.MenuActive = false;
								if(Utils.IsObdelixFormHandle(LastFocus, ref ptr)) 
									if (WindowsAPI.IsWindowVisible(LastFocus)) 
										WindowsAPI.PostMessage(ptr, (int) SubclassMessages.msgObdelixCommand, (IntPtr)44, LastFocus);
							}
						}
						else 
						{
							// When a window loses focus to a NetUIHWND inside NUIPane, MenuActive
							// is set and that window is remembered as LastFocus.
							if (WindowsAPI.GetClassName(msg.wParam) == "NetUIHWND")
							{
								str = WindowsAPI.GetClassName(WindowsAPI.GetParent(msg.wParam));
								if (str == "NUIPane")
								{
									// we've got a mouse up
									fParent.MenuActive = true;
									LastFocus = msg.hWnd;
								}
							}
						}
					}

					// For WM_KILLFOCUS, wParam is the window gaining focus, so ActiveFormHandle
					// follows that window's form.
					if (!Utils.IsObdelixFormHandle(msg.wParam, ref ptr))
					{
						fParent.ActiveFormHandle = IntPtr.Zero;
					}	// excel.exe focused
					else fParent.ActiveFormHandle = ptr;

					string clWpar = WindowsAPI.GetClassName(msg.wParam);
					str = WindowsAPI.GetClassName(msg.hWnd);
					// Edit mode ends when focus goes to EXCEL7 from EXCEL6, EXCEL< or XLMAIN,
					// raising AfterCellEdit once per BeforeCellEdit.
					if (fEditMode)
					{
						// Is Excel's focus back? Yes!
						if (clWpar == "EXCEL7" && (str == "EXCEL6"  || str == "EXCEL<" || str == "XLMAIN"))
						{
							fParent.DoAfterCellEdit();
							fEditMode = false;
						}
					}
					break;
				case 0x0006: // WM_ACTIVATE
					// Here high takes the low word of wParam (the activation state, nonzero when
					// activating) and low takes the high word (the minimized flag). Activating a
					// window that is not minimized posts command 44 to the remembered form;
					// deactivating or minimizing remembers the form that owns ActiveFocus.
					if (WindowsAPI.GetClassName(msg.hWnd) == "XLMAIN")
					{
						// let's have a look at the whether the excel window is active
						int high = ((int) msg.wParam) & 0xFFFF;
						int low = ((int) msg.wParam) >> 16;
						//reset active control
						if (high != 0 && low == 0)
						{
							if (ActiveControl != IntPtr.Zero)
							{
								IntPtr _handle = msg.hWnd;
								// For 2013 and later, climbs the parents of ActiveControl and
								// posts only if XLMAIN is among its ancestors; the climb stops at
								// a handle that is zero or negative as Int32. Earlier versions
								// always post.
								if ((int) fParent.HostVersion >= (int) OBDELIXHostVersion.v2013)
								{
									_handle = WindowsAPI.GetParent(ActiveControl);
									while (_handle != msg.hWnd && _handle.ToInt32() > 0)
										_handle = WindowsAPI.GetParent(_handle);
								}
								if (_handle == msg.hWnd)
									// reactivated!
									WindowsAPI.PostMessage(ActiveControl, (int) SubclassMessages.msgObdelixCommand, (IntPtr) 44, IntPtr.Zero);
								// Cleared whether or not the command was posted.
								ActiveControl = IntPtr.Zero;
							}
						}
						else
						{
							// ActiveControl is replaced only when ActiveFocus belongs to an add-in
							// form; otherwise it keeps its previous value.
							if (Utils.IsObdelixFormHandle(ActiveFocus, ref FormHandle)) ActiveControl = FormHandle;
						}
					}
					break;
                case 0x0210: // WM_PARENTNOTIFY
                    // The low word of wParam holds the event; 0x0201, 0x0204 and 0x0207 are
                    // WM_LBUTTONDOWN, WM_RBUTTONDOWN and WM_MBUTTONDOWN.
                    short word = (short) (int) msg.wParam;
                    if (word == 0x0201 || word == 0x0204 || word == 0x0207)
                    {
                        // A mouse press in XLDESK while an add-in form is active moves focus to
                        // XLDESK's parent window, if that window is visible.
                        if (fParent.ActiveFormHandle != IntPtr.Zero)
                        {
                            if (WindowsAPI.GetClassName(msg.hWnd) == "XLDESK")
                            {
                                IntPtr excelMainHandle = WindowsAPI.GetParent(msg.hWnd);
                                if (WindowsAPI.IsWindowVisible(excelMainHandle)) WindowsAPI.SetFocus(excelMainHandle);
                            }
                        }
                    }
                    break;
			}
		}
	}

	/// <summary>
	/// This class help us to have access to Excel 2000, 2003, 2007 
	/// </summary>
    internal class ADXXLHook : OBDELIXCustomHostHook
    {
        // IADXHostHook
        private ObdelixXLCellEventHandler fBeforeCellEdit;
        private ObdelixXLCellEventHandler fAfterCellEdit;

        /// <summary>
        /// The add and remove accessors lock on the instance, so concurrent subscriptions are
        /// applied one at a time.
        /// </summary>
        public event ObdelixXLCellEventHandler BeforeCellEdit
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { fBeforeCellEdit += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { fBeforeCellEdit -= value; }
        }

        public event ObdelixXLCellEventHandler AfterCellEdit
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { fAfterCellEdit += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { fAfterCellEdit -= value; }
        }

        /// <summary>
        /// Kept so that EnableHooks can recreate the keyboard hook with the host handle.
        /// </summary>
        private IntPtr hostHandle = IntPtr.Zero;

        public ADXXLHook(int AHostVersion, IntPtr AHostHandle)
		{
			// go
			hostHandle = AHostHandle;

			// AHostVersion has to match a OBDELIXHostVersion value; the cast does not check it.
			hostVersion = (OBDELIXHostVersion) AHostVersion;
			hostType = OBDELIXHostType.Excel;
            // Enable or disable hooks
            if(!RegistrySettings.DisableWndProcHook) messageHook = new ADXXLMessageHook(AHostHandle, this);

            if (!RegistrySettings.DisableRetWndProcHook) messageRetHook = new ADXXLMessageRetHook(this);

            if (!RegistrySettings.DisableGetMessageHook) getMessageHook = new ADXXLGetMessageHook(this);

            if (!RegistrySettings.DisableKeyboardHook) keyboardHook = new ADXXLKeyboardHook(AHostHandle, this);
		}

		// Cell events 
		internal void DoBeforeCellEdit()
        {
            if (fBeforeCellEdit != null) fBeforeCellEdit();
        }

		internal void DoAfterCellEdit()
        {
            if (fAfterCellEdit != null) fAfterCellEdit();
        }

        # region Internal implementation
        
        // enable or disable hooks
        internal override void EnableHooks(OBDELIXEnabledHooks hookID, bool enable)
        {
            // enable hooks
            if (enable)
                switch (hookID)
                {
                    case OBDELIXEnabledHooks.keyboard: if (keyboardHook == null) keyboardHook = new ADXXLKeyboardHook(hostHandle, this); break;
                    // Unlike the constructor, this recreates the message hook with a zero host
                    // handle instead of hostHandle.
                    case OBDELIXEnabledHooks.callWndProc: if (messageHook == null) messageHook = new ADXXLMessageHook(IntPtr.Zero, this); break;
                    case OBDELIXEnabledHooks.retWndProc: if (messageRetHook == null) messageRetHook = new ADXXLMessageRetHook(this); break;
                    // When re-enabled, ADXXLGetMessageHook is created again, so the IME handling
                    // comes back.
                    case OBDELIXEnabledHooks.getMessage: if (getMessageHook == null) getMessageHook = new ADXXLGetMessageHook(this); break;
                }
            else
                base.EnableHooks(hookID, enable);
        }
        # endregion
    }
}
