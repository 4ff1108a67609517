/*
 * Event data for entering a pane; it holds no values and has an empty Dispose.
 */
namespace ObroVik.XL {
	using System;


	public class OBDELIXEnterEventArgs : IDisposable {
		internal OBDELIXEnterEventArgs() {
		}

		#region IDisposable Members

		void IDisposable.Dispose() {
		}

		#endregion
	}
}
