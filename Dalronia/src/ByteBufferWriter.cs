/*
 * Writes numbers, strings, hex digits and raw bytes as single-byte characters into a byte array,
 * with length as the next write index. Each append first calls ReserveSpace with an upper bound of
 * what it will write, then stores through buffer[length++]. If space runs out, a BufferFull
 * subscriber is called instead of growing the array; with no subscriber the array is resized.
 * Doubles get digits + 1 fraction digits, and then trailing zeros and a bare point are trimmed.
 */
using System;

namespace Dalronia {
	internal class ByteBufferWriter {
        /// <summary>
        /// Lookup table indexed by a nibble value 0..15, used by the hex appenders.
        /// </summary>
        static readonly byte[] hex2 = new byte[] {
			48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 65, 66, 67, 68, 69, 70 };

		public delegate void BufferFullHandler(ByteBufferWriter writer);

        [Annotations.Inject]
		private byte[] buffer;

        /// <summary>
        /// Count of bytes written and index of the next write; only the first length bytes of
        /// Buffer are content.
        /// </summary>
        private int length;

        private BufferFullHandler bufferFull;

        private int decimalDigits = 2;

        /// <summary>
        /// Initializes a new instance of the ByteBufferWriter class.
        /// </summary>
        public ByteBufferWriter(int decimalDigits, int capacity) {
            this.decimalDigits = decimalDigits;
            this.buffer = new byte[capacity];
        }

		/// <summary>
		/// Add and remove use a compare-and-swap loop: if another thread replaced bufferFull
		/// between the read and the exchange, the combine or remove is retried so no subscription
		/// is lost.
		/// </summary>
		public event BufferFullHandler BufferFull {
			add {
				BufferFullHandler currentValue;
				BufferFullHandler newValue;
				do {
					currentValue = this.bufferFull;
					newValue = (BufferFullHandler)Delegate.Combine(currentValue, value);
				}
				while (System.Threading.Interlocked.CompareExchange(ref this.bufferFull, newValue, currentValue) != currentValue);
			}
			remove {
				BufferFullHandler currentValue;
				BufferFullHandler newValue;
				do {
					currentValue = this.bufferFull;
					newValue = (BufferFullHandler)Delegate.Remove(currentValue, value);
				}
				while (System.Threading.Interlocked.CompareExchange(ref this.bufferFull, newValue, currentValue) != currentValue);
			}
		}

        public int DecimalDigits {
            get {
                return decimalDigits; 
            }
            set {
                decimalDigits = value; 
            }
        }

        public byte[] Buffer {
            get { return buffer; }
        }

		/// <summary>
		/// With a subscriber the handler gets this writer and the array is not grown here;
		/// otherwise the new size is twice the need, e.g. length 100 and count 20 give 240 bytes.
		/// </summary>
		public void ReserveSpace(int count) {
			if (length + count > buffer.Length) {
				if (this.bufferFull != null) {
					// called user defined exporter handle
					this.bufferFull(this);
				} else {
                    Array.Resize<byte>(ref buffer, 2 * (length + count));
				}
			}
		}

		public void Append(double value) {
			Append(value, decimalDigits);
		}

        public int Length {
            get { return length; }
            set { length = value; }
        }

        public void Append(double value, int digits) {
			if (double.IsNaN(value)) throw new ArgumentException();

			// 14 + digits covers a sign, up to ten integer digits, the point and digits + 1
			// fraction digits.
			ReserveSpace(14 + digits);

			// Rounds to one extra place: 3.14159 with digits 2 becomes 3.142 and is written as
			// 3.142.
			value = Math.Round(value, digits + 1);

			if (value < 0.0) {
                buffer[this.length++] = (byte)'-';
				value = -value;
			}

			int count1 = 0;
			int integer = (int)value;
			// Adding 1e-6 lifts fractions that floating-point error leaves just under a digit
			// boundary before truncation; it also keeps the fraction positive for whole numbers,
			// so a point is written and trimmed later.
			value = value - integer + 1.0E-06;
			// Digits come out least significant first and are reversed in place below: 120 is
			// written 021, then flipped.
			while (integer > 0) {
                buffer[this.length++] = (byte)('0' + (integer % 10));
				++count1;
				integer /= 10;
			}
			if (count1 > 0) {
				for (int index = this.length - count1, index2 = this.length - 1;
					index < index2; ++index, --index2) {
					byte chTemp = buffer[index];
					buffer[index] = buffer[index2];
					buffer[index2] = chTemp;
				}
			}
			else {
                buffer[this.length++] = (byte)'0';
			}

			if (value > 0.0 && digits > 0) {
                buffer[this.length++] = (byte)'.';
				for (int index = 0; index < digits; ++index) {
					// value is not reduced by the digit taken, so integer grows (1, 14, ...) and %
					// 10 picks the newest digit; the final digit is rounded instead of truncated.
					value *= 10.0;
					integer = (int)value;
                    buffer[this.length++] = (byte)('0' + (integer % 10));
				}
				value *= 10.0;
				integer = (int)Math.Round(value);
                buffer[this.length++] = (byte)('0' + (integer % 10));

                // Drops trailing zeros, then the point if nothing follows it: 2.5 is first written
                // 2.500 and cut to 2.5, while 2.0 gives 2.000 and ends as 2.
                for (int i = this.length - 1; i >= 0; ) {
                    switch (buffer[i]) {
                        case 48: i--; break;
                        case 46: this.length = i; i = -1; break;
                        default: this.length = i + 1; i = -1; break;
                    }
                }
			}
		}

		public void Append(string value) {
            this.ReserveSpace(value.Length);
		    // In the checked context, casting a character above 255 to byte throws
		    // OverflowException instead of truncating.
		    checked {
		        int i = value.Length;
				for (int index = 0; index < i; index++) {
                    buffer[this.length++] = (byte)value[index];
				}
			}
		}

        /// <summary>
        /// Expects 0..255; writes the high nibble, then the low nibble, each through hex2.
        /// AppendHexWord does the same for four nibbles.
        /// </summary>
        public void AppendHexByte(int value) {
            ReserveSpace(2);
            buffer[this.length++] = hex2[value >> 4];
            buffer[this.length++] = hex2[value & 15];
        }

        public void AppendHexWord(int value) {
            ReserveSpace(4);
            buffer[this.length++] = hex2[value >> 12];
            buffer[this.length++] = hex2[(value >> 8) & 15];
            buffer[this.length++] = hex2[(value >> 4) & 15];
            buffer[this.length++] = hex2[value & 15];
        }

        public void Append(int value) {
            // 13 bytes hold a sign and the ten digits of any int.
            ReserveSpace(13);

            if (value < 0) {
                buffer[this.length++] = (byte)'-';
                value = -value;
            }

            int count1 = 0;
            while (value > 0) {
                buffer[this.length++] = (byte)('0' + (value % 10));
                ++count1;
                value /= 10;
            }
            if (count1 > 0) {
                for (int index = this.length - count1, index2 = this.length - 1;
                    index < index2; ++index, --index2) {
                    char chTemp = (char)buffer[index];
                    buffer[index] = buffer[index2];
                    buffer[index2] = (byte)chTemp;
                }
            }
            else {
                buffer[this.length++] = (byte)'0';
            }
        }

		public void Append(char value) {
            ReserveSpace(1);
            buffer[this.length++] = (byte)value;
        }

		public void Append(byte value) {
            ReserveSpace(1);
            buffer[this.length++] = value;
        }

	    public void Append(Drawing.AffineMatrix value) {
	        Append(value.M11);
            Append(' ');
	        Append(value.M12);
            Append(' ');
	        Append(value.M21);
            Append(' ');
	        Append(value.M22);
            Append(' ');
	        Append(value.OffsetX);
            Append(' ');
	        Append(value.OffsetY);
	    }

		public void Append(double[] values) {
			for (int index = 0; index < values.Length; ++index) {
				if (index > 0)
					Append(' ');
				Append(values[index]);
			}
		}

        public void Append(byte[] bytes) {
            ReserveSpace(bytes.Length);
            System.Buffer.BlockCopy(bytes, 0, buffer, this.length, bytes.Length);
            this.length += bytes.Length;
        }

        /// <summary>
        /// Copies format characters literally from position until a '{', then reads an integer
        /// index and requires a '}' right after it. It returns that index with position just past
        /// the '}', so the caller can write the argument and call again; at the end of the string
        /// it returns -1. A '{' not followed by an integer and '}' throws FormatException.
        /// Reserving the whole format length covers every literal copied in one call.
        /// </summary>
        public int ParseFormatItem(string format, ref int position) {
            if (format == null || position < 0 || position >= format.Length) return -1;
            ReserveSpace(format.Length);

			NumberReader.FormatIndexParser state = new NumberReader.FormatIndexParser(format);
			while (position < format.Length) {
				char ch = format[position];
                if (ch == '{') {
                    position++;
                    int index;
                    if (state.TryParseInt(ref position, out index)) {
                        if (format[position++] == '}') return index;
                    }
                    throw new FormatException();
                }

                this.buffer[this.length++] = (byte)ch;

				position++;
			}

			return -1;
		}
	}
}
