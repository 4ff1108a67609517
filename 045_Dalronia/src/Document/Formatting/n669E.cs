namespace n6166.n6167.n61AE
{
	using System;

	/// <summary>
	/// Thrown when a binary structure of a Word document (PBI, PCD, SHD ...) cannot be parsed.
	/// </summary>
	internal class n669E : Exception
	{
		public n669E(string message) : base(message)
		{
		}
	}
}
