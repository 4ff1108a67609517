/*
 * Event data raised after a cell edit; it carries no values, and disposing it does nothing.
 */
namespace ObroVik.XL 
{
	using System;


	public class OBDELIXAfterCellEditEventArgs : EventArgs, IDisposable 
	{
		#region Constructors
		internal OBDELIXAfterCellEditEventArgs() 
		{
		}

		#region IDisposable Members

		void IDisposable.Dispose() {
		}

		#endregion
		#endregion
	}
}
