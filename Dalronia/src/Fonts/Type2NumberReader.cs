/*
 * Decodes one charstring operand like the Type 1 reader, except that byte 255 introduces a 16.16
 * fixed-point value.
 */
using System;

namespace Dalronia.Fonts
{
	class Type2NumberReader : CharStringInterpreter
	{
		public Type2NumberReader(byte[] data, int offset, IStemMetrics provider)
			: base(data, offset, provider)
		{ }
        internal Type2NumberReader(byte[] data, int offset, CharStringInterpreter parent)
            : base(data, offset, parent) { }

		protected override double ReadNumber()
		{
			if (data[this.position] == 28)
			{
				this.position++;
				return (short)(((int)data[this.position++] << 8) | (int)data[this.position++]);
			}

			if ((data[this.position] >= 32) && (data[this.position] <= 246))
				return data[this.position++] - 139;

			if ((data[this.position] >= 247) && (data[this.position] <= 250))
				return ((data[this.position++] - 247) * 256) + data[this.position++] + 108;

			if ((data[this.position] >= 251) && (data[this.position] <= 254))
				return -(data[this.position++] - 251) * 256 - data[this.position++] - 108;

			if (data[this.position] == 255)
			{
                // The fixed value needs the marker plus four bytes; if these run past the data,
                // the position jumps to the end and 0 is returned.
                if (this.position + 4 >= data.Length)
                {
                    this.position = data.Length;
                    return 0;
                }
				// A signed integer part plus an unsigned fraction: 255, 0, 1, 128, 0 gives 1 +
				// 32768 / 65536 = 1.5, and an integer part of -2 with the same fraction gives
				// -1.5.
				int integerPart = (short)(data[this.position + 1] * 256 + data[this.position + 2]);
				this.position += 3;
				double value = integerPart;
				return value + (ushort)(data[this.position++] * 256 + data[this.position++]) / 65536.0;
			}

			throw new Exception("Incorrect Number format");
		}
	}
}
