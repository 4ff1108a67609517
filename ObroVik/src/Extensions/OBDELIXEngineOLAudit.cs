/*
 * OBDELIXAuditWindow tracks one window, found by its class path under the host window, and reports
 * changes in its visibility to the receiver windows. When the tracked window's parent is neither
 * zero nor the host, a nested instance with an empty path tracks that parent, so the parent's
 * visibility counts too. Effective visibility is the window's own flag ANDed with the flags up the
 * owner chain. OBDELIXAuditKeys reports whether a key is pressed using GetKeyState.
 */
using System;

using System.Runtime.InteropServices;

using System.Resources;


namespace ObroVik.Extensions
{
	internal class OBDELIXAuditWindow
	{
		/// <summary>
		/// The tracker for the parent window; the chain ends at a window whose parent is zero or
		/// the host.
		/// </summary>
		private OBDELIXAuditWindow fOwner;
		private string fClassPath;
		internal OBDELIXAuditWindowParam auditWindowParam;

		private IntPtr fHostHandle = IntPtr.Zero;
		private bool fVisible = false;
		private IntPtr fHandle = IntPtr.Zero;
		private ObdelixItemType fObdelixItem = ObdelixItemType.OlUnknown;
        
        public OBDELIXAuditWindow(IntPtr hostHandle, ObdelixItemType itemType, string classPath)
		{
			fObdelixItem = itemType;
			fClassPath = classPath;
			fHostHandle = hostHandle;
		}

		public void Dispose()
		{
			if (fOwner != null)
			{
				fOwner.Dispose();
				fOwner = null;
			}
		}

		public bool Visible
		{
			get
			{
				// True only while this window and every owner up the chain are marked visible.
				bool res = fVisible;
				if (fVisible)
				{
					if (fOwner != null) res = fOwner.Visible;
				}
				return res;
			}
		}

		/// <summary>
		/// Returns true when handle is this window or one of its owners. Only an instance with a
		/// non-empty class path sends a notification, and only when its effective visibility
		/// changed, so a change in an owner is reported through the root instance.
		/// </summary>
		public bool UpdateVisible(IntPtr handle, bool visible)
		{
			bool res = false;
			bool oldVisible = Visible;
			if (Handle == handle)
			{
				res = true;
				fVisible = visible;
			}
			else
			{
				if (fOwner != null) res = fOwner.UpdateVisible(handle, visible);
			}
			if (res)
			{
				bool newVisible = Visible;
				if ((oldVisible != newVisible) && fClassPath != string.Empty)
				{
					auditWindowParam.itemType = fObdelixItem;
					auditWindowParam.Handle = Handle;
					auditWindowParam.HostHandle = fHostHandle;
					auditWindowParam.Visible = newVisible;
					// Drawing of the host window is locked during the send and unlocked in
					// finally, even if the send throws.
					WindowsAPI.APILockWindowUpdate(fHostHandle);
					try
					{
						SendMessageToReceiverWindow(ref auditWindowParam);
					}
					finally
					{
						WindowsAPI.APILockWindowUpdate(IntPtr.Zero);
					}
				}
			}
			return res;
		}

		public void UpdateHandle(IntPtr handle)
		{
			// Does nothing unless the handle's path under the host equals fClassPath.
			string handlePath = Utils.GetWindowPath(fHostHandle, handle);
			if (handlePath == fClassPath)
			{
				// The style is read from the new handle.
				int style = (int) WindowsAPI.GetWindowLongCheckUnicode(handle, WindowsAPI.GWL_STYLE);
				bool isVisible = (style & WindowsAPI.WS_VISIBLE) > 0;
				// When a different window replaces the tracked one, the old window is first marked
				// hidden, which can send a notification.
				if (handle != Handle)
				{
					UpdateVisible(Handle, false);
				}
				// Assigning Handle rebuilds the owner chain before the visibility update.
				Handle = handle;
				UpdateVisible(handle, isVisible);
			}
		}

		public void DestroyHandle(IntPtr handle)
		{
		}

		internal void SendMessageToReceiverWindow(ref OBDELIXAuditWindowParam awp)
		{
			IntPtr ptr = IntPtr.Zero;
			try
			{
				// The struct is copied into unmanaged memory, sent as command 88, and freed in
				// finally.
				ptr = Marshal.AllocHGlobal(Marshal.SizeOf(awp));
				Marshal.StructureToPtr(awp, ptr, false);
				Utils.SendMessageFindWindows(WindowsAPI.GetDesktopWindow(), IntPtr.Zero, Utils.OBDELIXOeReceiverWindowCaption, "", 
					(int) SubclassMessages.msgObdelixCommand, (IntPtr) 88, ptr, false);
			}
			finally
			{
				if (ptr != IntPtr.Zero) Marshal.FreeHGlobal(ptr);
			}
		}

		public IntPtr Handle
		{
			get { return fHandle; }
			set
			{
				// Setting the same handle does nothing. A new handle whose parent is neither zero
				// nor the host gets an owner tracker, reused if one exists, whose flag comes from
				// the parent's WS_VISIBLE style; setting the owner's Handle extends the chain
				// upward the same way.
				if (value != fHandle)
				{
					fHandle = value;
					IntPtr ownerHandle = WindowsAPI.GetParent(fHandle);
					if (ownerHandle != IntPtr.Zero && ownerHandle != fHostHandle)
					{
						if (fOwner == null)
						{
							fOwner = new OBDELIXAuditWindow(fHostHandle, ObdelixItem, string.Empty);
						}
						fOwner.Handle = ownerHandle;
						int style = (int) WindowsAPI.GetWindowLongCheckUnicode(ownerHandle, WindowsAPI.GWL_STYLE);
						fOwner.fVisible = (style & WindowsAPI.WS_VISIBLE) > 0;
					}
				}
			}
		}

		public ObdelixItemType ObdelixItem { get { return fObdelixItem; } set { fObdelixItem = value; } }
        
    }

	internal class OBDELIXAuditKeys
	{
		public const int HightKey = 0xFF;
        
        private AuditKey auditKey;

		public AuditKey this[System.Windows.Forms.Keys key]
		{
			get
			{
				// Each read resets the fields and returns csPressed when bit 0x80 of the
				// GetKeyState result is set, otherwise csReleased.
				auditKey.EnableAction = true;
				auditKey.State = AuditKeyState.csReleased;
                short result = WindowsAPI.GetKeyState((int)key);
                if ((result & 0x80) > 0)
					auditKey.State = AuditKeyState.csPressed;
				return auditKey;
			}
		}
	}
}
