/*
 * Encodes written bytes as Ascii85 text. Each input byte is packed into a big-endian 32-bit group,
 * and every full group emits five characters. A partial group survives across Write calls in tuple
 * and pendingBytes. Flush emits that leftover and the closing marker, so it must be called once
 * after the last Write.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dalronia.Compression.Ascii85
{
	internal class Ascii85EncoderStream : BaseEncoderStream
	{
		private byte[] encodeBuffer;
		private long tuple;
		private byte pendingBytes;
		private byte groupSize = 4;

		private static int[] powersOf85 = new int[] { (int)Math.Pow(85, 4), (int)Math.Pow(85, 3), (int)Math.Pow(85, 2), (int)85, (int)1 };
		private static int[] powersOf256 = new int[] { (int)Math.Pow(256, 3), (int)Math.Pow(256, 2), (int)256, (int)1 };

		private int position;

		public Ascii85EncoderStream(Stream stream)
			: base(stream)
		{ }

		public override void Flush()
		{
			// A partial group of n bytes needs n+1 digits: with 2 pending bytes it writes 3
			// characters, and with none pending only the marker is written.
			int tailLength = pendingBytes > 0 ? pendingBytes + 1 : 0;
			OutputBuffer = new byte[tailLength + 2];
			for (int i = 0; i < tailLength; i++)
			{
				byte b = (byte)(tuple / powersOf85[i]);
				tuple -= (long)b * powersOf85[i];
				OutputBuffer[i] = (byte)(b + 33);
			}
			OutputBuffer[tailLength] = 126;
			OutputBuffer[tailLength + 1] = 62;

			InnerStream.Write(OutputBuffer, 0, OutputBuffer.Length);
			InnerStream.Flush();
		}

		private void EncodeTuple()
		{
			int i;
			byte c;

			// An all-zero full group becomes the single "z" shorthand instead of five digits.
			if (tuple == 0)
			{
				encodeBuffer[position++] = (byte)122;
				pendingBytes = 0;
				return;
			}

			for (i = 0; i < pendingBytes; i++)
			{
				c = (byte)(tuple / powersOf85[i]);
				tuple -= (long)c * powersOf85[i];
				encodeBuffer[position++] = (byte)(c + 33);
			}
			encodeBuffer[position++] = (byte)(tuple + 33);
			tuple = 0;
			pendingBytes = 0;
		}

		public override int Encode(byte[] buffer, int offset, int count)
		{
			position = 0;
			// Each 4 input bytes produce at most 5 characters, so count*2+4 always leaves room.
			encodeBuffer = new byte[count * 2 + 4];
			for (int i = 0; i < count; i++)
			{
				tuple += (long)powersOf256[pendingBytes++] * buffer[offset + i];
				if (pendingBytes == groupSize) EncodeTuple();
			}
			OutputBuffer = new byte[count * 2 + 4];
			encodeBuffer.CopyTo(OutputBuffer, 0);
			return position;
		}
	}
}
