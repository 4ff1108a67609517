/*
 * Parses CFF font data: dictionaries made of operands followed by an operator, and INDEX
 * structures. The public methods store their stream in one static field before calling the
 * byte-level helpers, so a reader works with whichever stream was passed last. An index's elements
 * are returned as sub-streams over the source, and the source stream is left positioned just after
 * the index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalronia.IO;

namespace Dalronia.Fonts
{
	internal static class CffReader
	{
		/// <summary>
		/// Shared by every helper. ReadTopDict and ReadIndex set it before any helper runs, so
		/// calls must not overlap.
		/// </summary>
		static Stream stream;

		/// <summary>
		/// Gives each operator a key: a one-byte operator n becomes n*256, and the escape byte 12
		/// followed by x becomes 3072+x. For example, byte 17 gives 4352, and 12 30 gives 3102.
		/// CffWriter.Operator reverses this.
		/// </summary>
		static int parse_operator()
		{
			int B0 = stream.ReadByte();
			if (B0 != 12) return B0 * 256;
			int B1 = stream.ReadByte();
			return B0 * 256 + B1;
		}

		static double parse_operand()
		{
			byte B0 = (byte)stream.ReadByte();

			if (B0 >= 32 && B0 <= 246)
			{
				// It is a 1-byte integer
				return (double)(B0 - 139);
			}
			// Byte 247 followed by 0 gives 108, and byte 250 followed by 255 gives 3*256+255+108 =
			// 1131. The negative form below mirrors this for -108 to -1131.
			if (B0 >= 247 && B0 <= 250)
			{
				// It is a 2-byte integer
				int B1 = stream.ReadByte();
				return (double)((B0 - 247) * 256 + B1 + 108);
			}
			if (B0 >= 251 && B0 <= 254)
			{
				// It is a 2-byte integer
				int B1 = stream.ReadByte();
				return (double)(-(B0 - 251) * 256 - B1 - 108);
			}
			// The shifted bytes are cast to short, so 0xFF 0xFE reads as -2 rather than 65534.
			if (B0 == 28)
			{
				// It is a 3-byte integer
				int B1 = stream.ReadByte();
				int B2 = stream.ReadByte();
				return (double)unchecked((short)((B1 << 8) | B2));
			}
			if (B0 == 29)
			{
				// It is a 5-byte integer
				int B1 = stream.ReadByte();
				int B2 = stream.ReadByte();
				int B3 = stream.ReadByte();
				int B4 = stream.ReadByte();
				return (double)((B1 << 24) | (B2 << 16) | (B3 << 8) | B4);
			}
			// Reads nibbles, high nibble first. Digits 0-9 feed the mantissa, fraction or
			// exponent. 0xa marks the point, 0xb a positive exponent, 0xc a negative exponent, 0xe
			// a minus sign and 0xf the end. Any other nibble is ignored. For example, E2 A2 5F
			// reads as -2.25.
			if (B0 == 30)
			{
				// It is a real number
				bool EndOfRealNumber = false;

				byte[] Bytes = new byte[2];
				int Sign = 1;
				bool Point = false;
				bool PositiveExponent = false;
				bool NegativeExponent = false;
				double Mantissa = 0;
				double Fraction = 0;
				double FractionDigits = 0;
				double PositiveExponentValue = 0;
				double NegativeExponentValue = 0;

				while (!EndOfRealNumber)
				{
					B0 = (byte)stream.ReadByte();
					// Both nibbles of the byte are processed even after an end nibble, so the loop
					// stops only at a byte boundary.
					Bytes[1] = (byte)(B0 & 0x0F);
					Bytes[0] = (byte)((B0 & 0xF0) / 16);

					for (int i = 0; i < 2; i++)
					{
						if (Bytes[i] >= 0 && Bytes[i] <= 9)
						{
							if (PositiveExponent)
							{
								PositiveExponentValue = PositiveExponentValue * 10;
								PositiveExponentValue = PositiveExponentValue + Bytes[i];
							}
							else
								if (NegativeExponent)
								{
									NegativeExponentValue = NegativeExponentValue * 10;
									NegativeExponentValue = NegativeExponentValue + Bytes[i];
								}
								else
									if (Point)
									{
										Fraction = Fraction * 10;
										Fraction = Fraction + Bytes[i];
										FractionDigits = FractionDigits + 1;
									}
									else
									{
										Mantissa = Mantissa * 10;
										Mantissa = Mantissa + Bytes[i];
									}
						}
						else
						{
							switch (Bytes[i])
							{
								case 0xa:
									Point = true;
									break;
								case 0xb:
									PositiveExponent = true;
									break;
								case 0xc:
									NegativeExponent = true;
									break;
								case 0xe:
									Sign = -1;
									break;
								case 0xf:
									EndOfRealNumber = true;
									break;
							}
						}
					}
				}

				// For -2.25: Sign -1, Mantissa 2, Fraction 25 over 2 digits, and exponent 0 give
				// -1 * (2 + 25/100) * 1.
				return Sign * (Mantissa + Fraction / Math.Pow(10, FractionDigits)) * Math.Pow(10, PositiveExponentValue - NegativeExponentValue);
			}

			throw new Exception("Unknown CFF operand");
		}

		/// <summary>
		/// Peeks one byte and steps back. Bytes below 28 are operators; 28 and above start
		/// operands, and parse_operand throws on any it does not handle.
		/// </summary>
		static bool is_operator()
		{
			byte B = (byte)stream.ReadByte();
			stream.Seek(-1, SeekOrigin.Current);

			return B < 28;
		}

		/// <summary>
		/// Reads OffSize bytes as a big-endian number. For example, 0x01 0x2C with size 2 gives
		/// 300.
		/// </summary>
		static long read_offset(int OffSize)
		{
			long Value = 0;
			for (int i = 0; i < OffSize; i++)
			{
				Value = 256 * Value + stream.ReadByte();
			}
			return Value;
		}

		/// <summary>
		/// Reads from the current position to the end of the stream. Operands gather until an
		/// operator, which takes them as its list. A repeated operator replaces the earlier list,
		/// and operands with no operator after them are dropped.
		/// </summary>
		public static CffDictionary ReadTopDict(Stream stream)
		{
			CffReader.stream = stream;
			CffDictionary Dict = new CffDictionary();

			int Start = (int)stream.Position;
			int Lenth = (int)(stream.Length - Start);
			List<Double> Operands = new List<Double>();
			while (Lenth + Start > stream.Position)
			{
				if (is_operator())
				{
					Dict[(CffConstants.DictKey)parse_operator()] = Operands;
                    Operands = new List<Double>();
				}
				else
				{
					Operands.Add(parse_operand());
				}
			}
			return Dict;
		}

		/// <summary>
		/// Element offsets are 1-based and counted from the byte just before the data. This is why
		/// the data address Start + 2 + (Count+1)*OffSize + offset has no separate +1 for the
		/// OffSize byte: the two cancel.
		/// </summary>
		public static CffIndex ReadIndex(Stream stream)
		{
			CffReader.stream = stream;
			CffIndex StreamList = new CffIndex();

			int Start = (int)stream.Position;

			int Count = (int)BigEndianReader.ReadUInt16(stream);

			// An empty index is only its 2-byte count, so the stream is left right after it.
			if (Count == 0) return StreamList;

			int OffSize = stream.ReadByte();

			if (OffSize < 0 || OffSize > 4) throw new Exception("Unknown CFF offsets format");

			long[] Offsets = new long[Count + 1];
			for (int j = 0; j < Count + 1; j++)
			{
				Offsets[j] = read_offset(OffSize);
				// Offsets must be at least 1 and must never decrease, so each element has a length
				// of zero or more.
				if (Offsets[j] < 1 || (j > 0 && Offsets[j] < Offsets[j - 1]))
					throw new Exception("Invalid CFF index offsets");
			}

			// Rejects an index whose last offset would reach past the end of the stream, before
			// any sub-stream is made.
			if (Start + 2 + (long)(Count + 1) * OffSize + Offsets[Count] > stream.Length)
				throw new Exception("Invalid CFF index offsets");

            // With Start 0, Count 2, OffSize 1 and offsets 1, 4, 9, the elements are 3 bytes at 6
            // and 5 bytes at 9.
            for (int j = 0; j < Count; j++)
                StreamList.Add(SubStream.Create(stream, (int)(Start + 2 + (Count + 1) * OffSize + Offsets[j]), (int)(Offsets[j + 1] - Offsets[j])));

			// Using the same example, the index ends at 0+9+2+3 = 14, where the next structure
			// begins. A position past the end is clamped to the stream length.
			long EndPosition = Start + Offsets[Count] + 2 + (Count + 1) * OffSize;
			if (EndPosition < stream.Length)
			{
				stream.Seek(EndPosition, SeekOrigin.Begin);
			}
			else
			{
				stream.Position = stream.Length;
			}
            return StreamList;
		}
	}
}
