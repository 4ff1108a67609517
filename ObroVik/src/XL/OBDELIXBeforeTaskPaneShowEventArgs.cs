/*
 * Event data raised before a task pane is shown; it holds no values and has an empty Dispose.
 */
namespace ObroVik.XL {
	using System;

	public class OBDELIXBeforeTaskPaneShowEventArgs : EventArgs, IDisposable { 
		internal OBDELIXBeforeTaskPaneShowEventArgs() 
		{
		}

		#region IDisposable Members

		void IDisposable.Dispose() {
		}

		#endregion
	}
}
