/*
 * Event data raised before a cell edit; it carries no values, and disposing it does nothing.
 */
namespace ObroVik.XL 
{
	using System;


	public class OBDELIXBeforeCellEditEventArgs : EventArgs, IDisposable 
	{
		#region Constructors
		internal OBDELIXBeforeCellEditEventArgs() 
		{
		}

		#region IDisposable Members

		void IDisposable.Dispose() {
		}

		#endregion
		#endregion
	}
}
