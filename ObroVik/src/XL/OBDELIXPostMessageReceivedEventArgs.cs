/*
 * Carries the two message parameters given at construction as read-only IntPtr values. Both
 * default to IntPtr.Zero before the constructor runs, and disposing it does nothing.
 */
namespace ObroVik.XL {
	using System;


	public class OBDELIXPostMessageReceivedEventArgs : IDisposable {
		#region Fields
		private IntPtr _wParam = IntPtr.Zero;
		private IntPtr _lParam = IntPtr.Zero;
		#endregion

		#region Constructors

		internal OBDELIXPostMessageReceivedEventArgs(IntPtr wParam, IntPtr lParam) {
			this._wParam = wParam;
			this._lParam = lParam;
		}

		#region IDisposable Members

		void IDisposable.Dispose() {
		}

		#endregion
		#endregion

		#region Properties

		public IntPtr WParam {
			get { return this._wParam; }
		}

		public IntPtr LParam {
			get { return this._lParam; }
		}
		#endregion
	}
}
