using System;

namespace Dalronia {
	/// <summary>
	/// String or sequences of characters used by lexer
	/// </summary>
	internal abstract class NumberReader {
		/// <summary>
		/// Shared by ToLowerCase and ToLowerCaseRange, which clear and refill it on every call, so
		/// two calls on one instance must not overlap across threads.
		/// </summary>
		private System.Text.StringBuilder lowerBuffer = new System.Text.StringBuilder();

		protected NumberReader() {
		}

		internal abstract char CharAt(int index);

		abstract public int GetHashCode<T>(Dalronia.Collections.StringSegmentTable<T> table, int start, int length);

		abstract public int SearchWith<T>(Dalronia.Collections.StringSegmentTable<T> table, int start, int length, int hash);

		/// <summary>
		/// sourceIndex is relative to this view; slices add their offset before copying.
		/// </summary>
		abstract public void CopyTo(int sourceIndex, char[] destination, int destinationIndex, int count);

		/// <returns>Total length of this string</returns>
		abstract public int Length {
			get;
		}

		/// <summary>
		/// producing <see cref="Tag"/> out of this string using specified table
		/// </summary>
		/// <param name="table">Lexer's table</param>
		/// <param name="start">Start index of tag name search</param>
		/// <param name="length">Max length of tag name</param>
		/// <returns>Tag object corresponding to the found tag</returns>
		abstract public Tag ToTag(Dalronia.Collections.TagTable table, int start, int length);

		abstract public string ToString(int start, int length);
		abstract public int IndexOfOrLast(char value, int startIndex);
		abstract public int IndexOf(char value, int startIndex);

		abstract public NumberReader Substring(int start, int length);

		abstract public NumberReader Trim();

		/// <summary>
		/// Implicit conversion from string to <see cref="NumberReader"/> object
		/// </summary>
		/// <param name="text">String to convert</param>
		/// <returns><see cref="NumberReader"/> object</returns>
		public static implicit operator NumberReader(string text) {
			// Every string converts to a whole-string view. A null string gives a view with null
			// text, which IsNullOrEmpty treats as empty.
			return new FormatIndexParser(text);
		}

		public static NumberReader Create(string text) {
			return new FormatIndexParser(text);
		}

		public static NumberReader Create(string text, int start, int length) {
			return new StringSlice(text, start, length);
		}

		public static NumberReader Create(System.Text.StringBuilder text) {
			// The slice covers the builder's length at this moment, so later appends stay outside
			// it. Edits inside the range show through, because the builder is read directly.
			return new BuilderSlice(text, 0, text.Length);
		}

		/// <summary>
		/// Character at specified index
		/// </summary>
		virtual public char this[int index] {
			get {
				// Out-of-range reads yield '\0' instead of throwing, so the scanners below can
				// stop at the end of text without their own bounds checks. A real '\0' in the text
				// therefore looks like the end.
				if (index < 0 || index >= Length) {
					return '\0';
				}
				return CharAt(index);
			}
		}

		/// <summary>
		/// Faster version of <see cref="ToLower"/>
		/// </summary>
		/// <returns>String converted to low case</returns>
		virtual public string ToLowerCase() {
			lowerBuffer.Remove(0, lowerBuffer.Length);
			for (int i = 0; i < Length; i++) {
				// Char.ToLower without a culture argument uses the current culture.
				lowerBuffer.Append(Char.ToLower(CharAt(i)));
			}
			return lowerBuffer.ToString();
		}

		virtual public string ToLowerCaseRange(int start, int length) {
			// start equal to Length with length 0 passes and gives an empty string.
			if (start > Length) {
				throw new System.ArgumentException("start");
			}
			if (Length - start < length) {
				throw new System.ArgumentException("length");
			}
			lowerBuffer.Remove(0, lowerBuffer.Length);
			for (int i = start; i < start+length; i++) {
				lowerBuffer.Append(Char.ToLower(CharAt(i)));
			}
			return lowerBuffer.ToString();
		}

		/// <param name="value">String line or <c>null</c></param>
		/// <returns>True if string line is null or Length is 0</returns>
		static public bool IsNullOrEmpty(NumberReader value) {
			if (value == null) {
				return true;
			}
			FormatIndexParser buffer = value as FormatIndexParser;
			// Checked before Length, because a view built with the parameterless constructor has
			// null text and Length would dereference it.
			if (buffer != null && buffer.text == null) {
				return true;
			}
			return (value.Length == 0);
		}

		/// <summary>
		/// Skip all whitespace characters from the specified position
		/// </summary>
		/// <param name="position">
		/// Position to start checking from and previous position returned upon false
		/// Text Position after skip of whitespaces
		/// </param>
		/// <returns>True if position <c>position</c> is valid, false otherwise</returns>
		virtual public bool SkipWhitespace(ref int position) {
			// On false, position is left at Length when it started inside the text, or unchanged
			// when it was already past the end.
			int length = Length;
			while (position < length && System.Char.IsWhiteSpace(CharAt(position))) {
				position++;
			}
			if (position >= length) {
				return false;
			}
			return true;
		}

		public int CountIdentifierChars(int position) {
			int length = Length;
			if (position >= length || position < 0) {
				return 0;
			}

			int end;
			bool first = true;

			// The first character must be a letter, a letter number or '_'. '-', '.', digits,
			// modifier letters and marks may only follow. Example: "a-1 b" at 0 gives 3, and "1a"
			// gives 0.
			for (end = position; end < length && IsIdentifierChar(CharAt(end), first); end++, first = false) {
			}
			return end - position;
		}

		
		private static bool IsIdentifierChar(char c, bool isFirst) {
			switch (c) {
				case '-':
				case '.':
					return !isFirst;
				case '_':
					return true;
				default:
					switch (System.Char.GetUnicodeCategory(c)) {
						case System.Globalization.UnicodeCategory.UppercaseLetter:
						case System.Globalization.UnicodeCategory.LowercaseLetter:
						case System.Globalization.UnicodeCategory.TitlecaseLetter:
						case System.Globalization.UnicodeCategory.OtherLetter:
						case System.Globalization.UnicodeCategory.LetterNumber:
							return true;
						case System.Globalization.UnicodeCategory.ModifierLetter:
						case System.Globalization.UnicodeCategory.NonSpacingMark:
						case System.Globalization.UnicodeCategory.SpacingCombiningMark:
						case System.Globalization.UnicodeCategory.EnclosingMark:
						case System.Globalization.UnicodeCategory.DecimalDigitNumber:
							return !isFirst;
						default:
							return false;
					}
			}
		}

		/// <summary>
		/// Reading double type number from this string
		/// </summary>
		/// <param name="position">
		/// Start index of number search (skipping whitespaces and
		/// incrementing by number's length (if found))
		/// </param>
		/// <param name="result">Found number</param>
		/// <returns>False if number not found or start is invalid, true otherwise</returns>
		public bool TryParseDouble(ref int position, out double result) {
			result = Double.NaN;
			bool found = false;
			// States: 1 start, 2 after sign, 3 integer digits, 5 fraction digits, 6 after 'e', 7
			// after exponent sign, 8 exponent digits, 9 stop.
			byte state = 1;
			double mantissa = 0;
			int divisor = 10;
			int sign = 1;
			int exponentSign = 1;
			int exponent = 0;
			// Captured before whitespace is skipped, so when the scan finds no digit, position
			// goes back to where it was on entry.
			int lastDigit = position;
			if (!SkipWhitespace(ref position)) {
				//no any number found
				return false;
			}
			while (true) {
				// Past the end the indexer returns '\0', which falls to the default case and stops
				// the loop.
				char c = this[position];
				switch (c) {
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						found = true;
						switch (state) {
							case 1:
							case 2:
								state = 3;
								mantissa = mantissa * 10 + c - '0';
								lastDigit = position;
								break;
							case 3:
								mantissa = mantissa * 10 + c - '0';
								lastDigit = position;
								break;
							case 4:
							case 5:
								state = 5;
								// Each fraction digit is scaled by the next power of ten: for
								// "1.25", the 2 adds 0.2 and the 5 adds 0.05.
								mantissa += (c - '0') / (double) divisor;
								divisor *= 10;
								lastDigit = position;
								break;
							case 6:
							case 7:
							case 8:
								state = 8;
								exponent = exponent * 10 + c - '0';
								lastDigit = position;
								break;
							default:
								throw new System.Exception();
						}
						break;

					case '+':
						switch (state) {
							case 1:
								state = 2;
								break;
							case 6:
								state = 7;
								break;
							default:
								state = 9;
								break;
						}
						break;

					case '-':
						switch (state) {
							case 1:
								state = 2;
								sign = -1;
								break;
							case 6:
								state = 7;
								exponentSign = -1;
								break;
							default:
								state = 9;
								break;
						}
						break;

					case '.':
						switch (state) {
							case 1:
							case 2:
							case 3:
								// A leading '.' is accepted, so ".5" and "-.5" parse as 0.5 and
								// -0.5.
								state = 5;
								break;
							default:
								state = 9;
								break;
						}
						break;

					case 'E':
					case 'e':
						// 'e' only counts after a digit or a '.', so "e5" stops at once with
						// nothing found.
						if (state == 3 || state == 5) {
							state = 6;
						} else {
							state = 9;
						}
						break;

					default:
						// the end
						state = 9;
						break;
				}
				if (state == 9) {
					break;
				}
				position++;
			}
			// position lands one past the last digit read. Characters that did not complete the
			// number, such as the 'e' in "12e" or the '.' in "3.", are left unread.
			position = lastDigit;
			if (!found) {
				return false;
			}
			position++;
			// Example: "-1.5e2" gives mantissa 1.5, sign -1 and exponent 2, so the result is -150.
			// An exponent of 0 skips Math.Pow and returns the signed mantissa.
			if (exponent > 0) {
				result = sign * mantissa * System.Math.Pow(10f, exponent*exponentSign);
			}else {
				result = sign * mantissa;
			}
			return true;
		}

		/// <summary>
		/// Reading int type number from this string
		/// </summary>
		/// <param name="position">
		/// Start index of number search (skipping whitespaces and
		/// incrementing by number's length (if found))
		/// </param>
		/// <param name="result">Found number</param>
		/// <returns>False if number not found or start is invalid, true otherwise</returns>
		public bool TryParseInt(ref int position, out int result) {
			// States: 0 start, 1 after sign, 2 digits, 3 stop. A sign is taken only as the first
			// character, so "3-4" reads 3, and "+-3" fails at the second sign.
			byte state = 0;
			result = 0;
			int sign = 1;
			bool found = false;
			// Restored when no digit follows the whitespace, so a failed read there leaves the
			// caller's position as it was.
			int startPosition = position;
			if (!SkipWhitespace(ref position)) {
				//no any number found
				return false;
			}
			while (true) {
				char c = this[position];
				switch (c) {
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						found = true;
						state = 2;
						result = result*10 + c - '0';
						break;

					case '+':
						if (state == 0) {
							state = 1;
						}else {
							state = 3;
						}
						break;

					case '-':
						if (state == 0) {
							state = 1;
							sign = -1;
						}else {
							state = 3;
						}
						break;

					default:
						state = 3;
						break;
				}
				if (state == 3) {
					break;
				}
				// On success position ends on the first character after the digits.
				position++;
			}
			if (!found) {
				position = startPosition;
				return false;
			}
			// The sign is applied last: "-42" accumulates 42, then gives -42.
			result *= sign;
			return true;
		}

		/// <summary>
		/// Reading specified char literal form this string
		/// </summary>
		/// <param name="ch">Character to read</param>
		/// <param name="position">
		/// Start index of character search (skipping whitespaces and
		/// incrementing by character's length (if found))
		/// </param>
		/// <returns>False if start is invalid, true otherwise</returns>
		public bool TrySkipOptional(char ch, ref int position) {
			// Returns true whether or not ch is present. It returns false only when the text runs
			// out, including right after consuming ch: in "a," from 1 with ',', position becomes 2
			// and the result is false.
			if (!SkipWhitespace(ref position)) {
				return false;
			}
			if (this[position] == ch) {
				position++;
				return SkipWhitespace(ref position);
			}
			return true;
		}

		/// <summary>
		/// Reading specified char literal form this string
		/// </summary>
		/// <param name="ch">Character to read</param>
		/// <param name="position">
		/// Start index of character search (skipping whitespaces and
		/// incrementing by character's length (if found))
		/// </param>
		/// <returns>False if character not found or start is invalid, true otherwise</returns>
		public bool TryExpectChar(char ch, ref int position) {
			// Unlike TrySkipOptional, a missing ch also gives false. A matched ch that ends the
			// text gives false with position already past it.
			if (!SkipWhitespace(ref position)) {
				return false;
			}
			if (this[position] == ch) {
				position++;
				return SkipWhitespace(ref position);
			}
			return false;
		}

		/// <summary>
		/// Skip a block of character enclosed into specified char literal
		/// </summary>
		/// <param name="quote">Enclosing block character</param>
		/// <param name="position">
		/// Start index of block to read
		/// </param>
		/// <returns>
		/// Number of characters skipped or 0 if no enclosed block were found
		/// </returns>
		public int QuotedLength(char quote, int position) {
			// The end of text shows up as the indexer's '\0'. Example: "'ab'x" at 0 with quote
			// '\'' gives 4, counting both quotes. An unclosed block gives 0.
			if (this[position] == quote) {
				int i;
				for ( i = 1; this[position+i] != quote && this[position+i] != '\0'; i++) {
				}
				if (this[position+i] == quote) {
					return i+1;
				}
			}
			return 0;
		}

		public int ReadHexDigit(ref int position) {
			// Position advances only on a hex digit. Otherwise -1 is returned and position stays.
			// Both 'c' and 'C' give 12.
			char c = this[position];
			switch (c) {
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					position++;
					return c - '0';
				case 'a':
				case 'b':
				case 'c':
				case 'd':
				case 'e':
				case 'f':
					position++;
					return 10 + (c - 'a');
				case 'A':
				case 'B':
				case 'C':
				case 'D':
				case 'E':
				case 'F':
					position++;
					return 10 + (c - 'A');
				default:
					return -1;
			}
		}

		/// <summary>
		/// Compare this line with specified beginning at specified position
		/// </summary>
		/// <param name="prefix">Line to compare with chars of this line</param>
		/// <param name="position">Start index in this string to compare with</param>
		/// <returns>True if specified line begins this string at specified position</returns>
		public bool StartsWith(string prefix, int position) {
			if (prefix == null) {
				throw new System.ArgumentNullException("arg");
			}
			// The length check keeps the loop inside the text, where the indexer's '\0' for
			// out-of-range reads could otherwise match a '\0' in prefix.
			if (prefix.Length + position > Length) {
				return false;
			}
			for (int i = 0; i < prefix.Length; i++) {
				if (this[position + i] != prefix[i]) {
					return false;
				}
			}
			return true;
		}

		#region System.Object implementation : Equals, GetHashCode

		public override bool Equals(object obj) {
			// Compares content only, so views of different kinds holding the same characters are
			// equal.
			NumberReader other = obj as NumberReader;
			if (other == null) {
				return false;
			}
			int length = Length;
			if (other.Length != length) {
				return false;
			}
			for (int i = 0; i < length; i++) {
				if (this.CharAt(i) != other.CharAt(i)) {
					return false;
				}
			}
			return true;
		}

		public override int GetHashCode() {
			// Each step multiplies by 33, adds hash>>27, then XORs the character. All three
			// subclasses repeat these steps over their own characters, so equal content hashes
			// equally whatever the kind, and the copies must stay in step.
			int hash = 352654597;
			for (int i = 0; i < Length; i++) {
				hash = ((hash<<5)+hash+(hash>>27)) ^ CharAt(i);
			}
			return hash;
		}

		#endregion

		#region Implementation types

		/// <summary>
		/// String line including whole string from beginning to end
		/// </summary>
		internal sealed class FormatIndexParser : NumberReader {
			/// <summary>
			/// Line this implements as string line
			/// </summary>
			internal string text;
			public FormatIndexParser(string text) : base() {
				this.text = text;
			}
			/// <summary>
			/// Leaves text null, so Length, CharAt and Trim fail until SetText is called. Only
			/// IsNullOrEmpty copes with null text.
			/// </summary>
			public FormatIndexParser() {}

			internal override char CharAt(int index) {
				return text[index];
			}

			/// <summary>
			/// Skip all whitespace characters from the specified position
			/// </summary>
			/// <param name="position">
			/// Position to start checking from and previous position returned upon false
			/// Text Position after skip of whitespaces
			/// </param>
			/// <returns>True if position <c>position</c> is valid, false otherwise</returns>
			public override bool SkipWhitespace(ref int position) {
				int length = text.Length;
				while (position < length) {
					if (!System.Char.IsWhiteSpace(text[position])) {
						return true;
					}
					position++;
				}
				return false;
			}

			override public char this[int index] {
				get {
					if (index < 0 || index >= text.Length) {
						return '\0';
					}
					return text[index];
				}
			}

			/// <returns>Total length of this string</returns>
			override public int Length {
				get {
					return text.Length;
				}
			}

			/// <summary>
			/// producing <see cref="Tag"/> out of this string using specified table
			/// </summary>
			/// <param name="table">Lexer's table</param>
			/// <param name="start">Start index of tag name search</param>
			/// <param name="length">Max length of tag name</param>
			/// <returns>Tag object corresponding to the found tag</returns>
			override public Tag ToTag(Dalronia.Collections.TagTable table, int start, int length) {
				if (text.Length - start + 1 < length) {
					throw new System.ArgumentOutOfRangeException("start");
				}
				return table.LookupTag(text, start, length);
			}

			override public int IndexOfOrLast(char value, int startIndex) {
				int index = text.IndexOf(value, startIndex);
				if (index < 0) {
					// When value is absent the last index is returned, which for an empty string
					// is -1.
					return text.Length - 1;
				}
				return index;
			}

			override public int IndexOf(char value, int startIndex) {
				int index = text.IndexOf(value, startIndex);
				return index;
			}

			override public NumberReader Substring(int start, int length) {
				if (start > text.Length || length < 0 || start < 0) {
					throw new System.ArgumentOutOfRangeException("start");
				}
				return new StringSlice(text, start, length);
			}

			override public NumberReader Trim() {
				int first = 0, last = text.Length-1;
				bool trimmed = false;
				// An all-whitespace string ends with first at Length and yields an empty slice
				// there. When nothing is trimmed, this same instance is returned.
				while (first < text.Length && Char.IsWhiteSpace(text[first])) {
					first++;
					trimmed = true;
				}
				while (last > first && Char.IsWhiteSpace(text[last])) {
					last--;
					trimmed = true;
				}
				if (trimmed) {
					return new StringSlice(text, first, last-first+1);
				}
				return this;
			}

			override public string ToString(int start, int length) {
				return text.Substring(start, length);
			}

			override public int GetHashCode<T>(Dalronia.Collections.StringSegmentTable<T> table, int start, int length) {
				return table.GetHashCode(text, start, length);
			}

			override public int SearchWith<T>(Dalronia.Collections.StringSegmentTable<T> table, int start, int length, int hash) {
				return table.FindIndex(text, start, length, hash);
			}

			override public void CopyTo(int sourceIndex, char[] destination, int destinationIndex, int count) {
				text.CopyTo(sourceIndex, destination, destinationIndex, count);
			}

			#pragma warning disable 0169
			internal void SetText(string value) {
				text = value;
			}
			#pragma warning restore 0169

			public override int GetHashCode() {
				int hash = 352654597;
				for (int i = 0; i < text.Length; i++) {
					hash = ((hash<<5)+hash+(hash>>27)) ^ text[i];
				}
				return hash;
			}

			/// <summary>
			/// Returns this <see cref="Line"/> as, base class <see cref="System.String"/>
			/// </summary>
			public override string ToString() {
				return text;
			}

			/// <summary>
			/// Override to check <c>obj</c> against internal string
			/// </summary>
			/// <param name="obj">String or <c>null</c></param>
			/// <returns><c>true</c> if the strings match, <c>false</c> otherwise</returns>
			public override bool Equals(object obj) {
				if (obj == null) {
					return false;
				}
				FormatIndexParser other = obj as FormatIndexParser;
				if (other != null) {
					return this.text == other.text;
				}
				// Any other kind of object is asked to compare itself, so slices decide by
				// content.
				return obj.Equals(this);
			}
		}

		/// <summary>
		/// Finite set of characters
		/// </summary>
		internal sealed class StringSlice : NumberReader {
			internal string text;
			internal int offset;
			internal int length;

			public StringSlice(string source, int start, int count) {
				text = source;
				offset = start;
				length = count;
			}

			/// <summary>
			/// Indices are relative to the slice; offset maps them into the backing string.
			/// </summary>
			internal override char CharAt(int index) {
				return text[offset + index];
			}

			/// <returns>Total length of this string</returns>
			override public int Length {
				get {
					return length;
				}
			}

			/// <summary>
			/// producing <see cref="Tag"/> out of this string using specified table
			/// </summary>
			/// <param name="table">Lexer's table</param>
			/// <param name="start">Start index of tag name search</param>
			/// <param name="count">Max length of tag name</param>
			/// <returns>Tag object corresponding to the found tag</returns>
			override public Tag ToTag(Dalronia.Collections.TagTable table, int start, int count) {
				if (start < 0 || count < 0 || start+count > length) {
					throw new System.ArgumentOutOfRangeException("offset");
				}
				return table.LookupTag(text, start+offset, count);
			}

			override public NumberReader Substring(int start, int count) {
				if (start < 0 || count < 0 || start + count > length) {
					throw new System.ArgumentOutOfRangeException("offset");
				}
				// The same instance comes back only when the slice starts at index 0 of the
				// backing string and the range is the whole slice.
				if (offset + start == 0 && count == length) {
					return this;
				}
				return new NumberReader.StringSlice(text, offset+start, count);
			}

			override public int IndexOfOrLast(char value, int startIndex) {
				// The search runs on the backing string from the mapped start and drops hits
				// beyond the slice end, so results are relative to the slice.
				int index = text.IndexOf(value, startIndex + offset);
				if (index < 0 || index >= length + offset) {
					return length - 1;
				}
				return index - offset;
			}

			override public int IndexOf(char value, int startIndex) {
				int index = text.IndexOf(value, startIndex + offset);
				if (index < 0 || index >= length + offset) {
					return -1;
				}
				return index - offset;
			}

			override public NumberReader Trim() {
				int first = offset, last = offset+length-1;
				bool trimmed = false;
				// The break stops at the last character, so an all-whitespace slice trims down to
				// its final character rather than to empty. This differs from the whole-string
				// Trim.
				while (Char.IsWhiteSpace(text[first])) {
					if (first >= last) {
						break;
					}
					first++;
					trimmed = true;
				}
				while (Char.IsWhiteSpace(text[last]) && last > first) {
					last--;
					trimmed = true;
				}
				if (trimmed) {
					// first and last are backing-string indices, so the new slice takes first
					// directly as its offset.
					return new StringSlice(text, first, last-first+1);
				}
				return this;
			}

			/// <summary>
			/// Convert this line to string
			/// </summary>
			/// <returns>String beginning at <c>start</c> and containing the next <c>count</c> characters</returns>
			override public string ToString(int start, int count) {
				return text.Substring(offset+start, count);
			}

			override public int GetHashCode<T>(Dalronia.Collections.StringSegmentTable<T> table, int start, int count) {
				return table.GetHashCode(text, offset+start, count);
			}

			override public int SearchWith<T>(Dalronia.Collections.StringSegmentTable<T> table, int start, int count, int hash) {
				return table.FindIndex(text, offset+start, count, hash);
			}

			override public void CopyTo(int sourceIndex, char[] destination, int destinationIndex, int count) {
				text.CopyTo(sourceIndex+offset, destination, destinationIndex, count);
			}

			/// <summary>
			/// Returns string ref internal string
			/// </summary>
			/// <returns>String ref of this string</returns>
			public override string ToString() {
				return text.Substring(offset, length);
			}

			/// <summary>
			/// Override to compare <c>obj</c> against internal string
			/// </summary>
			/// <param name="obj">String or <c>null</c></param>
			/// <returns><c>true</c> if the strings match, <c>false</c> otherwise</returns>
			public override bool Equals(object obj) {
				FormatIndexParser other = obj as FormatIndexParser;
				if (other != null) {
					if (other.text.Length != length) {
						return false;
					}
					int i = 0;
					for (int j = offset; j < offset + length; j++) {
						// Compares against the backing string in place, without building a
						// substring.
						if (other.text[i] != text[j]) {
							return false;
						}
						i++;
					}
					return true;
				}
				return base.Equals(obj);
			}

			public override int GetHashCode() {
				int hash = 352654597;
				for (int i = offset; i < offset + length; i++) {
					hash = ((hash<<5)+hash+(hash>>27)) ^ text[i];
				}
				return hash;
			}
		}

		internal sealed class BuilderSlice : NumberReader {
			internal System.Text.StringBuilder builder;
			internal int offset;
			internal int length;

			public BuilderSlice(System.Text.StringBuilder source, int start, int count) {
				builder = source;
				offset = start;
				length = count;
			}

			#pragma warning disable 0169
			internal BuilderSlice() {}
			#pragma warning restore 0169

			/// <summary>
			/// Reads the builder live, so shrinking the builder below offset + length makes reads
			/// throw.
			/// </summary>
			internal override char CharAt(int index) {
				return builder[offset + index];
			}


			/// <returns>Total length of this string</returns>
			override public int Length {
				get {
					return length;
				}
			}

			/// <summary>
			/// producing <see cref="Tag"/> out of this string using specified table
			/// </summary>
			/// <param name="table">Lexer's table</param>
			/// <param name="start">Start index of tag name search</param>
			/// <param name="count">Max length of tag name</param>
			/// <returns>Tag object corresponding to the found tag</returns>
			override public Tag ToTag(Dalronia.Collections.TagTable table, int start, int count) {
				if (start < 0 || count < 0 || start+count > length) {
					throw new System.ArgumentOutOfRangeException("offset");
				}
				return table.LookupTag(builder, start+offset, count);
			}

			override public NumberReader Substring(int start, int count) {
				if (start < 0 || count < 0 || start + count > length) {
					throw new System.ArgumentOutOfRangeException("offset");
				}
				if (offset + start == 0 && count == length) {
					return this;
				}
				return new NumberReader.BuilderSlice(builder, offset+start, count);
			}

			override public int IndexOfOrLast(char value, int startIndex) {
				for (int i = startIndex+offset; i < offset+length; i++) {
					if (builder[i] == value) {
						return (i - offset);
					}
				}
				return length-1;
			}

			override public int IndexOf(char value, int startIndex) {
				for (int i = startIndex+offset; i < offset+length; i++) {
					if (builder[i] == value) {
						return (i - offset);
					}
				}
				return -1;
			}
			
			override public NumberReader Trim() {
				int first = offset, last = offset+length-1;
				bool trimmed = false;
				// Same trimming rule as the string slice: an all-whitespace range keeps its final
				// character.
				while (Char.IsWhiteSpace(builder[first])) {
					if (first >= last) {
						break;
					}
					first++;
					trimmed = true;
				}
				while (Char.IsWhiteSpace(builder[last]) && last > first) {
					last--;
					trimmed = true;
				}
				if (trimmed) {
					return new NumberReader.BuilderSlice(builder, first, last-first+1);
				}
				return this;
			}

			/// <summary>
			/// Convert this line to string
			/// </summary>
			/// <returns>String beginning at <c>start</c> and containing the next <c>count</c> characters</returns>
			override public string ToString(int start, int count) {
				return builder.ToString(offset+start, count);
			}

			override public int GetHashCode<T>(Dalronia.Collections.StringSegmentTable<T> table, int start, int count) {
				return table.GetHashCode(builder, offset+start, count);
			}

			override public int SearchWith<T>(Dalronia.Collections.StringSegmentTable<T> table, int start, int count, int hash) {
				return table.FindIndex(builder, offset+start, count, hash);
			}

			override public void CopyTo(int sourceIndex, char[] destination, int destinationIndex, int count) {
				builder.CopyTo(sourceIndex+offset, destination, destinationIndex, count);
			}

			#pragma warning disable 0169
			/// <summary>
			/// Repoints this instance at another range, so hashes and equality results taken before
			/// no longer hold.
			/// </summary>
			internal void Reset(System.Text.StringBuilder source, int start, int count) {
				builder = source;
				offset = start;
				length = count;
			}
			#pragma warning restore 0169

			/// <summary>
			/// Returns string ref internal string
			/// </summary>
			/// <returns>String ref of this string</returns>
			public override string ToString() {
				return builder.ToString(offset, length);
			}

			/// <summary>
			/// Override to compare <c>obj</c> against internal string
			/// </summary>
			/// <param name="obj">String or <c>null</c></param>
			/// <returns><c>true</c> if the strings match, <c>false</c> otherwise</returns>
			public override bool Equals(object obj) {
				FormatIndexParser other = obj as FormatIndexParser;
				if (other != null) {
					if (other.text.Length != length) {
						return false;
					}
					int i = 0;
					for (int j = offset; j < offset + length; j++) {
						if (other.text[i] != builder[j]) {
							return false;
						}
						i++;
					}
					return true;
				}
				return base.Equals(obj);
			}

			public override int GetHashCode() {
				int hash = 352654597;
				for (int i = offset; i < offset + length; i++) {
					hash = ((hash<<5)+hash+(hash>>27)) ^ builder[i];
				}
				return hash;
			}
		}
		#endregion
	}
}
