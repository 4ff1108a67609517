/*
 * Hooks Outlook by building a keyboard hook, a call-window-procedure hook and a get-message hook,
 * each unless its registry setting disables it. EnableHooks recreates a missing hook on request
 * and leaves disabling to the base class. The Outlook message hook calls back into
 * UpdateOLExplorerParam and UpdateOLScrollBar, and each acts only for certain host versions, with
 * CurrentView controlling the 2013 path. A scroll window is created lazily, shared through
 * AppScrollWindow and released in Dispose after the base teardown.
 */
using System;

using System.Resources;

namespace ObroVik.Extensions
{
    /// <summary>
	/// This class help us to have access to Outlook
	/// </summary>
	internal class ADXOLHook : OBDELIXCustomHostHook
	{
		#region Private members
		/// <summary>
		/// Stays null until AppScrollWindow is first read.
		/// </summary>
		private ObdelixAppScrollWindow obdelixAppScrollWindow = null;
		#endregion
		internal ObdelixAppScrollWindow AppScrollWindow
		{
			get
			{
				// Created on first read, so Dispose only has to release it if something used it.
				if (obdelixAppScrollWindow == null) obdelixAppScrollWindow = new ObdelixAppScrollWindow();
				return obdelixAppScrollWindow;
			}
		}
		/// <summary>
		/// Only read by UpdateOLExplorerParam, where the value 138 enables the 2013 update.
		/// </summary>
		private int currentView = 0;
		internal int CurrentView { get { return currentView; } set { currentView = value; } }

		// constructor
		public ADXOLHook(int AHostVersion)
        {
			// The int is cast without a range check, so it has to match an OBDELIXHostVersion
			// value.
			hostVersion = (OBDELIXHostVersion) AHostVersion;
			hostType = OBDELIXHostType.Outlook;
            // Enable or disable hooks
            if (!RegistrySettings.DisableKeyboardHook) keyboardHook = new ADXOLKeyboardHook(this);
            // The message hook gets a zero host handle, both here and when EnableHooks recreates
            // it.
            if (!RegistrySettings.DisableWndProcHook) messageHook = new ADXOLMessageHook(IntPtr.Zero, this);
            if (!RegistrySettings.DisableGetMessageHook) getMessageHook = new ADXOLGetMessageHook(this);
		}

		#region IDisposable
		/// <summary>
		/// The base teardown runs first; nulling the field lets a later read of AppScrollWindow
		/// build a new window.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose ();
			if (obdelixAppScrollWindow != null)
			{
				obdelixAppScrollWindow.Dispose ();
				obdelixAppScrollWindow = null;
			}
		}
		#endregion

		// enable or disable hooks
        internal override void EnableHooks(OBDELIXEnabledHooks hookID, bool enable)
        {
            // A hook is created only while its field is null, so repeated enable calls keep the
            // running hook; there is no retWndProc case, so that request creates nothing here.
            if (enable)
                switch (hookID)
                {
                    case OBDELIXEnabledHooks.keyboard: if (keyboardHook == null) keyboardHook = new ADXOLKeyboardHook(this); break;
                    case OBDELIXEnabledHooks.callWndProc: if (messageHook == null) messageHook = new ADXOLMessageHook(IntPtr.Zero, this); break;
                    case OBDELIXEnabledHooks.getMessage: if (getMessageHook == null) getMessageHook = new ADXOLGetMessageHook(this); break;
                }
            else
                base.EnableHooks(hookID, enable);
        }

        /// <summary>
        /// The object is marked as driven by the hook even when no message hook exists, but it is
        /// registered only when one does; the cast expects the ADXOLMessageHook that this class
        /// creates.
        /// </summary>
        public void AddHandleHookWatchObject(IProcessHookEvent watchObject)
        {
			if (watchObject != null)
			{
				watchObject.WatchEngineIsHook = true;
				if (messageHook != null)
                {
                    ((messageHook as ADXOLMessageHook)).AddWatchObjects(watchObject);
                }
			}
		}

		// update outlook information
		internal void UpdateOLExplorerParam(IntPtr ARegionHandle, IntPtr AWindowPosPtr)
		{
			// For 2010 the update always runs, for 2013 only while CurrentView is 138, and for
			// other versions never; the second null check covers the case where
			// InitializeIntResource leaves intResource null.
			bool update = HostVersion == OBDELIXHostVersion.v2010;
            if (HostVersion == OBDELIXHostVersion.v2013) update = currentView == 138;
            if (update)
            {
				if (intResource == null)InitializeIntResource();
				if (intResource != null) intResource.DoUpdateOLExplorerParam(ARegionHandle, AWindowPosPtr);
			}
		}

		internal void UpdateOLScrollBar(IntPtr ScrollHandle)
		{
			if (HostVersion == OBDELIXHostVersion.v2010)
			{
				IntPtr prent = WindowsAPI.GetParent(ScrollHandle);
				IntPtr pHandle = WindowsAPI.GetWindowLongCheckUnicode(prent, WindowsAPI.GWL_WNDPROC);
				// Calls the parent's window procedure directly with msgExists, and rebinds the
				// scroll window only when the reply is 77.
				if ((int)WindowsAPI.CallWindowProc(pHandle, prent, (int) SubclassMessages.msgExists, IntPtr.Zero, IntPtr.Zero) == 77)
				{
					// Clearing the handle before assigning ScrollHandle makes the second
					// assignment a change, even when ScrollHandle is the window already held.
					AppScrollWindow.Handle = IntPtr.Zero;
					AppScrollWindow.Handle = ScrollHandle;
				}
			}
		}
	}
}
