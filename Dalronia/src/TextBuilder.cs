/*
 * Accumulates text in a growable char array and writes ints, doubles, chars, bools and strings
 * into it directly, without building intermediate strings for numbers. Composite format strings
 * are scanned by NextPlaceholder or NextFormattedPlaceholder, which copy the literal text between
 * placeholders into the buffer themselves and return each argument index. The generic Append and
 * AppendFormatted overloads route that index to the matching argument through static per-type
 * delegate tables. Every append goes through EnsureCapacity, which either grows the array or, when
 * a BufferFull handler is subscribed, calls that handler instead. The content is always the first
 * Length characters of Buffer.
 */
using System;
using System.Collections.Generic;

namespace Dalronia
{
    /// <summary>
    /// Subclasses can override EnsureCapacity and the virtual append members. The static appender
    /// delegates call the instance overloads, so such overrides also apply to arguments written
    /// through format strings.
    /// </summary>
    class TextBuilder
    {
        /// <summary>
        /// Subscriber signature for BufferFull. The builder passes itself, so a handler can read
        /// Buffer and Length and can set Length.
        /// </summary>
        public delegate void BufferFullHandler(TextBuilder builder);
        /// <summary>
        /// Backing storage. Only the first charCount chars are content; positions beyond that may
        /// still hold stale characters from earlier writes or from truncation.
        /// </summary>
        protected char[] buffer;
        /// <summary>
        /// Count of valid chars, and also the index where the next char is written. It is exposed
        /// and settable through Length.
        /// </summary>
        protected int charCount;
        /// <summary>
        /// Backing delegate for BufferFull. While it is non-null, EnsureCapacity calls it instead
        /// of growing buffer.
        /// </summary>
        private BufferFullHandler bufferFullHandler;
        /// <summary>
        /// Maps a Type to an AppendAction&lt;T&gt; for that same T. Entries are stored as object
        /// because T differs per entry, and AppendArg casts them back. The table is filled once by
        /// the static constructor and only read afterwards.
        /// </summary>
        private static readonly Dictionary<Type, object> appenders = new Dictionary<Type, object>();
        /// <summary>
        /// Uses the same scheme for FormattedAppendAction&lt;T&gt;, with entries only for int and
        /// double, the two types that accept a format specifier.
        /// </summary>
        private static readonly Dictionary<Type, object> formattedAppenders = new Dictionary<Type, object>();

        /// <summary>
        /// Registers the supported argument types. A type not added here makes AppendArg or
        /// AppendFormattedArg throw FormatException, so supporting a new type means adding an entry
        /// bound to a static adapter method.
        /// </summary>
        static TextBuilder()
        {
            appenders.Add(typeof(string), new AppendAction<string>(AppendString));
            appenders.Add(typeof(int), new AppendAction<int>(AppendInt));
            formattedAppenders.Add(typeof(int), new FormattedAppendAction<int>(AppendIntFormatted));
            appenders.Add(typeof(char), new AppendAction<char>(AppendChar));
            appenders.Add(typeof(double), new AppendAction<double>(AppendDouble));
            formattedAppenders.Add(typeof(double), new FormattedAppendAction<double>(AppendDoubleFormatted));
            appenders.Add(typeof(bool), new AppendAction<bool>(AppendBool));
        }

        /// <summary>
        /// Each adapter forwards to the instance overload for its type, so one delegate bound in
        /// the static constructor serves every builder. Bools are written as lowercase
        /// "true"/"false", unlike bool.ToString, which gives "True"/"False".
        /// </summary>
        private static void AppendBool(bool value, TextBuilder builder)
        {
            builder.Append(value ? "true" : "false");
        }
        private static void AppendDoubleFormatted(double value, string format, TextBuilder builder)
        {
            builder.AppendFormatted(value, format);
        }
        /// <summary>
        /// Goes through Append(double), which uses the receiving builder's Precision, so the same
        /// delegate yields a different number of decimals per instance.
        /// </summary>
        private static void AppendDouble(double value, TextBuilder builder)
        {
            builder.Append(value);
        }
        private static void AppendString(string value, TextBuilder builder)
        {
            builder.Append(value);
        }
        private static void AppendInt(int value, TextBuilder builder)
        {
            builder.Append(value);
        }
        private static void AppendIntFormatted(int value, string format, TextBuilder builder)
        {
            builder.AppendFormatted(value, format);
        }
        private static void AppendChar(char value, TextBuilder builder)
        {
            builder.Append(value);
        }

        /// <summary>
        /// Both accessors use compare-and-swap. They read the current delegate, build the combined
        /// one, and publish it only if the field still holds what was read; otherwise they retry
        /// with the newer value. Concurrent subscribes and unsubscribes therefore do not overwrite
        /// each other's changes, and no lock is taken.
        /// </summary>
        public event BufferFullHandler BufferFull
        {
            add
            {
                BufferFullHandler current = bufferFullHandler;
                BufferFullHandler original; do
                {
                    // CompareExchange returns the value it found. Equality with original means the
                    // swap happened and the loop ends.
                    original = current; BufferFullHandler combined = (BufferFullHandler)Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref bufferFullHandler, combined, original);
                } while (current != original);
            }
            remove
            {
                // Mirrors add, using Delegate.Remove. Removing a handler that is not subscribed
                // leaves the delegate unchanged, and the loop ends after one pass.
                BufferFullHandler current = bufferFullHandler; BufferFullHandler original; do { original = current; BufferFullHandler combined = (BufferFullHandler)Delegate.Remove(original, value); current = System.Threading.Interlocked.CompareExchange(ref bufferFullHandler, combined, original); } while (current != original);
            }
        }

        /// <summary>
        /// Starts with room for 10 chars and grows on demand.
        /// </summary>
        public TextBuilder()
        {
            buffer = new char[10];
        }

        /// <summary>
        /// Default decimal count for Append(double). It can be changed per instance through
        /// Precision.
        /// </summary>
        private int precision = 2;

        public int Precision
        {
            get { return precision; }
            set { precision = value; }
        }

        /// <summary>
        /// capacity becomes the initial array length. Zero gives an empty array that grows on the
        /// first append to twice the appended count.
        /// </summary>
        public TextBuilder(int capacity)
        {
            buffer = new char[capacity];
        }

        /// <summary>
        /// Called before each write with the number of chars about to be added. Without a handler,
        /// the array is resized to twice the required total: Length 8 in a 10-char buffer plus 5
        /// more gives 26 chars, which keeps resizes rare. With a handler, no resizing happens here,
        /// and the write that follows starts at the current Length, so it needs that much room once
        /// the handler returns.
        /// </summary>
        public virtual void EnsureCapacity(int count)
        {
            if (charCount + count > buffer.Length)
            {
                if (bufferFullHandler != null)
                {
                    bufferFullHandler(this);
                }
                else
                {
                    Array.Resize(ref buffer, 2 * (charCount + count));
                }
            }
        }

        /// <summary>
        /// Returns the live array, not a copy. A later growth replaces it with a new array, so a
        /// reference held from before does not show text appended afterwards.
        /// </summary>
        public char[] Buffer
        {
            get
            {
                return buffer;
            }
        }

        /// <summary>
        /// Setting Length truncates or re-exposes stale chars without clearing anything or checking
        /// bounds. The caller must keep it between 0 and Buffer.Length.
        /// </summary>
        public int Length
        {
            get { return charCount; }
            set { charCount = value; }
        }

        /// <summary>
        /// Only the end of the range is checked against Length. The string constructor itself
        /// rejects a negative offset or length.
        /// </summary>
        public string ToString(int offset, int length)
        {
            if (offset + length > charCount)
            {
                throw new ArgumentException("invalid offset or length");
            }
            return new string(buffer, offset, length);
        }

        /// <summary>
        /// Copies the other builder's current content and leaves that builder unchanged. A null
        /// value throws.
        /// </summary>
        public void Append(TextBuilder value)
        {
            Append2(value.Buffer, 0, value.Length);
        }

        /// <summary>
        /// Null and empty strings append nothing. Otherwise the chars are copied straight into
        /// buffer at charCount once capacity is ensured.
        /// </summary>
        public virtual void Append(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            EnsureCapacity(value.Length);
            value.CopyTo(0, buffer, charCount, value.Length);
            charCount += value.Length;
        }

        /// <summary>
        /// Copies length chars of value starting at startIndex. The placeholder scanners use it to
        /// flush literal runs, including zero-length ones, which are no-ops. A range outside value
        /// is rejected by string.CopyTo.
        /// </summary>
        public virtual void Append3(string value, int startIndex, int length)
        {
            if (string.IsNullOrEmpty(value) || length <= 0)
            {
                return;
            }
            EnsureCapacity(length);
            value.CopyTo(startIndex, buffer, charCount, length);
            charCount += length;
        }

        /// <summary>
        /// Copies value[startIndex] through value[startIndex + length - 1] one element at a time. A
        /// null array or a non-positive length appends nothing.
        /// </summary>
        public virtual void Append2(char[] value, int startIndex, int length)
        {
            if (value == null || length <= 0)
            {
                return;
            }
            EnsureCapacity(length);
            for (int i = 0; i < length; i++)
            {
                buffer[charCount++] = value[startIndex + i];
            }
        }

        /// <summary>
        /// Reserves 13 chars up front, more than the 11 needed for the longest int with its sign.
        /// Digits come out least significant first and are then reversed in place: 305 writes
        /// '5','0','3', and swapping the ends gives "305".
        /// </summary>
        public virtual void Append(int value)
        {
            EnsureCapacity(13); if (value < 0)
            {
                buffer[charCount++] = '-'; value = -value;
            }
            int digits = 0; for (; value > 0; value /= 10)
            {
                buffer[charCount++] = (char)('0' + value %
 10); digits++;
            }
            if (digits > 0)
            {
                // Swaps inward from both ends of the digit run only; a '-' written before it stays
                // first.
                int left = charCount - digits; int right = charCount - 1; for (; left < right; left++, right--)
                {
                    char swap = buffer[left]; buffer[left] = buffer[right]; buffer[right]
                    = swap;
                }
            }
            else { buffer[charCount++] = '0'; } return;
        }

        /// <summary>
        /// Only hexadecimal is supported: "x" or "X" followed by a minimum digit count from 1 to
        /// 31, such as "X4". A null or empty format falls back to decimal. Any other letter, a
        /// missing count or a count out of range throws FormatException.
        /// </summary>
        public virtual void AppendFormatted(int value, string format)
        {
            if (string.IsNullOrEmpty(format))
            {
                Append(value);
                return;
            }
            bool upperCase = false;
            // 'X' only sets the case flag and jumps into the 'x' branch, so both cases share one
            // implementation.
            switch (format[0])
            {
                case 'X':
                    upperCase = true;
                    goto case 'x';
                case 'x':
                    int minDigits;
                    if (int.TryParse(format.Substring(1), out minDigits) && minDigits > 0 && minDigits < 32)
                    {
                        // Negative values get a '-' and are converted as their magnitude, not as
                        // two's-complement hex.
                        if (value < 0)
                        {
                            value = -value;
                            Append('-');
                        }
                        int digits;
                        // Keeps emitting digits while the value is nonzero or fewer than minDigits
                        // have been written, which yields leading zeros after the reversal. 255
                        // with "X4" emits 'F','F','0','0' in that order.
                        for (digits = 0; digits < minDigits || value > 0; value /= 16, digits++)
                        {
                            var digit = value % 16;
                            if (digit <= 9)
                            {
                                Append((char)(digit + '0'));
                            }
                            else
                            {
                                Append((char)(digit - 10 + (upperCase ? 'A' : 'a')));
                            }
                        }
                        // Reverses the last digits chars in place, so the example above turns from
                        // "FF00" into "00FF". The sign lies before this range and is not moved.
                        for (int i = 0; i < digits / 2; i++)
                        {
                            char swap = buffer[charCount - i - 1]; buffer[charCount - i - 1] = buffer[charCount - digits + i]; buffer[charCount - digits + i] = swap;
                        }
                        return;
                    }
                    break;
            }
            throw new FormatException();
        }

        public virtual void Append(char value)
        {
            EnsureCapacity(1); buffer[charCount++] = value;
        }

        /// <summary>
        /// Uses this instance's Precision, 2 unless changed, as the decimal count.
        /// </summary>
        public void Append(double value)
        {
            Append(value, precision);
        }

        /// <summary>
        /// Accepts a lowercase "f" followed by a decimal count, such as "f3". "F3", a bare "f" or
        /// any other specifier throws FormatException.
        /// </summary>
        public virtual void AppendFormatted(double value, string format)
        {
            int decimals;
            if (format.StartsWith("f") && int.TryParse(format.Substring(1), out decimals))
            {
                Append(value, decimals);
                return;
            }
            throw new FormatException();
        }

        /// <summary>
        /// Pre-rounds to one place beyond decimals and writes the sign and integer part the way
        /// Append(int) does. It then writes the fraction digit by digit and finally trims trailing
        /// zeros and a bare point. With 2 decimals, 1.5 gives "1.5" and 3.0 gives "3".
        /// </summary>
        public virtual void Append(double value, int decimals)
        {
            EnsureCapacity(14 + decimals); value = Math.Round(value, decimals + 1); if (value < 0)
            {
                buffer[charCount++] = '-'; value = -value;
            }
            // The integer part is taken as a long. The 0.000001 added to the fraction lifts values
            // stored slightly below their decimal form, so truncating digits does not turn .3 into
            // .2999.
            int digits = 0; long whole = (long)value; value = value - whole + 0.000001; for (; whole > 0; whole /= 10)
            {
                buffer[charCount++] = (char)('0' + whole % 10); digits++;
            }
            if (digits > 0)
            {
                int left = charCount - digits; int right = charCount - 1; for (; left < right; left++, right--)
                {
                    char swap = buffer[left]; buffer[left] = buffer[right]; buffer[right] = swap;
                }
            }
            else { buffer[charCount++] = '0'; } if (value > 0 && decimals > 0)
            {
                // The fraction is written only for a positive decimals count; with 0, the output
                // is the integer part alone.
                buffer[charCount++] = '.'; int i; for (i = 0; i < decimals; i++)
                {
                    // Each step shifts the next digit into the units place. value keeps its
                    // integer part, and % 10 picks out only the newest digit. For 1.5 the fraction
                    // is .500001: 5.00001 gives '5', then 50.0001 gives '0'.
                    value *= 10; whole = (int)value; buffer[charCount++] = (char)('0'
                   + whole % 10);
                }
                // One extra digit is produced by rounding instead of truncation. The backward scan
                // then starts from the last written char.
                value *= 10; whole = (int)Math.Round(value); buffer[charCount++] = (char)('0' + whole % 10); int pos; for (pos = charCount - 1; pos >= 0; )
                {
                    // Zeros are removed while scanning. Reaching the point removes it too, and any
                    // other digit stops the trim right after itself. For 3.0 the buffer holds
                    // "3.000" and becomes "3"; for 1.5, "1.500" becomes "1.5".
                    switch (buffer[pos])
                    {
                        case '0': pos--; break;
                        case '.': charCount = pos; pos = -1; break;
                        default: charCount = pos + 1; pos = -1; break;
                    }
                }
            } return;
        }

        /// <summary>
        /// Copies literal text from offset up to the next placeholder into the buffer and returns
        /// that placeholder's index, leaving offset just past its '}'. At the end of format it
        /// flushes the remaining literal and returns -1. A null format or an offset outside the
        /// string returns -1 without appending. The caller loops until -1, appending the matching
        /// argument after each return.
        /// </summary>
        private int NextPlaceholder(string format, ref int offset)
        {
            if (format == null || offset < 0 || offset >= format.Length)
            {
                return -1;
            }
            int literalStart = offset;
            while (offset < format.Length)
            {
                char current = format[offset];
                if (current == '{')
                {
                    Append3(format, literalStart, offset - literalStart);
                    offset++;
                    literalStart = offset;
                    // "{{" is an escaped brace. literalStart now points at the second '{', which
                    // the loop steps past and later copies as part of the next literal, so one '{'
                    // is emitted. A '}' outside a placeholder gets no special treatment.
                    if (offset >= format.Length || format[offset] != '{')
                    {
                        int argIndex;
                        // The index must be followed directly by '}'. "{0}" returns 0, while "{
                        // 0}" or "{a}" throws FormatException. On a failed parse, TryParseInt has
                        // already restored offset, and the && skips the brace check.
                        if (TryParseInt(ref offset, format, out argIndex) && format[offset++] == '}')
                        {
                            return argIndex;
                        }
                        throw new FormatException();
                    }
                }
                offset++;
            }
            Append3(format, literalStart, offset - literalStart);
            return -1;
        }

        /// <summary>
        /// Runs the same scan as NextPlaceholder but also accepts "{index:spec}" and returns spec
        /// through argFormat: "{1:X4}" returns 1 with "X4". argFormat is reset to null at the start
        /// of every call, so a placeholder without a colon yields null and its argument is appended
        /// unformatted.
        /// </summary>
        private int NextFormattedPlaceholder(string format, ref int offset, out string argFormat)
        {
            argFormat = null;
            if (format == null || offset < 0 || offset >= format.Length)
            {
                return -1;
            }
            int literalStart = offset;
            while (offset < format.Length)
            {
                char current = format[offset];
                if (current == '{')
                {
                    Append3(format, literalStart, offset - literalStart);
                    offset++;
                    literalStart = offset;
                    if (offset >= format.Length || format[offset] != '{')
                    {
                        int argIndex;
                        if (TryParseInt(ref offset, format, out argIndex))
                        {
                            if (format[offset] == ':')
                            {
                                offset++;
                                int formatStart = offset;
                                // The specifier runs up to the first '}' and may be empty: "{0:}"
                                // gives "". Without a closing brace, the scan reaches the end and
                                // the check below throws FormatException.
                                while (offset < format.Length)
                                {
                                    if (format[offset] == '}')
                                    {
                                        break;
                                    }
                                    offset++;
                                }
                                argFormat = format.Substring(formatStart, offset - formatStart);
                            }
                            if (offset < format.Length && format[offset] == '}')
                            {
                                offset++;
                                return argIndex;
                            }
                        }
                        throw new FormatException();
                    }
                }
                offset++;
            }
            Append3(format, literalStart, offset - literalStart);
            return -1;
        }

        /// <summary>
        /// Parses an optionally signed decimal integer starting at offset. The states are 0 at the
        /// start, 1 after a sign, 2 inside digits and 3 to stop. A sign is accepted only as the
        /// first char. Any other char, a second sign or the end of text (read as '\0') stops the
        /// parse. On success offset is left at the first unconsumed char: "12}" gives 12 with
        /// offset on '}'. With no digits, as in "-}", offset is restored and false is returned.
        /// </summary>
        private static bool TryParseInt(ref int offset, string text, out int result)
        {
            byte state = 0;
            result = 0;
            int sign = 1; bool hasDigits = false; int start = offset; while (true)
            {
                char current = offset < text.Length ? text[offset] : '\0'; switch (current)
                {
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
                        hasDigits = true; state = 2; result = result * 10 + current - '0'; break;
                    case '+':
                        state = state == 0 ? (byte)1 : (byte)3; break;
                    case '-':
                        if (state == 0)
                        {
                            state = 1; sign = -1;
                        }
                        else
                        {
                            state = 3;
                        }
                        break; default: state = 3; break;
                } if (state == 3)
                {
                    break;
                } offset++;
            }
            if (!hasDigits)
            {
                offset = start; return false;
            }
            // The sign is applied only after all digits have been accumulated as a positive
            // number.
            result *= sign; return true;
        }

        /// <summary>
        /// Looks the appender up by the static type T, not the runtime type. An int passed as
        /// object, or any unregistered type such as long, throws FormatException. The cast matches
        /// because each entry is registered under the same T as its delegate.
        /// </summary>
        internal void AppendArg<T>(T value)
        {
            object appender;
            if (appenders.TryGetValue(typeof(T), out appender))
            {
                ((AppendAction<T>)appender)(value, this);
                return;
            }
            throw new FormatException();
        }

        /// <summary>
        /// A null or empty format means plain appending. Otherwise only int and double have
        /// formatted appenders, so a specifier on a string, char or bool throws FormatException.
        /// </summary>
        private void AppendFormattedArg<T>(T value, string format)
        {
            if (string.IsNullOrEmpty(format))
            {
                AppendArg(value);
                return;
            }
            object appender;
            if (formattedAppenders.TryGetValue(typeof(T), out appender))
            {
                ((FormattedAppendAction<T>)appender)(value, format, this);
                return;
            }
            throw new FormatException();
        }

        /// <summary>
        /// Writes format with each "{n}" replaced by argument n. An argument may be used several
        /// times or not at all. An index outside the argument range throws FormatException, and any
        /// text written before the throw stays in the buffer.
        /// </summary>
        public void Append<T1>(string format, T1 arg0)
        {
            int position = 0;
            int index;
            while ((index = NextPlaceholder(format, ref position)) != -1)
            {
                int argIndex = index;
                switch (argIndex)
                {
                    case 0:
                        AppendArg(arg0);
                        break;
                    default:
                        throw new FormatException();
                }
            }
        }

        /// <summary>
        /// Works like Append&lt;T1&gt;, but "{n:spec}" passes spec to the formatted appender: with
        /// 255, "id {0:x2}" writes "id ff".
        /// </summary>
        public void AppendFormatted<T1>(string format, T1 arg0)
        {
            int position = 0;
            int index;
            string argFormat;
            while ((index = NextFormattedPlaceholder(format, ref position, out argFormat)) != -1)
            {
                int argIndex = index;
                switch (argIndex)
                {
                    case 0:
                        AppendFormattedArg(arg0, argFormat);
                        break;
                    default:
                        throw new FormatException();
                }
            }
        }

        /// <summary>
        /// Each larger overload follows the same loop; only the switch gains one case per extra
        /// argument.
        /// </summary>
        public void Append<T1, T2>(string format, T1 arg0, T2 arg1)
        {
            int position = 0;
            int index;
            while ((index = NextPlaceholder(format, ref position)) != -1)
            {
                int argIndex = index;
                switch (argIndex)
                {
                    case 0:
                        AppendArg(arg0);
                        break;
                    case 1:
                        AppendArg(arg1);
                        break;
                    default:
                        throw new FormatException();
                }
            }
        }

        /// <summary>
        /// The formatted overloads pass the specifier parsed for the current placeholder alone. The
        /// next scan resets it, so one placeholder's spec never leaks into another.
        /// </summary>
        public void AppendFormatted<T1, T2>(string format, T1 arg0, T2 arg1)
        {
            int position = 0;
            int index;
            string argFormat;
            while ((index = NextFormattedPlaceholder(format, ref position, out argFormat)) != -1)
            {
                int argIndex = index;
                switch (argIndex)
                {
                    case 0:
                        AppendFormattedArg(arg0, argFormat);
                        break;
                    case 1:
                        AppendFormattedArg(arg1, argFormat);
                        break;
                    default:
                        throw new FormatException();
                }
            }
        }

        public void Append<T1, T2, T3>(string format, T1 arg0, T2 arg1, T3 arg2)
        {
            int position = 0;
            int index;
            while ((index = NextPlaceholder(format, ref position)) != -1)
            {
                int argIndex = index;
                switch (argIndex)
                {
                    case 0:
                        AppendArg(arg0);
                        break;
                    case 1:
                        AppendArg(arg1);
                        break;
                    case 2:
                        AppendArg(arg2);
                        break;
                    default:
                        throw new FormatException();
                }
            }
        }

        public void AppendFormatted<T1, T2, T3>(string format, T1 arg0, T2 arg1, T3 arg2)
        {
            int position = 0;
            int index;
            string argFormat;
            while ((index = NextFormattedPlaceholder(format, ref position, out argFormat)) != -1)
            {
                int argIndex = index;
                switch (argIndex)
                {
                    case 0:
                        AppendFormattedArg(arg0, argFormat);
                        break;
                    case 1:
                        AppendFormattedArg(arg1, argFormat);
                        break;
                    case 2:
                        AppendFormattedArg(arg2, argFormat);
                        break;
                    default:
                        throw new FormatException();
                }
            }
        }

        public void Append<T1, T2, T3, T4>(string format, T1 arg0, T2 arg1, T3 arg2, T4 arg3)
        {
            int position = 0;
            int index;
            while ((index = NextPlaceholder(format, ref position)) != -1)
            {
                int argIndex = index;
                switch (argIndex)
                {
                    case 0:
                        AppendArg(arg0);
                        break;
                    case 1:
                        AppendArg(arg1);
                        break;
                    case 2:
                        AppendArg(arg2);
                        break;
                    case 3:
                        AppendArg(arg3);
                        break;
                    default:
                        throw new FormatException();
                }
            }
        }

        public void AppendFormatted<T1, T2, T3, T4>(string format, T1 arg0, T2 arg1, T3 arg2, T4 arg3)
        {
            int position = 0;
            int index;
            string argFormat;
            while ((index = NextFormattedPlaceholder(format, ref position, out argFormat)) != -1)
            {
                int argIndex = index;
                switch (argIndex)
                {
                    case 0:
                        AppendFormattedArg(arg0, argFormat);
                        break;
                    case 1:
                        AppendFormattedArg(arg1, argFormat);
                        break;
                    case 2:
                        AppendFormattedArg(arg2, argFormat);
                        break;
                    case 3:
                        AppendFormattedArg(arg3, argFormat);
                        break;
                    default:
                        throw new FormatException();
                }
            }
        }

        public void Append<T1, T2, T3, T4, T5>(string format, T1 arg0, T2 arg1, T3 arg2, T4 arg3, T5 arg4)
        {
            int position = 0;
            int index;
            while ((index = NextPlaceholder(format, ref position)) != -1)
            {
                int argIndex = index;
                switch (argIndex)
                {
                    case 0:
                        AppendArg(arg0);
                        break;
                    case 1:
                        AppendArg(arg1);
                        break;
                    case 2:
                        AppendArg(arg2);
                        break;
                    case 3:
                        AppendArg(arg3);
                        break;
                    case 4:
                        AppendArg(arg4);
                        break;
                    default:
                        throw new FormatException();
                }
            }
        }

        public void AppendFormatted<T1, T2, T3, T4, T5>(string format, T1 arg0, T2 arg1, T3 arg2, T4 arg3, T5 arg4)
        {
            int position = 0;
            int index;
            string argFormat;
            while ((index = NextFormattedPlaceholder(format, ref position, out argFormat)) != -1)
            {
                int argIndex = index;
                switch (argIndex)
                {
                    case 0:
                        AppendFormattedArg(arg0, argFormat);
                        break;
                    case 1:
                        AppendFormattedArg(arg1, argFormat);
                        break;
                    case 2:
                        AppendFormattedArg(arg2, argFormat);
                        break;
                    case 3:
                        AppendFormattedArg(arg3, argFormat);
                        break;
                    case 4:
                        AppendFormattedArg(arg4, argFormat);
                        break;
                    default:
                        throw new FormatException();
                }
            }
        }

        public void Append<T1, T2, T3, T4, T5, T6>(string format, T1 arg0, T2 arg1, T3 arg2, T4 arg3, T5 arg4, T6 arg5)
        {
            int position = 0;
            int index;
            while ((index = NextPlaceholder(format, ref position)) != -1)
            {
                int argIndex = index;
                switch (argIndex)
                {
                    case 0:
                        AppendArg(arg0);
                        break;
                    case 1:
                        AppendArg(arg1);
                        break;
                    case 2:
                        AppendArg(arg2);
                        break;
                    case 3:
                        AppendArg(arg3);
                        break;
                    case 4:
                        AppendArg(arg4);
                        break;
                    case 5:
                        AppendArg(arg5);
                        break;
                    default:
                        throw new FormatException();
                }
            }
        }

        public void AppendFormatted<T1, T2, T3, T4, T5, T6>(string format, T1 arg0, T2 arg1, T3 arg2, T4 arg3, T5 arg4, T6 arg5)
        {
            int position = 0;
            int index;
            string argFormat;
            while ((index = NextFormattedPlaceholder(format, ref position, out argFormat)) != -1)
            {
                int argIndex = index;
                switch (argIndex)
                {
                    case 0:
                        AppendFormattedArg(arg0, argFormat);
                        break;
                    case 1:
                        AppendFormattedArg(arg1, argFormat);
                        break;
                    case 2:
                        AppendFormattedArg(arg2, argFormat);
                        break;
                    case 3:
                        AppendFormattedArg(arg3, argFormat);
                        break;
                    case 4:
                        AppendFormattedArg(arg4, argFormat);
                        break;
                    case 5:
                        AppendFormattedArg(arg5, argFormat);
                        break;
                    default:
                        throw new FormatException();
                }
            }
        }

        /// <summary>
        /// This overload accepts indexes 0 through 7; "{8}" or higher throws FormatException after
        /// the text before it has been appended.
        /// </summary>
        public void Append<T1, T2, T3, T4, T5, T6, T7, T8>(string format, T1 arg0, T2 arg1, T3 arg2, T4 arg3, T5 arg4, T6 arg5, T7 arg6, T8 arg7)
        {
            int position = 0;
            int index;
            while ((index = NextPlaceholder(format, ref position)) != -1)
            {
                int argIndex = index;
                switch (argIndex)
                {
                    case 0:
                        AppendArg(arg0);
                        break;
                    case 1:
                        AppendArg(arg1);
                        break;
                    case 2:
                        AppendArg(arg2);
                        break;
                    case 3:
                        AppendArg(arg3);
                        break;
                    case 4:
                        AppendArg(arg4);
                        break;
                    case 5:
                        AppendArg(arg5);
                        break;
                    case 6:
                        AppendArg(arg6);
                        break;
                    case 7:
                        AppendArg(arg7);
                        break;
                    default:
                        throw new FormatException();
                }
            }
        }

        /// <summary>
        /// The same index range applies here, and each placeholder may carry its own specifier.
        /// </summary>
        public void AppendFormatted<T1, T2, T3, T4, T5, T6, T7, T8>(string format, T1 arg0, T2 arg1, T3 arg2, T4 arg3, T5 arg4, T6 arg5, T7 arg6, T8 arg7)
        {
            int position = 0;
            int index;
            string argFormat;
            while ((index = NextFormattedPlaceholder(format, ref position, out argFormat)) != -1)
            {
                int argIndex = index;
                switch (argIndex)
                {
                    case 0:
                        AppendFormattedArg(arg0, argFormat);
                        break;
                    case 1:
                        AppendFormattedArg(arg1, argFormat);
                        break;
                    case 2:
                        AppendFormattedArg(arg2, argFormat);
                        break;
                    case 3:
                        AppendFormattedArg(arg3, argFormat);
                        break;
                    case 4:
                        AppendFormattedArg(arg4, argFormat);
                        break;
                    case 5:
                        AppendFormattedArg(arg5, argFormat);
                        break;
                    case 6:
                        AppendFormattedArg(arg6, argFormat);
                        break;
                    case 7:
                        AppendFormattedArg(arg7, argFormat);
                        break;
                    default:
                        throw new FormatException();
                }
            }
        }

        /// <summary>
        /// Copies the current content into a new string that later appends or Length changes do not
        /// affect.
        /// </summary>
        public override string ToString()
        {
            return ToString(0, charCount);
        }

        /// <summary>
        /// Delegate shapes stored in the appender tables. The builder is taken as a parameter, so a
        /// single static delegate serves all instances.
        /// </summary>
        private delegate void AppendAction<T>(T value, TextBuilder builder);
        private delegate void FormattedAppendAction<T>(T value, string format, TextBuilder builder);

    }
}
