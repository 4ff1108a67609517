/*
 * Represents a counter value paired with the style that formats it, together with the styles that
 * turn an integer into text. A style's indexer builds a Number whose text joins the prefix, the
 * formatted value of the number plus the style's offset, and the suffix. Subclasses supply decimal
 * with grouping and padding, Roman, letter, base-N, spelled-out and literal forms. AcceptsValue
 * reports per style whether a value is accepted. Equality and hashing compare offset, prefix,
 * suffix and each style's own settings, so styles can be matched or used as keys.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

namespace Dalronia.Publisher
{
	/// <summary>
	/// An immutable value holding its style, the raw value and the text produced when it was
	/// created.
	/// </summary>
	internal struct Number
	{
		readonly NumberStyle style;
		readonly string text;

		readonly int value;

		private Number(NumberStyle style, int value, string text)
		{
			this.style = style;
			this.value = value;
			this.text = text;
		}

		public NumberStyle Style
		{
			get { return this.style; }
		}

		public int Value
		{
			get { return value; }
		}

		public override string ToString()
		{
			// A number with null or empty text, including a default instance, prints as "#empty".
			if (!string.IsNullOrEmpty(this.text))
			{
				return this.text;
			}

			return "#empty";
		}

		/// <summary>
		/// Default style with offset 1 and no affixes, so Plain[0] gives "1" and Plain[4] gives
		/// "5".
		/// </summary>
		public static readonly DecimalStyle Plain = new DecimalStyle(1, null, null);

		/// <summary>
		/// Base of all styles: it holds the affixes and an offset that is added to every value
		/// before formatting. isPlain starts true and becomes false when a suffix is set or a
		/// subclass needs a non-default format.
		/// </summary>
		public abstract class NumberStyle : IEquatable<NumberStyle>
		{
				readonly string prefix;
				int offset;
				readonly string suffix;

				protected bool isPlain;

				internal NumberStyle(int offset, string prefix, string suffix)
				{
					this.offset = offset;
					this.prefix = prefix;
					this.suffix = suffix;

					this.isPlain = true;
					// Any non-empty suffix makes the style non-plain; a prefix alone does not.
					if (suffix != null && suffix != "")
					{
						this.isPlain = false;
					}
				}

				public Number this[int number]
				{
					get { return new Number(this, number, GetString(number)); }
				}
				public string Prefix
				{
					get { return prefix; }
				}
				public int Offset
				{
					get { return offset; }
					set { offset = value; }
				}
				public bool IsPlain
				{
					get { return isPlain; }
				}
				public string Suffix
				{
					get { return suffix; }
				}

				/// <summary>
				/// The offset-exact case of Equals(style, offsetDelta); null is never equal.
				/// </summary>
				public bool Equals(NumberStyle other)
				{
					return other != null && this.Equals(other, 0);
				}

				internal abstract string FormatValue(int number, object context);

				public string GetString(int number, object context)
				{
					// The offset is added before formatting: with offset 1, prefix "(" and suffix
					// ")", a decimal GetString(2) gives "(3)".
					return String.Format("{0}{1}{2}", this.Prefix, FormatValue(number + offset, context), Suffix);
				}

				public string GetString(int number)
				{
					return GetString(number, null);
				}

				internal abstract bool AcceptsValue(int value);

				/// <summary>
				/// Equal when this offset plus offsetDelta equals the other's offset and prefix,
				/// suffix and plainness all match; subclasses check their own fields after calling
				/// this. Example: offsets 1 and 3 match with offsetDelta 2.
				/// </summary>
				public virtual bool Equals([Dalronia.Annotations.InjectAttribute] NumberStyle style, int offsetDelta)
				{
					if (this.Offset + offsetDelta != style.Offset)
					{
						return false;
					}

					if (!CommonUtilities.Equals<string>(Prefix, style.Prefix))
					{
						return false;
					}

					if (!CommonUtilities.Equals<string>(Suffix, style.Suffix))
					{
						return false;
					}

					if (style.isPlain != this.isPlain)
					{
						return false;
					}

					return true;
				}

				public override bool Equals(object obj)
				{
					return this.Equals(obj as NumberStyle);
				}

				public override int GetHashCode()
				{
					// Combines offset, prefix and suffix with multiplier 359; isPlain is not
					// hashed, though Equals still compares it.
					int hash = this.Offset;

					hash = hash * 359 + (Prefix == null ? 0 : Prefix.GetHashCode());

					hash = hash * 359 + (Suffix == null ? 0 : Suffix.GetHashCode());

					return hash;
				}
		}

		/// <summary>
		/// Formats with a .NET custom numeric pattern and a private NumberFormatInfo when grouping,
		/// padding or native digits are requested; otherwise it uses the shared default info.
		/// </summary>
		public class DecimalStyle : NumberStyle
		{
			static readonly NumberFormatInfo defaultInfo = new NumberFormatInfo();

			readonly string format;

			readonly NumberFormatInfo info;

			public DecimalStyle(int offset, string prefix, string suffix)
				: base(offset, prefix, suffix)
			{
				this.info = defaultInfo;

				this.format = "#";
			}

			/// <summary>
			/// A positive group size or minimum digit count gives a private info and a pattern from
			/// BuildFormat; in the else branch format stays null, which ToString treats as the
			/// general format.
			/// </summary>
			public DecimalStyle(int offset, string prefix, string suffix, int groupSize, string groupSeparator, int minDigits) : base(offset, prefix, suffix)
			{
				if (groupSize > 0 || minDigits > 0)
				{
					this.info = new NumberFormatInfo();
					this.info.NumberGroupSizes = new int[] { groupSize };
					this.info.NumberGroupSeparator = groupSeparator;

					this.format = BuildFormat(minDigits);

					this.isPlain = false;
				}
				else
				{
					this.info = defaultInfo;
				}
			}

			/// <summary>
			/// Same as the overload above, except that supplied native digits also force a private
			/// info.
			/// </summary>
			public DecimalStyle(int offset, string prefix, string suffix, int groupSize, string groupSeparator, int minDigits, string[] nativeDigits)
				: base(offset, prefix, suffix)
			{
				if (groupSize > 0 || minDigits > 0 || nativeDigits != null)
				{
					this.info = new NumberFormatInfo();
					this.info.NumberGroupSizes = new int[] { groupSize };
					this.info.NumberGroupSeparator = groupSeparator;

					if (nativeDigits != null)
					{
						this.info.NativeDigits = nativeDigits;
					}

					this.format = BuildFormat(minDigits);
					this.isPlain = false;
				}
				else
				{
					this.info = defaultInfo;
				}
			}

			/// <summary>
			/// Builds a pattern of minDigits zeros, inserting a comma each time the running count
			/// reaches the group size, then passes it through CommonUtilities.Invert. Example:
			/// minDigits 5 with group size 3 builds "000,00" before that call. A minDigits of 0 or
			/// 1 gives "#", with no padding.
			/// </summary>
			string BuildFormat(int minDigits)
			{
				if (minDigits <= 1)
				{
					return "#";
				}

				this.isPlain = false;

				StringBuilder builder = new StringBuilder();
				builder.Append('0');

				int group = 0;
				int count = 1;

				for (int i = 1; i < minDigits; i++)
				{
					// The constructors always set a one-entry group array, so group wraps back to
					// 0 after each separator.
					if (group < this.info.NumberGroupSizes.Length)
					{
						if (count >= this.info.NumberGroupSizes[group])
						{
							group++;
							count = 0;
							builder.Append(',');

							if (group == this.info.NumberGroupSizes.Length)
							{
								group = 0;
							}
						}
						builder.Append('0');
						count++;
					}
					else
					{
						builder.Append('0');
					}
				}

				return CommonUtilities.Invert(builder).ToString();
			}

			/// <summary>
			/// The "#" pattern prints nothing for zero, so zero is returned as "0" explicitly.
			/// </summary>
			internal override string FormatValue(int number, object context)
			{
				if (number == 0 && this.format == "#")
				{
					return "0";
				}

				return number.ToString(this.format, this.info);
			}

			/// <summary>
			/// Plain styles accept every value. Otherwise a value is refused when the native digits
			/// differ from the defaults, or when the shifted value formats with a leading zero
			/// because padding took effect. With a group separator set, it is also refused when the
			/// formatted text is longer than the first group size. Example: minDigits 3 and a
			/// shifted value of 7 give "007", which is refused.
			/// </summary>
			internal override bool AcceptsValue(int value)
			{
				if (isPlain)
				{
					return true;
				}

				int i;

				for (i = 0; i < this.info.NativeDigits.Length; i++)
				{
					if (!this.info.NativeDigits[i].Equals(defaultInfo.NativeDigits[i]))
					{
						return false;
					}
				}

				int shifted = value + Offset;

				if (shifted.ToString(this.format, this.info).StartsWith("0", StringComparison.Ordinal))
				{
					return false;
				}

				if (this.info.NumberGroupSeparator != null)
				{
					if ((value + Offset).ToString(this.format, this.info).Length > this.info.NumberGroupSizes[0])
					{
						return false;
					}
				}

				return true;
			}

			public override bool Equals([Dalronia.Annotations.InjectAttribute] NumberStyle style, int offsetDelta)
			{
				DecimalStyle other = style as DecimalStyle;

				if (other == null)
				{
					return false;
				}

				if (!base.Equals(other, offsetDelta))
				{
					return false;
				}

				// Sharing one info object means equal; otherwise grouping, separator, digits
				// and pattern are compared.
				if (!object.ReferenceEquals(info, other.info))
				{
					if (!object.Equals(format, other.format))
					{
						return false;
					}

					if (!CommonUtilities.Equals<int>(info.NumberGroupSizes, other.info.NumberGroupSizes))
					{
						return false;
					}

					if (!object.Equals(info.NumberGroupSeparator, other.info.NumberGroupSeparator))
					{
						return false;
					}

					if (!CommonUtilities.Equals<string>(info.NativeDigits, other.info.NativeDigits))
					{
						return false;
					}
				}

				return true;
			}

			/// <summary>
			/// The shared default info adds nothing; a private info adds group sizes, separator and
			/// native digits, the same settings Equals compares.
			/// </summary>
			public override int GetHashCode()
			{
				int hash = base.GetHashCode();

				if (!object.ReferenceEquals(info, defaultInfo))
				{
					hash = hash * 359 + (info.NumberGroupSizes == null ? 0 : CommonUtilities.GetHashCode<int>(info.NumberGroupSizes));
					hash = hash * 359 + (info.NumberGroupSeparator == null ? 0 : info.NumberGroupSeparator.GetHashCode());
					hash = hash * 359 + (info.NativeDigits == null ? 0 : CommonUtilities.GetHashCode<string>(info.NativeDigits));
				}

				return hash;
			}
		}

		/// <summary>
		/// Greedy Roman numerals: the largest table value that fits is written repeatedly,
		/// including subtractive pairs such as "cm" and "iv".
		/// </summary>
		public class RomanStyle : NumberStyle
		{
			readonly int[] values = new int[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
			readonly string[] lowerNumerals = new string[] { "m", "cm", "d", "cd", "c", "xc", "l", "xl", "x", "ix", "v", "iv", "i" };
			readonly string[] upperNumerals = new string[] { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

			readonly bool uppercase;

			public RomanStyle(int offset, string prefix, string suffix, bool uppercase)
				: base(offset, prefix, suffix)
			{
				this.uppercase = uppercase;
			}

			public bool IsUppercase
			{
				get { return uppercase; }
			}

			internal override string FormatValue(int number, object context)
			{
				// Only 1 to 4999 can be written, and anything else throws. Example: 1994 takes M,
				// CM, XC and IV to give "MCMXCIV".
				if (number >= 5000 || number < 1)
				{
					throw new InvalidOperationException();
				}

				StringBuilder builder = new StringBuilder();

				int i = 0;

				while (number != 0)
				{
					if (number >= values[i])
					{
						if (uppercase)
						{
							builder.Append(upperNumerals[i]);
						}
						else
						{
							builder.Append(lowerNumerals[i]);
						}

						number -= values[i];
					}
					else
					{
						i++;
					}
				}

				return builder.ToString();
			}

			public override bool Equals(NumberStyle style, int offsetDelta)
			{
				RomanStyle other = style as RomanStyle;

				if (other == null)
				{
					return false;
				}

				if (!base.Equals(other, offsetDelta))
				{
					return false;
				}

				if (other.uppercase != this.uppercase)
				{
					return false;
				}

				return true;
			}

			public override int GetHashCode()
			{
				return base.GetHashCode() * 359 + uppercase.GetHashCode();
			}

			internal override bool AcceptsValue(int value)
			{
				return true;
			}
		}

		public class RepeatedLetterStyle : NumberStyle
		{
			readonly string alphabet;

			readonly bool standardAlphabet;
			readonly bool uppercase;

			public RepeatedLetterStyle(int offset, string prefix, string suffix, string alphabet) : base(offset, prefix, suffix)
			{
				this.alphabet = alphabet;

				this.uppercase = false;

				// Only the exact lowercase or uppercase English alphabets count as standard; any
				// other alphabet makes the style non-plain.
				if (alphabet == "abcdefghijklmnopqrstuvwxyz")
				{
					this.standardAlphabet = true;
				}
				else if (alphabet == "ABCDEFGHIJKLMNOPQRSTUVWXYZ")
				{
					this.standardAlphabet = true;
					this.uppercase = true;
				}
				else
				{
					this.isPlain = false;
				}
			}

			public bool IsUppercase
			{
				get { return uppercase; }
			}

			public bool IsStandardAlphabet
			{
				get { return standardAlphabet; }
			}

			internal override string FormatValue(int number, object context)
			{
				StringBuilder builder = new StringBuilder();

				// Zero has no letter form and throws.
				if (number == 0)
				{
					throw new InvalidOperationException();
				}

				int length = alphabet.Length;

				// Index is the place in the alphabet; the char is taken from the alphabet string.
				int index = (number - 1) % length;
				char letter = alphabet[index];

				// Repeats (number - index - 1) / length + 1 times, so with 26 letters 1 to 26 give
				// one letter and 27 gives "aa".
				for (int repeat = (number - index - 1) / length, i = 0; i < repeat + 1; i++)
				{
					builder.Append(letter);
				}

				return builder.ToString();
			}

			internal override bool AcceptsValue(int value)
			{
				return true;
			}

			public override bool Equals(NumberStyle style, int offsetDelta)
			{
				RepeatedLetterStyle other = style as RepeatedLetterStyle;

				if (other == null)
				{
					return false;
				}

				if (!base.Equals(other, offsetDelta))
				{
					return false;
				}

				if (other.IsStandardAlphabet != this.IsStandardAlphabet)
				{
					return false;
				}

				if (other.alphabet != this.alphabet)
				{
					return false;
				}

				return true;
			}

			public override int GetHashCode()
			{
				int hash = base.GetHashCode();

				hash = hash * 359 + IsStandardAlphabet.GetHashCode();
				return hash * 359 + alphabet.GetHashCode();
			}
		}

		/// <summary>
		/// Same rules and output as RepeatedLetterStyle: with 26 letters, 28 gives "bb".
		/// </summary>
		public class LetterStyle : NumberStyle
		{
			readonly string alphabet;

			readonly bool standardAlphabet;
			readonly bool uppercase;

			public LetterStyle(int offset, string prefix, string suffix, string alphabet) : base(offset, prefix, suffix)
			{
				this.alphabet = alphabet;

				this.uppercase = false;

				if (alphabet == "abcdefghijklmnopqrstuvwxyz")
				{
					this.standardAlphabet = true;
				}
				else if (alphabet == "ABCDEFGHIJKLMNOPQRSTUVWXYZ")
				{
					this.standardAlphabet = true;
					this.uppercase = true;
				}
				else
				{
					this.isPlain = false;
				}
			}

			public bool IsUppercase
			{
				get { return uppercase; }
			}

			public bool IsStandardAlphabet
			{
				get { return standardAlphabet; }
			}

			internal override string FormatValue(int number, object context)
			{
				StringBuilder builder = new StringBuilder();

				if (number == 0)
				{
					throw new InvalidOperationException();
				}

				int length = alphabet.Length;

				int index = (number - 1) % length;
				// Letters are taken from the alphabet by index.
				char letter = alphabet[index];

				for (int repeat = (number - index - 1) / length, i = 0; i < repeat + 1; i++)
				{
					builder.Append(letter);
				}

				return builder.ToString();
			}

			internal override bool AcceptsValue(int value)
			{
				return true;
			}

			public override bool Equals(NumberStyle style, int offsetDelta)
			{
				LetterStyle other = style as LetterStyle;

				if (other == null)
				{
					return false;
				}

				if (!base.Equals(other, offsetDelta))
				{
					return false;
				}

				if (other.IsStandardAlphabet != this.IsStandardAlphabet)
				{
					return false;
				}

				if (other.alphabet != this.alphabet)
				{
					return false;
				}

				return true;
			}

			public override int GetHashCode()
			{
				int hash = base.GetHashCode();

				hash = hash * 359 + IsStandardAlphabet.GetHashCode();
				return hash * 359 + alphabet.GetHashCode();
			}
		}

		/// <summary>
		/// Positional base-N, where the alphabet's length is the radix and its first letter is
		/// digit zero.
		/// </summary>
		public class BaseNStyle : NumberStyle
		{
			readonly string alphabet;

			readonly bool standardAlphabet;
			readonly bool uppercase;

			/// <summary>
			/// A scratch list reused by every FormatValue call and cleared at the start of each
			/// one.
			/// </summary>
			readonly List<int> digits = new List<int>(3);

			public BaseNStyle(int offset, string prefix, string suffix, string alphabet) : base(offset, prefix, suffix)
			{
				this.alphabet = alphabet;

				this.uppercase = false;

				if (alphabet == "abcdefghijklmnopqrstuvwxyz")
				{
					this.standardAlphabet = true;
				}
				else if (alphabet == "ABCDEFGHIJKLMNOPQRSTUVWXYZ")
				{
					this.standardAlphabet = true;
					this.uppercase = true;
				}
				else
				{
					this.isPlain = false;
				}
			}

			public bool IsUppercase
			{
				get { return uppercase; }
			}

			public bool IsStandardAlphabet
			{
				get { return standardAlphabet; }
			}

			internal override string FormatValue(int number, object context)
			{
				// The offset is subtracted again here, so the digits come from the number given to
				// GetString. Example: offset 1 and GetString(27) with 26 letters: 28 arrives, 27
				// remains, and digits 1 and 1 give "bb".
				number -= Offset;

				StringBuilder builder = new StringBuilder();

				if (number < 0)
				{
					throw new InvalidOperationException();
				}

				int radix = alphabet.Length;

				digits.Clear();

				// Zero still yields one digit, the alphabet's first letter.
				if (number == 0)
				{
					digits.Add(0);
				}
				else
				{
					while (number > 0)
					{
						digits.Add(number % radix);
						number /= radix;
					}
				}

				for (int i = digits.Count - 1; i >= 0; i--)
				{
					builder.Append(alphabet[digits[i]]);
				}

				return builder.ToString();
			}

			internal override bool AcceptsValue(int value)
			{
				return true;
			}

			public override bool Equals(NumberStyle style, int offsetDelta)
			{
				BaseNStyle other = style as BaseNStyle;

				if (other == null)
				{
					return false;
				}

				if (!base.Equals(other, offsetDelta))
				{
					return false;
				}

				if (other.IsStandardAlphabet != this.IsStandardAlphabet)
				{
					return false;
				}

				if (other.alphabet != this.alphabet)
				{
					return false;
				}

				return true;
			}

			public override int GetHashCode()
			{
				int hash = base.GetHashCode();

				hash = hash * 359 + IsStandardAlphabet.GetHashCode();
				return hash * 359 + alphabet.GetHashCode();
			}
		}

		/// <summary>
		/// Spells the value through a resolver chosen by the language string passed as context;
		/// without a string it falls back to plain decimal digits.
		/// </summary>
		public class WordStyle : NumberStyle
		{
			public WordStyle(int offset, string prefix, string suffix) : base(offset, prefix, suffix)
			{
			}

			internal override string FormatValue(int number, object context)
			{
				string language = context as string;

				if (language == null)
				{
					return number.ToString();
				}

				ITextResolver resolver = GetResolver(language);

				return resolver.ResolveText(number);
			}

			ITextResolver GetResolver(string language)
			{
				// Spanish codes, matched case-insensitively, get SpanishOrdinals; every other
				// language gets OrdinalNameTable.
				switch (language.ToLower())
				{
					case "es":
					case "es-trad":
						return new SpanishOrdinals();

					default:
						return new OrdinalNameTable();
				}
			}

			internal override bool AcceptsValue(int value)
			{
				return false;
			}
		}

		/// <summary>
		/// Ignores the value and returns the fixed text between the affixes.
		/// </summary>
		public class LiteralStyle : NumberStyle
		{
			readonly string text;

			public LiteralStyle(int offset, string prefix, string suffix, string text) : base(offset, prefix, suffix)
			{
				this.text = text;
			}

			internal override string FormatValue(int number, object context)
			{
				return text;
			}

			internal override bool AcceptsValue(int value)
			{
				return false;
			}
		}
	}
}
