/*
 * Parses a 6-byte structure made of a 16-bit flag word and a 32-bit offset; any other length
 * throws StructureParseException.
 */
namespace Document.Formatting
{
	using System;
	using Document.Binary.Exceptions;

	internal class PbiHeader
	{
		public bool IsVisible;

		public bool IsEnabled;

		public bool IsLockedFlag;

		public bool IsFixed;

		public bool IsEmbedded;

		public int Offset;

		public PbiHeader(byte[] bytes)
		{
			if (bytes.Length == 6)
			{
				// Flag masks are 1, 2, 4, 8 and 4096 (bit 12) of the first little-endian word; the
				// offset is read from bytes 2 to 5.
				Int16 value = BitConverter.ToInt16(bytes, 0);
				IsVisible = BitHelper.HasBit(value, 1);
				IsEnabled = BitHelper.HasBit(value, 2);
				IsLockedFlag = BitHelper.HasBit(value, 4);
				IsFixed = BitHelper.HasBit(value, 8);
				IsEmbedded = BitHelper.HasBit(value, 4096);
				Offset = BitConverter.ToInt32(bytes, 2);
				return;
			}
			throw new StructureParseException("Cannot parse the struct PBI, the length of the struct doesn't match");
		}
	}
}
