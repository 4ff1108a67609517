/*
 * Parses an 8-byte piece descriptor: a uint at byte 2 carries the byte offset of the text, and bit
 * 30 chooses code page 1252 or UTF-16. PieceTable fills in StartCp and EndCp afterwards.
 */
namespace Document.Formatting
{
	using System;
	using System.Text;
	using Document.Binary.Exceptions;

	internal class PieceDescriptor
	{
		public UInt32 Offset;

		public System.Text.Encoding Encoding;

		public int StartCp;

		public int EndCp;

		public PieceDescriptor(byte[] bytes)
		{
			if (bytes.Length == 8)
			{
				UInt32 value = BitConverter.ToUInt32(bytes, 2);
				bool compressed = BitHelper.HasBit((System.Int32)value, 0x40000000);
				// Bit 30 is cleared before the value is used; e.g. 0x40000800 becomes 0x800 and,
				// since it is compressed, gives offset 0x400.
				value &= 0xBFFFFFFFu;
				if (compressed)
				{
					Encoding = System.Text.Encoding.GetEncoding(1252);
					Offset = value / 2;
					return;
				}
				Encoding = System.Text.Encoding.Unicode;
				Offset = value;
				return;
			}
			throw new StructureParseException("Cannot parse the struct PCD, the length of the struct doesn't match");
		}
	}
}
