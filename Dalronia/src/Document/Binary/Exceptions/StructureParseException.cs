namespace Document.Binary.Exceptions
{
	using System;

	/// <summary>
	/// Thrown when a binary structure of a Word document (PBI, PCD, SHD ...) cannot be parsed.
	/// </summary>
	internal class StructureParseException : Exception
	{
		public StructureParseException(string message) : base(message)
		{
		}
	}
}
