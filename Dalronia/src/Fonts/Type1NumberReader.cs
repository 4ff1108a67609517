/*
 * Decodes one charstring operand at the current position, advancing past its bytes.
 */
using System;

namespace Dalronia.Fonts
{
	class Type1NumberReader : CharStringInterpreter
	{
		public Type1NumberReader(byte[] data, int offset, IStemMetrics provider)
			: base(data, offset, provider)
		{ }

        internal Type1NumberReader(byte[] data, int offset, CharStringInterpreter parent)
            : base(data, offset, parent) { }

		protected override double ReadNumber()
		{
			if (data[this.position] == 28)
			{
				this.position++;
				// Operands are evaluated left to right, so each position++ reads the following
				// byte in order.
				return (short)(((int)data[this.position++] << 8) | (int)data[this.position++]);
			}

			// The one-byte form covers -107..107, with 139 as 0. Lead bytes 247-250 and 251-254
			// take a second byte for ±108..±1131; e.g. 248, 10 gives 256 + 10 + 108 = 374.
			if ((data[this.position] >= 32) && (data[this.position] <= 246))
				return data[this.position++] - 139;

			if ((data[this.position] >= 247) && (data[this.position] <= 250))
				return ((data[this.position++] - 247) * 256) + data[this.position++] + 108;

			if ((data[this.position] >= 251) && (data[this.position] <= 254))
				return -(data[this.position++] - 251) * 256 - data[this.position++] - 108;

			if (data[this.position] == 255)
			{
				this.position++;
				return (data[this.position++] << 24) | (data[this.position++] << 16) | (data[this.position++] << 8) | data[this.position++];
			}

			throw new Exception("Incorrect Number format");
		}
	}
}
