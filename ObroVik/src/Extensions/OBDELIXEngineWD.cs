/*
 * Hooks Word. ADXWDHook builds a message hook, a return hook, a get-message hook and a keyboard
 * hook, each unless a registry setting disables it, and recreates a missing one in EnableHooks.
 * ADXWDMessageHook tracks the focused add-in form and a menu-active flag for 2000 to 2003 and for
 * 2007 and 2010, in the same way as the Excel hook but without tracking cell edits.
 * ADXWDMessageRetHook turns a mouse activation whose result is 2 into a posted left-button press
 * at the cursor.
 */
using System;

using System.Resources;
using System.Runtime.InteropServices;

namespace ObroVik.Extensions
{
	/// <summary>
	/// Library that is used by Word application
	/// </summary>
	internal class ADXWDKeyboardHook : OBDELIXKeyboardHook
	{
		public ADXWDKeyboardHook(ADXWDHook parent)
        {
			fParent = parent;
		}
	}

	internal class ADXWDMessageRetHook : OBDELIXMessageRetHook
	{
		// add-in parent
		private ADXWDHook fParent = null;

		[DllImport("user32.dll")]
		private static extern bool ScreenToClient(IntPtr hWnd, ref System.Drawing.Point lpPoint);

		public ADXWDMessageRetHook(ADXWDHook parent)
		{
			fParent = parent;
		}

		protected override void DefaultHandler(WindowsAPI.CWPRETSTRUCT msg)
		{
			// WM_MOUSEACTIVATE
			if (msg.message == 0x0021)
			{
				// A result of 2 is MA_ACTIVATEANDEAT, which activates the window and discards the
				// mouse message, so posting WM_LBUTTONDOWN delivers the click again.
				if(msg.result == 2)
				{
					// lParam packs x in the low word and y in the high word; a client point of
					// (30, 5) gives 30 + (5 << 16) = 327710.
					System.Drawing.Point p = System.Windows.Forms.Control.MousePosition;
					// The cursor is made relative to the window's client area, as lParam
					// needs.
					ScreenToClient(msg.hWnd, ref p);
					// left mouse button clicked
					WindowsAPI.PostMessage(msg.hWnd, WindowsAPI.WM_LBUTTONDOWN, (IntPtr) WindowsAPI.MK_LBUTTON, (IntPtr) (p.X + (p.Y << 16)));
				}
			}
		}
	}

	/// <summary>
	/// Messages hook. Is my homemade procedure for Word
	/// </summary>
	internal class ADXWDMessageHook : OBDELIXMessageHook
	{
		// add-in parent
		private ADXWDHook fParent;

		// some variables
		protected IntPtr HostHandle = IntPtr.Zero;
		protected IntPtr ActiveControl = IntPtr.Zero;
		protected IntPtr ActiveFocus = IntPtr.Zero;
		protected IntPtr FormHandle = IntPtr.Zero;
		/// <summary>
		/// The window that lost focus to a NetUIHWND inside NUIPane; focus returns to it when that
		/// NetUIHWND loses focus.
		/// </summary>
		protected IntPtr LastFocus = IntPtr.Zero;

		public ADXWDMessageHook(ADXWDHook parent)
		{
			// ADXWDHook
			fParent = parent;
		}

		// that's my main procedure
		protected override void DefaultHandler(WindowsAPI.CWPSTRUCT msg)
		{
			IntPtr hWnd = IntPtr.Zero;

			switch (msg.message)
			{
				//for Word 2000 - 2003 we have to fix an activate menu problem
				case 0x0112: // WM_SYSCOMMAND
					// For 2000 to 2003, SC_KEYMENU (0xF100) sets MenuActive.
					if (fParent.HostVersion == OBDELIXHostVersion.v2000 || fParent.HostVersion == OBDELIXHostVersion.v2002 || fParent.HostVersion == OBDELIXHostVersion.v2003)
					{
						//if the menu is deactivated and if the user activate the menu
						if (((int) msg.wParam) == 0xF100) fParent.MenuActive = true;
					}
					break;
				case 0x0121: // WM_ENTERIDLE
					// A wParam of 2 is MSGF_MENU, so an idle menu loop on OpusApp marks the menu
					// active if it was not already.
					if (fParent.HostVersion == OBDELIXHostVersion.v2000 || fParent.HostVersion == OBDELIXHostVersion.v2002 || fParent.HostVersion == OBDELIXHostVersion.v2003)
					{
						if (fParent.MenuActive == false)
							if (WindowsAPI.GetClassName(msg.hWnd) == "OpusApp" && ((int) msg.wParam) == 2) fParent.MenuActive = true;
					}
					break;
				case WindowsAPI.WM_CAPTURECHANGED: 
					if (fParent.HostVersion == OBDELIXHostVersion.v2000 || fParent.HostVersion == OBDELIXHostVersion.v2002 || fParent.HostVersion == OBDELIXHostVersion.v2003)
					{
						// Only MsoCommandBar releasing capture to no window (lParam zero) clears
						// the flag; the Excel hook also accepts MsoCommandBarPopup.
						if (fParent.MenuActive && WindowsAPI.GetClassName(msg.hWnd) == "MsoCommandBar" && msg.lParam == IntPtr.Zero)
						{
							fParent.MenuActive = false;
						}
					}
					break;
				case WindowsAPI.WM_SETFOCUS:
					ActiveFocus = msg.hWnd;
					if (!Utils.IsObdelixFormHandle(ActiveFocus, ref hWnd))
					{
						fParent.ActiveFormHandle = IntPtr.Zero;
					}
					else fParent.ActiveFormHandle = hWnd;
					break;
				case WindowsAPI.WM_KILLFOCUS:
					// For 2007 and 2010, when a NetUIHWND inside NUIPane loses focus, MenuActive
					// is cleared and SetFocus moves focus back to LastFocus if it belongs to an
					// add-in form; the Excel hook posts command 44 instead.
					if (fParent.HostVersion == OBDELIXHostVersion.v2007 || fParent.HostVersion == OBDELIXHostVersion.v2010)
					{
						if (WindowsAPI.GetClassName(msg.hWnd) == "NetUIHWND")
						{
							string sName = WindowsAPI.GetClassName(WindowsAPI.GetParent(msg.hWnd));
							if (sName == "NUIPane")
							{
								// we've got a mouse down
								fParent.MenuActive = false;
								if(Utils.IsObdelixFormHandle(LastFocus, ref hWnd))
									WindowsAPI.SetFocus(LastFocus);
							}
						}
						else 
						{
							// When a window loses focus to such a NetUIHWND, MenuActive is set and
							// that window is remembered as LastFocus.
							if (WindowsAPI.GetClassName(msg.wParam) == "NetUIHWND")
							{
								string sName = WindowsAPI.GetClassName(WindowsAPI.GetParent(msg.wParam));
								if (sName == "NUIPane")
								{
									// we've got a mouse up
									fParent.MenuActive = true;
									LastFocus = msg.hWnd;
								}
							}
						}
					}

					// wParam is the window gaining focus, so ActiveFormHandle follows that
					// window's form.
					if (!Utils.IsObdelixFormHandle(msg.wParam, ref hWnd))	// word.exe focused
					{
						fParent.ActiveFormHandle = IntPtr.Zero;
					}
					else fParent.ActiveFormHandle = hWnd;
					break;
			}
		}
	}

	internal class ADXWDGetMessageHook : OBDELIXGetMessageHook
	{
		public ADXWDGetMessageHook(ADXWDHook parent)
        {
			fParent = parent;
		}
	}

	/// <summary>
	/// This class help us to have access to Word 2000, 2003, 2007
	/// </summary>
    internal class ADXWDHook : OBDELIXCustomHostHook
    {
        public ADXWDHook(int AHostVersion)
        {
            hostVersion = (OBDELIXHostVersion) AHostVersion;
            hostType = OBDELIXHostType.Word;
            // Enable or disable hooks
            if (!RegistrySettings.DisableWndProcHook) messageHook = new ADXWDMessageHook(this);
            if (!RegistrySettings.DisableRetWndProcHook) messageRetHook = new ADXWDMessageRetHook(this);
            if (!RegistrySettings.DisableGetMessageHook) getMessageHook = new ADXWDGetMessageHook(this);
            if (!RegistrySettings.DisableKeyboardHook) keyboardHook = new ADXWDKeyboardHook(this);
        }

        #region Internal implementation
        /// <summary>
        /// Each case creates its hook only while the field is null; disabling goes to the base
        /// class.
        /// </summary>
        internal override void EnableHooks(OBDELIXEnabledHooks hookID, bool enable)
        {
            if (enable)
                switch (hookID)
                {
                    case OBDELIXEnabledHooks.keyboard: if (keyboardHook == null) keyboardHook = new ADXWDKeyboardHook(this); break;
                    case OBDELIXEnabledHooks.callWndProc: if (messageHook == null) messageHook = new ADXWDMessageHook(this); break;
                    case OBDELIXEnabledHooks.getMessage: if (getMessageHook == null) getMessageHook = new ADXWDGetMessageHook(this); break;
                    case OBDELIXEnabledHooks.retWndProc: if (messageRetHook == null) messageRetHook = new ADXWDMessageRetHook(this); break;
                }
            else
                base.EnableHooks(hookID, enable);
        }
        #endregion
    }
}
