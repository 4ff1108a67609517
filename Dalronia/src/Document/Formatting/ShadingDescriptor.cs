/*
 * Parses shading from either a 10-byte or a 2-byte form; any other length throws. The 10-byte form
 * holds foreground and background colours plus a 16-bit pattern. The 2-byte form packs two 5-bit
 * colour indexes and the pattern into one word. The parameterless constructor gives Auto colours
 * with a Clear pattern.
 */
namespace Document.Formatting
{
	using System;
	using System.Collections;
	using Document.Binary.Exceptions;
	using Document.Binary.Records;

	internal class ShadingDescriptor : Document.Binary.Records.StructureBase
	{
		/// <summary>
		/// Values run from 0 to 25 and from 35 to 62; the values 26 to 34 have no name.
		/// </summary>
		public enum ShadingPattern
		{
			Clear,

			Solid,

			Pattern2,

			Pattern3,

			Pattern4,

			Pattern5,

			Pattern6,

			Pattern7,

			Pattern8,

			Pattern9,

			Pattern10,

			Pattern11,

			Pattern12,

			Pattern13,

			Pattern14,

			Pattern15,

			Pattern16,

			Pattern17,

			Pattern18,

			Pattern19,

			Pattern20,

			Pattern21,

			Pattern22,

			Pattern23,

			Pattern24,

			Pattern25,

			Pattern35 = 35,

			Pattern36,

			Pattern37,

			Pattern38,

			Pattern39,

			Pattern40,

			Pattern41,

			Pattern42,

			Pattern43,

			Pattern44,

			Pattern45,

			Pattern46,

			Pattern47,

			Pattern48,

			Pattern49,

			Pattern50,

			Pattern51,

			Pattern52,

			Pattern53,

			Pattern54,

			Pattern55,

			Pattern56,

			Pattern57,

			Pattern58,

			Pattern59,

			Pattern60,

			Pattern61,

			Pattern62
		}

		public UInt32 ForeColor;

		public ShadingColor.ColorIndex ForePattern;

		public UInt32 BackColor;

		public ShadingColor.ColorIndex BackPattern;

		public ShadingDescriptor.ShadingPattern Pattern;

		public ShadingDescriptor()
		{
			this.SetDefaults();
		}

		public ShadingDescriptor(byte[] bytes)
		{
			if (bytes.Length == 10)
			{
				// Bytes 2, 1 and 0 are passed in that order, and byte 3 is not read; the
				// background colour below uses bytes 6, 5 and 4 in the same way.
				this.ForeColor = BitHelper.BitsToInt(new BitArray(new byte[]
				{
					bytes[2],
					bytes[1],
					bytes[0]
				}));
				this.BackColor = BitHelper.BitsToInt(new BitArray(new byte[]
				{
					bytes[6],
					bytes[5],
					bytes[4]
				}));
				// The cast does not validate the value, so unnamed values such as 30 stay as raw
				// numbers.
				this.Pattern = (ShadingDescriptor.ShadingPattern)BitConverter.ToUInt16(bytes, 8);
				return;
			}
			if (bytes.Length == 2)
			{
				ushort value = BitConverter.ToUInt16(bytes, 0);
				// e.g. 0x0C22 gives foreground 0x22 & 0x1F = 2, background (0x0C22 >> 5) & 0x1F =
				// 1, and pattern 0x0C22 >> 10 = 3.
				this.ForePattern = (ShadingColor.ColorIndex)(value & 0x1F);
				this.BackPattern = (ShadingColor.ColorIndex)((value >> 5) & 0x1F);
				this.Pattern = (ShadingDescriptor.ShadingPattern)(value >> 10);
				return;
			}
			throw new StructureParseException("SHD");
		}

		private void SetDefaults()
		{
			this.BackColor = 0u;
			this.ForeColor = 0u;
			this.BackPattern = ShadingColor.ColorIndex.Auto;
			this.ForePattern = ShadingColor.ColorIndex.Auto;
			this.Pattern = ShadingDescriptor.ShadingPattern.Clear;
		}

		public void Convert<T>(T visitor)
		{
			((Document.Binary.Records.IVisitor<ShadingDescriptor>)(object)visitor).Visit(this);
		}
	}
}
