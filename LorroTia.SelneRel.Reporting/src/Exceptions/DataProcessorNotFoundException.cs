using System;

namespace LorroTia.SelneRel.Reporting.Exceptions
{
	/// <summary>
	/// A report names a data processor that its reporting logic does not offer.
	/// </summary>
	[Serializable]
	public class DataProcessorNotFoundException : Exception
	{
		public DataProcessorNotFoundException(string message) : base(message)
		{
		}
	}
}
