/*
 * Reads a 12-byte fixed-size record and has the (BinaryDataReader, int) constructor that
 * ElementTable looks up.
 */
namespace Document.Formatting
{
	using System;
	using Document.Binary.IO;

	internal class StyleRecord : FixedSizeRecord
	{
		private const int RecordSize = 12;

		public short Kind;

		public short Flags;

		public int Width;

		public int Height;

		public StyleRecord(BinaryDataReader reader, int size) : base(reader, size)
		{
			// The order in the data is Kind (2 bytes), Height (4), Flags (2), Width (4), 12 bytes
			// in total to match RecordSize, read through the base class's Reader.
			Kind = Reader.ReadInt16();
			Height = Reader.ReadInt32();
			Flags = Reader.ReadInt16();
			Width = Reader.ReadInt32();
		}
	}
}
