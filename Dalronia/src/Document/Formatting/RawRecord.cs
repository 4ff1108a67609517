/*
 * Wraps a property list that is parsed directly from the given bytes, with no style-index prefix,
 * and dispatches to an IVisitor<RawRecord>.
 */
namespace Document.Formatting
{
	using System;
	using Document.Binary.Records;
	using Document.Binary.IO;

	internal class RawRecord : PropertyList
	{
		public RawRecord(byte[] bytes) : base(bytes)
		{

		}

		/// <summary>
		/// The cast throws InvalidCastException unless the visitor implements
		/// IVisitor&lt;RawRecord&gt;.
		/// </summary>
		public override void Convert<T>(T visitor)
		{
			((Document.Binary.Records.IVisitor<RawRecord>)(object)visitor).Visit(this);
		}
	}
}
