/*
 * Reads and writes Type 1 font programs in PostScript syntax, and also holds a set of drawing
 * parameters. PostScriptLexer turns a byte stream into font items one token at a time. It keeps
 * one pushed-back character between reads and lets callers switch to raw byte reads through Stream
 * or GetBytes. Type1FontWriter goes the other way: it writes dictionaries, arrays and scalar items
 * as PostScript text, and writes Subrs and CharStrings entries as raw bytes after flushing its
 * text writer. Its WriteType1Font assembles a clear-text part, an eexec-encrypted part and a
 * trailer, and reports the length of each. Type1FontHeader rewrites the font name in a header
 * comment line, and GraphicsState converts its color components to an RGB color.
 */
namespace Dalronia.Fonts
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Parses the font name out of the first source line when that line starts with one of two
    /// header signatures, and can rewrite the line with a prefixed name; prefix and postfix keep
    /// the text on either side of the name so the line can be rebuilt.
    /// </summary>
    internal class Type1FontHeader
    {
        /// <summary>
        /// True only when the first line had a recognized signature and splitting it did not throw;
        /// SetFontName changes nothing otherwise.
        /// </summary>
        private bool has_valid_name;
        private string prefix;
        private string postfix;
       
        private List<string> source_lines;

        /// <summary>
        /// Stays empty when the list is empty, when the first line lacks a signature, or when
        /// parsing throws.
        /// </summary>
        private string font_name = "";

        public Type1FontHeader(List<string> source_lines)
        {
            this.source_lines = source_lines;
            if( source_lines.Count == 0)
                return;

            // Only the first line is examined; later lines are kept but never parsed.
            string line = source_lines[0];
            
            if( line.StartsWith("%!FontType1" ) || line.StartsWith("%!PS-AdobeFont"))
            {
                try
                {
                    // Set before parsing and cleared in the catch, so a line that throws while
                    // being split ends with has_valid_name false.
                    has_valid_name = true;
                    line = line.Trim();
                    // The name starts just after the first colon; without a colon IndexOf gives -1
                    // and the name starts at index 0.
                    int start_index = line.IndexOf(':') + 1;
                    int end_index = line.Length - 1;

                    // Scans back to the last space, and the text from that space on becomes
                    // postfix. With no space the index drops below zero, the indexer throws, and
                    // the catch marks the name invalid. Example: "%!PS-AdobeFont-1.0: Foo 001.000"
                    // gives prefix "%!PS-AdobeFont-1.0: ", name "Foo" after trimming, and postfix
                    // " 001.000".
                    for (; line[end_index] != ' '; end_index--);

                    // prefix always ends in exactly one space and the name is trimmed, so the
                    // rebuilt line has a single space after the colon.
                    prefix = line.Substring(0, start_index) + ' ';
                    // postfix begins with the space found above, which separates the name from the
                    // trailing text when the line is rebuilt.
                    postfix = line.Substring(end_index, line.Length - end_index);

                    font_name = line.Substring(start_index, end_index - start_index);
                    font_name = font_name.Trim();
                }
                catch
                {
                    has_valid_name = false;
                    font_name = "";
                }
            }
        }

        public List<string> Lines
        {
            get { return source_lines; }
        }

        public string FontName
        {
            get { return font_name; }
        }

        public void SetFontName(string pre)
        {
            if (source_lines.Count == 0)
                return;

            if (has_valid_name)
            {
                font_name = pre + font_name;
                source_lines[0] = prefix + font_name + postfix;
            }

        }

    }

    /// <summary>
    /// Mutable set of drawing parameters. Clone gives a copy whose paths, matrix, color list and
    /// dash array can be edited without touching the original.
    /// </summary>
    internal sealed class GraphicsState
    {
        public System.Drawing.Drawing2D.Matrix Transform = new System.Drawing.Drawing2D.Matrix();
        public Font Font;
        public System.Drawing.Point CurrentPoint = System.Drawing.Point.Empty;
        public System.Drawing.Drawing2D.GraphicsPath Path = new System.Drawing.Drawing2D.GraphicsPath();
        public System.Drawing.Drawing2D.GraphicsPath ClipPath = new System.Drawing.Drawing2D.GraphicsPath();

        public ColorSpaceKind ColorSpace = ColorSpaceKind.DeviceGray;
        /// <summary>
        /// Starts with one component, 0.0, matching the default DeviceGray space; the Color getter
        /// casts entries to double, so components must be stored as doubles.
        /// </summary>
        public System.Collections.ArrayList ColorComponents = new System.Collections.ArrayList(new double[1]);

        /// <summary>
        /// Converts the components of the current color space to an opaque RGB color, passing each
        /// channel through ColorMath.ToByte. A color space other than the three handled leaves all
        /// channels at 0.
        /// </summary>
        public System.Drawing.Color Color
        {
            get
            {
                int Red = 0;
                int Green = 0;
                int Blue = 0;
                switch( ColorSpace)
                {
                    case ColorSpaceKind.DeviceRGB:
                        // RGB needs at least three components; fewer makes the ArrayList indexer
                        // throw.
                        Red = ColorMath.ToByte((double)ColorComponents[0]);
                        Green = ColorMath.ToByte((double)ColorComponents[1]);
                        Blue = ColorMath.ToByte((double)ColorComponents[2]);
                        break;
                    case ColorSpaceKind.DeviceGray:
                        // Gray uses its single component for all three channels.
                        int val = ColorMath.ToByte((double)ColorComponents[0]);
                        Red = val;
                        Green = val;
                        Blue = val;
                        break;
                    case ColorSpaceKind.DeviceCMYK:
                        double c = (double)ColorComponents[0];
                        double m = (double)ColorComponents[1];
                        double y = (double)ColorComponents[2];
                        double k = (double)ColorComponents[3];
                        // Each channel is one minus the sum of its ink and black, capped at 1
                        // first so the result never goes negative. Example: c 0.2 and k 0.5 give 1
                        // - 0.7 = 0.3 for red; c 0.6 and k 0.5 give 1 - 1.0 = 0.
                        Red = ColorMath.ToByte(1- System.Math.Min( 1.0, c + k));
                        Green = ColorMath.ToByte(1- System.Math.Min( 1.0, m + k));
                        Blue = ColorMath.ToByte(1- System.Math.Min( 1.0, y + k));
                        break;
                }      
                return System.Drawing.Color.FromArgb(Red, Green, Blue);
            }
        }

        public int Flatness = 1;
        public System.Drawing.Drawing2D.LineCap LineCap = System.Drawing.Drawing2D.LineCap.NoAnchor;
        public System.Drawing.Drawing2D.LineJoin LineJoin = System.Drawing.Drawing2D.LineJoin.Miter;
        public float MiterLimit = 10.0f;
        public int[] DashArray = new int[0];
        public int DashOffset = 1;

        /// <summary>
        /// The clip path, path, matrix, color component list and dash array are cloned. Font is
        /// assigned as the same object, so both states share it.
        /// </summary>
        public GraphicsState Clone()
        {
            GraphicsState clone = new GraphicsState();
            clone.ClipPath = (System.Drawing.Drawing2D.GraphicsPath)ClipPath.Clone();
            clone.ColorComponents = (System.Collections.ArrayList)ColorComponents.Clone();
            clone.ColorSpace = ColorSpace;
            clone.Transform = Transform.Clone();
            clone.CurrentPoint = CurrentPoint;
            clone.DashArray = (int[])DashArray.Clone();
            clone.DashOffset = DashOffset;
            clone.Font = Font;
            clone.LineCap = LineCap;
            clone.LineJoin = LineJoin;
            clone.Flatness = Flatness;
            clone.MiterLimit = MiterLimit;
            clone.Path = (System.Drawing.Drawing2D.GraphicsPath)Path.Clone();
            clone.StrokeAdjust = StrokeAdjust;
            return clone;
        }

        public bool StrokeAdjust;
    }

    /// <summary>
    /// Tokenizer for PostScript font programs, read byte by byte from a stream. Each byte is
    /// classified through the static Lexic table, one character can be pushed back, and ReadObject
    /// returns the next token as a font item.
    /// </summary>
    internal class PostScriptLexer
    {
        /// <summary>
        /// Bits are combined per byte in Lexic. The lexer tests single bits and also matches exact
        /// combinations in switch cases, so a new combination must be added to those case lists as
        /// well.
        /// </summary>
        [Flags]
        private enum CharClass : byte
        {
            Char			= 0x00,
            Whitespace		= 0x01,
            DigitFlag		= 0x02,
            Delimiter		= 0x04,
            PureDigitFlag	= 0x08,
            HexDigits		= 0x10
        }

        /// <summary>
        /// 256 entries indexed by byte value; any byte not set in the static constructor stays Char
        /// (0), an ordinary name character.
        /// </summary>
        private static CharClass[] Lexic;

        static PostScriptLexer()
        {
            CharClass[] table = new CharClass[256];
            // NUL counts as whitespace along with tab, LF, FF, CR and space.
            table[0] = CharClass.Whitespace;
            table['\t'] = CharClass.Whitespace;
            table['\n'] = CharClass.Whitespace;
            table['\f'] = CharClass.Whitespace;
            table['\r'] = CharClass.Whitespace;
            table[' '] = CharClass.Whitespace;
            // '#' is grouped with the hex digits so a radix number such as 16#FF stays a pure_hex
            // candidate through its separator.
            table['#'] = CharClass.HexDigits;
            foreach (char delimiter in "%()/<>[]{}")
                table[delimiter] = CharClass.Delimiter;
            table['+'] = CharClass.DigitFlag;
            table['-'] = CharClass.DigitFlag;
            table['.'] = CharClass.DigitFlag;
            // Only 0 to 7 carry PureDigitFlag, which ReadString uses to recognize octal escape
            // digits.
            for (char digit = '0'; digit <= '7'; digit++)
                table[digit] = CharClass.DigitFlag | CharClass.PureDigitFlag | CharClass.HexDigits;
            table['8'] = CharClass.DigitFlag | CharClass.HexDigits;
            table['9'] = CharClass.DigitFlag | CharClass.HexDigits;
            for (char letter = 'A'; letter <= 'F'; letter++)
            {
                table[letter] = CharClass.HexDigits;
                table[char.ToLower(letter)] = CharClass.HexDigits;
            }
            // E and e also get DigitFlag, so an exponent letter does not rule out a real number;
            // these lines override the plain HexDigits value the loop above gave them.
            table['E'] = CharClass.DigitFlag | CharClass.HexDigits;
            table['e'] = CharClass.DigitFlag | CharClass.HexDigits;
            Lexic = table;
        }

        private const char EOL_N = '\n';
        private const char EOL_R = '\r';
        private const char C_NULL = (char)0;

        private Stream stream;
        /// <summary>
        /// Holds the pushed-back character; it is only meaningful while char_pushed is true.
        /// </summary>
        private char last_char;
        /// <summary>
        /// At most one character can be pushed back; a second PushChar before the next GetChar
        /// overwrites the first.
        /// </summary>
        private bool char_pushed = false;
        public PostScriptLexer(Stream stream)
        {
            this.stream = stream;
            this.char_pushed = false;
        }

        private CharClass Type
        {
            get
            {
                return this.GetType(this.last_char);
            }
        }

        /// <summary>
        /// Gives the value of a digit or letter in the given radix, with letters counting from 10
        /// in either case. Returns false for a radix outside 2..36 or a value not below the radix;
        /// a character that is neither digit nor letter yields 0 and true. Example: 'F' in radix 16
        /// gives 15; 'g' gives 16 and false.
        /// </summary>
        private bool GetNumber(char ch, long radix, out long val)
        {
            val = 0;
            if (radix < 2 || radix > 36)
                return false;
            if (char.IsDigit(ch))
                val = (byte)(ch - '0');
            if (char.IsLetter(ch))
                val = (byte)(char.ToLower(ch) - 'a') + 10;
            if (val >= radix)
                return false;
            return true;
        }

        private CharClass GetType(char ch)
        {
            return Lexic[(int)ch];
        }

        private void PushChar(char ch)
        {
            this.last_char = ch;
            this.char_pushed = true;
        }

        /// <summary>
        /// Returns the pushed-back character first if there is one, otherwise the next byte as a
        /// char; false only at end of stream.
        /// </summary>
        private bool GetChar(out char l_ch)
        {
            l_ch = C_NULL;
            if (this.char_pushed)
            {
                this.char_pushed = false;
                l_ch = this.last_char;
                return true;
            }
            int inum = stream.ReadByte();
            if (inum == -1)
                return false;
            // Bytes map to chars 0..255, so every char from here can index the 256-entry Lexic
            // table.
            l_ch = (char)inum;
            return true;
        }

        /// <summary>
        /// Reads up to the first CR or LF or end of stream. The '%' was already consumed by
        /// ReadObject, and the line end is dropped, not pushed back.
        /// </summary>
        private PsComment ReadComment()
        {
            char ch;
            StringBuilder comment = new StringBuilder("");
            while (this.GetChar(out ch) && ch != EOL_N && ch != EOL_R)
                comment.Append(ch);
            return new PsComment(comment.ToString());
        }

        /// <summary>
        /// Reads hex digit pairs after '&lt;' up to '&gt;', skipping whitespace, and turns each
        /// pair into one char. An odd final digit gets a zero low nibble: "&lt;4&gt;" gives char
        /// 0x40, and "&lt;41 42&gt;" gives 0x41, 0x42. Any other character throws, as does end of
        /// stream.
        /// </summary>
        private PsString ReadHString()
        {
            char ch;
            StringBuilder str = new StringBuilder("");
            byte code = 0;
            bool highNibble = true;
            while (this.GetChar(out ch))
                switch (this.GetType(ch))
                {
                    case CharClass.Whitespace: continue;
                    case CharClass.HexDigits:
                    case CharClass.DigitFlag | CharClass.HexDigits:
                    case CharClass.DigitFlag | CharClass.PureDigitFlag | CharClass.HexDigits:
                        {
                            long val;
                            // On a high nibble code is 0 here, so the multiply only matters for
                            // the second digit of a pair.
                            code *= 0x10;
                            this.GetNumber(ch, 0x10, out val);
                            code += (byte)val;
                            if (!highNibble)
                            {
                                str.Append((char)code);
                                code = 0;
                            }
                            highNibble = !highNibble;
                            continue;
                        }
                    default: 
                        if (ch == '>')
                        {
                            if (!highNibble)
                                str.Append((char)(0x10 * code));
                            return new PsString(str.ToString(), true);
                        }
                        throw new Exception("Unexpected character found while reading HEX string");
                }
            throw new Exception("Unexpected EOF found while reading HEX string");
        }

        /// <summary>
        /// Reads a literal string after the opening '(' up to its matching ')'. Balanced inner
        /// parentheses are kept because nesting counts each unescaped '(', so "(a(b)c)" returns
        /// "a(b)c".
        /// </summary>
        private PsString ReadString()
        {
            char ch;
            StringBuilder res = new StringBuilder("");
            bool EOL_flag = false;
            int nesting = 0;
            while (this.GetChar(out ch))
            {
                // A backslash followed by CR is a line continuation: the CR and the LF after it
                // are both dropped, and a CR not followed by LF throws.
                if (EOL_flag)
                {
                    EOL_flag = false;
                    if (ch != EOL_N)
                        throw new Exception("CR character is not followed by LF character");
                    continue;
                }
                switch (ch)
                {
                    case '(': nesting++; break;
                    case ')':
                        if (nesting == 0)
                            return new PsString(res.ToString(), false);
                        nesting--;
                        break;
                    case '\\':
                        if (!this.GetChar(out ch))
                            throw new Exception("Unexpected EOF found while reading string");
                        switch (ch)
                        {
                            case EOL_N: throw new Exception("no CR character before LF caracter");
                            case EOL_R: EOL_flag = true; continue;
                            case '(': ch = '('; break;
                            case ')': ch = ')'; break;
                            case 'n': ch = '\n'; break;
                            case 'r': ch = '\r'; break;
                            case 't': ch = '\t'; break;
                            case 'b': ch = '\b'; break;
                            case 'f': ch = '\f'; break;
                            case '\\': ch = '\\'; break;
                            default:
                                // When no octal digit follows the backslash, val stays -1 and an
                                // exception is thrown.
                                long val = -1;
                                int k; // number of already fetched digits
                                // Reads up to three octal digits. The character that ends the run,
                                // or the one read after the third digit, is pushed back for the
                                // outer loop. Example: "\101x" gives char 65, then 'x'.
                                for (k = 0; k < 3; k++)
                                {
                                    if (((byte)(this.GetType(ch) & CharClass.PureDigitFlag)) == 0)
                                        break;
                                    if (val == -1)
                                        val = 0;
                                    val = val * 8 + (byte)(ch - '0');
                                    if (!this.GetChar(out ch))
                                        throw new Exception("Unexpected EOF found while reading sting");
                                }
                                if (val == -1)
                                    throw new Exception("Unexpected character found while reading sting");
                                // The single pushback slot is free here, because GetChar has just
                                // consumed whatever it held.
                                this.PushChar(ch);
                                ch = (char)val;
                                break;
                        }
                        break;
                }
                res.Append(ch);
            }
            throw new Exception("Unexpected EOF found while reading sting");
        }

        /// <summary>
        /// Reads one token ending at whitespace, a delimiter or end of stream, and pushes the
        /// ending character back. Three candidate forms are tracked at once (pure_int, pure_real,
        /// and pure_hex for base#digits), and each is cleared when a character rules it out.
        /// Literal names must begin with '/' and start with all three false. The surviving form
        /// decides the item type, checked as integer, then real, then radix integer, then name.
        /// </summary>
        private ICloneableFontItem ReadBeginLit(bool Lit)
        {
            char c = C_NULL;
            char last = C_NULL;
            bool has_dot = false;
            bool has_radix = false;
            bool has_exp = false;
            if (Lit)
                if (!this.GetChar(out c) || c != '/')
                    throw new Exception("Bad literal name found");
            bool pure_int = !Lit;
            bool pure_hex = !Lit;
            bool pure_real = !Lit;
            double dbl = 0.0, exp = 1.0;
            int exp_num = 0, sign = 0, exp_sign = 0;
            long int_num = 0, hex_num = 0;
            StringBuilder res = new StringBuilder();
            while (true)
            {
                // last is the previous character of the token, or C_NULL before the first one.
                last = c;
                if (!this.GetChar(out c))
                    break;
                CharClass type = this.GetType(c);
                if (type == CharClass.Whitespace || type == CharClass.Delimiter)
                {
                    this.PushChar(c);
                    break;
                }
                res.Append(c);
                if ((type & CharClass.DigitFlag) == 0)
                    pure_int = pure_real = false;
                if ((type & CharClass.HexDigits) == 0)
                    pure_hex = false;
                if (!(pure_int || pure_real || pure_hex))
                    continue;
                switch (type)
                {
                    case CharClass.DigitFlag:
                        if (!pure_int && !pure_real)
                            continue;
                        if (c == '+' || c == '-')
                        {
                            int current_sign = c == '-' ? -1 : 1;
                            // A sign counts only as the first character or right after e/E, once
                            // in each place; any other sign, as in "1+2", makes the token a name.
                            if (last == C_NULL && sign == 0)
                                sign = current_sign;
                            else if (char.ToLower(last) == 'e' && exp_sign == 0)
                                exp_sign = current_sign;
                            else
                                pure_int = pure_real = false;
                        }
                        else if (c == '.')
                        {
                            // A leading dot, as in ".5", still sets a positive sign so the real
                            // result is not multiplied by 0.
                            if (sign == 0)
                                sign = 1;
                            if (has_dot)
                                pure_int = pure_real = false;
                            else
                            {
                                has_dot = true;
                                // One dot rules out the integer and radix forms; a second dot
                                // rules out numbers entirely.
                                pure_int = pure_hex = false;
                            }
                        }
                        continue;
                    case CharClass.HexDigits:
                    case CharClass.DigitFlag | CharClass.HexDigits:
                    case CharClass.DigitFlag | CharClass.PureDigitFlag | CharClass.HexDigits:
                        // Digits read before '#' stay in int_num and serve as the radix for the
                        // digits after it.
                        if (c == '#')
                        { has_radix = true; continue; }
                        // Before a '#', e or E starts an exponent and ends the integer form; after
                        // '#' it is an ordinary hex digit.
                        if (char.ToLower(c) == 'e' && !has_radix)
                        { has_exp = true; pure_int = false; continue; }
                        // Example "16#1F": int_num is 16, then '1' and 'F' give hex_num 1*16+15 =
                        // 31. 'F' lacks DigitFlag, so pure_int and pure_real were already cleared
                        // and pure_hex decides. A digit invalid for the radix, such as '9' after
                        // 8#, clears pure_hex.
                        if (pure_hex && has_radix)
                        {
                            long val;
                            if (!this.GetNumber(c, int_num, out val))
                                pure_hex = false;
                            else
                            {
                                hex_num *= int_num;
                                hex_num += val;
                            }
                            continue;
                        }
                        // Integer part: each digit shifts int_num by one decimal place. A hex
                        // letter outside a radix number, as in "abc" or "def", clears every
                        // numeric form, so the token becomes a name.
                        if (!has_dot && !has_radix && !has_exp)
                        {
                            if (sign == 0)
                                sign = 1;
                            if ((type & CharClass.DigitFlag) == 0)
                            {
                                pure_int = pure_real = pure_hex = false;
                                continue;
                            }
                            int_num *= 10;
                            int_num += (byte)(c - '0');
                            continue;
                        }
                        // Fraction digits add decreasing powers of ten: for "-1.5", int_num is 1,
                        // dbl is 0.5 and sign is -1, so the result is -1.5.
                        if (!has_exp && has_dot && pure_real)
                        {
                            exp /= 10.0;
                            dbl += (byte)(c - '0') * exp;
                            continue;
                        }
                        // exp_sign defaults to positive when no sign followed the exponent letter:
                        // "2e3" gives 2 * 10^3 = 2000, and "1E-2" gives 0.01.
                        if (has_exp && pure_real)
                        {
                            if (exp_sign == 0)
                                exp_sign = 1;
                            exp_num *= 10;
                            exp_num += (byte)(c - '0');
                        }
                        continue;
                }
                pure_int = pure_real = pure_hex = false;
            }
            if (pure_int)
                return new PsInteger(sign * int_num);
            if (pure_real)
                return new PsReal(sign * (int_num + dbl) * Math.Pow(10.0, exp_num * exp_sign));
            if (pure_hex)
                return new PsInteger(hex_num);
            // When no numeric form survives, true, false and null become their own item types
            // rather than names.
            if (res.ToString() == "true")
                return new PsBoolean(true);
            if (res.ToString() == "false")
                return new PsBoolean(false);
            if (res.ToString() == "null")
                return PsNull.Instance;
            string str_val = res.ToString();
            // RD, ND and NP are replaced by the names "-|", "|-" and "|", for literal and
            // executable names alike.
            switch (res.ToString())
            {
                case "RD":
                    str_val = "-|";
                    break;
                case "ND":
                    str_val = "|-";
                    break;
                case "NP":
                    str_val = "|";
                    break;
            }
            return new PsName(str_val, Lit);
        }

		/// <summary>
		/// Skips whitespace and dispatches on the first character. At end of stream before any
		/// token it returns PsMark.Instance rather than throwing.
		/// </summary>
		public ICloneableFontItem ReadObject()
		{
		    char ch;
			do
			{
				if(!this.GetChar(out ch))
					return PsMark.Instance;				
			}
			while(this.GetType(ch)==CharClass.Whitespace);
			char temp=ch;

            switch (temp)
            {
                case '%':
                    {
                        return ReadComment();
                    }
                case '(':
                    {
                        return ReadString();
                    }
                // "<<" comes back as a non-literal name; any other character after '<' is pushed
                // back and read as the start of a hex string.
                case '<':
                    if (!this.GetChar(out ch))
                        throw new Exception("Unexpected EOF found!");
                    if (ch == '<')
                        return new PsName("<<", false);
                    else
                    {
                        this.PushChar(ch);
                        return this.ReadHString();
                    }
                case ')':
                    throw new Exception("Invalid STRING delimiter found!");
                // A lone '>' outside a hex string is an error; only ">>" is accepted.
                case '>':
                    if (!this.GetChar(out ch))
                        throw new Exception("Unexpected EOF found!");
                    if (ch == '>')
                        return new PsName(">>", false);
                    else
                        throw new Exception("Incorrect PostScript File");
                case '[':
                case ']':
                case '{':
                case '}':
                    // Brackets and braces become one-character non-literal names.
                    return new PsName(ch.ToString(), false);

                // The '/' is pushed back because ReadBeginLit(true) reads and checks it itself.
                case '/':
                    {
                        this.PushChar(ch);
                        return this.ReadBeginLit(true);
                    }
                default:
                    {
                        this.PushChar(ch);
                        return this.ReadBeginLit(false);
                    }
            }
		}

        /// <summary>
        /// Gives raw access to the underlying stream. A pending pushback is first undone by seeking
        /// one byte back, so the next raw read starts at that character; this needs a seekable
        /// stream whenever a character is pending.
        /// </summary>
        public Stream Stream
        {
            get
            {
                if (this.char_pushed)
                {
                    this.char_pushed = false;
                    this.stream.Seek(-1, SeekOrigin.Current);
                }
                return this.stream;
            }
        }

        /// <summary>
        /// Reads count raw bytes after skipping whitespace. A pending pushback is undone first, as
        /// in Stream, and the first non-whitespace byte is unread by seeking back one before the
        /// read.
        /// </summary>
        public byte[] GetBytes(int count)
        {
            if (this.char_pushed)
            {
                this.char_pushed = false;
                this.stream.Seek(-1, SeekOrigin.Current);
            }

            while (GetType((char)(this.stream.ReadByte())) == CharClass.Whitespace) ;
            this.stream.Seek(-1, SeekOrigin.Current);


            byte[] temp = new byte[count];
            this.stream.Read(temp, 0, count);

            return temp;
        }
    }

    /// <summary>
    /// Writes font items as PostScript text through a StreamWriter with LF line ends. Binary
    /// charstring data goes straight to the same stream after the writer is flushed, so text and
    /// bytes stay in order.
    /// </summary>
    internal class Type1FontWriter
    {
        private System.IO.StreamWriter writer;
        /// <summary>
        /// Only the decimal separator is set, so numbers are written with '.' whatever the current
        /// culture.
        /// </summary>
        private System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
        /// <summary>
        /// The same stream the writer wraps; WriteSubrs, WriteCharStrings and WriteType1Font also
        /// write bytes to it directly.
        /// </summary>
        System.IO.Stream stream;

        public Type1FontWriter(System.IO.Stream stream)
        {
            this.stream = stream;
            writer = new System.IO.StreamWriter(stream);
            writer.NewLine = "\n";
            nfi.NumberDecimalSeparator = ".";
        }

        /// <summary>
        /// Executable arrays use braces and others use brackets. Up to six elements go on one line
        /// separated by spaces, as "[ 1 2 3 ]"; longer arrays put each element on its own line.
        /// </summary>
        private void WriteArray(PsArray Arr)
        {

            if (Arr.IsExecutable)
                writer.Write('{');
            else
                writer.Write('[');
            if (Arr.Count <= 6)
            {
                writer.Write(' ');
                for (int i = 0; i < Arr.Count; i++)
                {
                    (this).Write(Arr[i]);
                    writer.Write(' ');
                }
            }
            else
            {
                writer.WriteLine();
                for (int i = 0; i < Arr.Count; i++)
                {
                    (this).Write(Arr[i]);
                    writer.WriteLine();
                }
            }
            if (Arr.IsExecutable)
                writer.Write('}');
            else
                writer.Write(']');
        }

        /// <summary>
        /// Writes a dictionary whose declared size is its entry count plus 2, with "dup" when
        /// IsPrivate and "end" when Addition is true.
        /// </summary>
        private void Write(PsDictionary Source, bool IsPrivate, bool Addition)
        {
            this.WriteDict(Source, 2, IsPrivate, Addition);
        }

        /// <summary>
        /// Writes a dictionary whose declared size equals its entry count.
        /// </summary>
        private void WriteDict(PsDictionary Source, bool IsPrivate, bool Addition)
        {
            this.WriteDict(Source, 0, IsPrivate, Addition);
        }

        /// <summary>
        /// Addition is added to the declared size. IsPrivate inserts "dup" so a copy of the new
        /// dictionary stays on the operand stack after begin, and Addition2 decides whether "end"
        /// closes it. Encoding, Subrs and OtherSubrs go through their own writers; every other key
        /// is written as "/Key value def".
        /// </summary>
        private void WriteDict(PsDictionary Source, int Addition, bool IsPrivate, bool Addition2)
        {
            if (IsPrivate)
                writer.WriteLine("{0} dict dup begin", Source.Count + Addition);
            else
                writer.WriteLine("{0} dict begin", Source.Count + Addition);
            foreach (KeyValuePair<PsName, ICloneableFontItem> pair in Source)
            {
                if (pair.Key.Value == "Encoding")
                    this.WriteEncoding(pair.Value);
                else if (pair.Key.Value == "Subrs")
                    WriteSubrs(pair.Value as PsArray);
                else if (pair.Key.Value == "OtherSubrs")
                    WriteOtherSubrs(pair.Value as PsArray);
                else
                {
                    writer.Write("/{0} ", pair.Key.Value);
                    (this).Write(pair.Value);
                    // A nested dictionary already ends with a line break after its own "end", so
                    // "def" goes on the next line without a leading space.
                    if (pair.Value.Type == PdfObjectType.Dictionary)
                        writer.WriteLine("def");
                    else
                        writer.WriteLine(" def");
                }
            }
            if (Addition2)
                writer.WriteLine("end");
        }

        /// <summary>
        /// Writes one item in PostScript syntax without a trailing line break; comments and marks
        /// produce no output, and a stream item throws.
        /// </summary>
        private void Write(ICloneableFontItem Source)
        {
            switch (Source.Type)
            {
                case PdfObjectType.Null: writer.Write("null"); break;
                case PdfObjectType.Dictionary: this.WriteDict(Source as PsDictionary, true, true); break;
                case PdfObjectType.Real:
                // Integers and reals are both written through AsDouble, using the '.' separator
                // set in the constructor.
                case PdfObjectType.Integer: writer.Write((Source as INumericObject).AsDouble.ToString(nfi)); break;
                case PdfObjectType.Name:
                    PsName name = Source as PsName;
                    if (name.IsLiteral)
                        writer.Write('/');
                    writer.Write(name.Value);
                    break;
                case PdfObjectType.String:
                    PsString str = Source as PsString;
                    if (!str.IsBinary)
                    {
                        // Backslashes and parentheses are escaped. Control characters are
                        // written as they are.
                        writer.Write("({0})", str.Value.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)"));
                    }
                    else
                    {
                        // Binary strings are written as hex inside angle brackets, two uppercase
                        // digits per byte of the string's CommonUtilities.StringToBytes form.
                        writer.Write('<');
                        byte[] bytes = CommonUtilities.StringToBytes(str.Value);
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            writer.Write(bytes[i].ToString("X2"));
                        }
                        writer.Write('>');
                    }
                    break;
                case PdfObjectType.Array: (this).WriteArray(Source as PsArray); break;
                case PdfObjectType.Stream:
                    throw new Exception("This method doesn't supported");
                case PdfObjectType.Comment:
                case PdfObjectType.Mark:
                    break;
                case PdfObjectType.Boolean: writer.Write((Source as PsBoolean).Value ? "true" : "false"); break;
            }
        }

        /// <summary>
        /// Writes the Encoding entry, and a name is written as it stands. An array is written as
        /// StandardEncoding when its entries 0 to 254 match StandardEncodings.Standard. Otherwise
        /// it becomes a 256-slot array filled with .notdef, plus one put line for each entry that
        /// is not .notdef.
        /// </summary>
        private void WriteEncoding(ICloneableFontItem encoding)
        {

            switch (encoding.Type)
            {
                case PdfObjectType.Array:
                    PsArray Encoding = encoding as PsArray;
                    bool basic = true;
                    for (int i = 0; i < 255; i++)
                        if ((Encoding[i] as PsName).Value != StandardEncodings.Standard[i])
                        {
                            basic = false;
                            break;
                        }
                    if (basic)
                        writer.WriteLine("/Encoding StandardEncoding def");
                    else
                    {
                        writer.WriteLine("/Encoding 256 array");
                        // This PostScript loop stores /.notdef in every slot, so only the other
                        // names need put lines below.
                        writer.WriteLine("0 1 255 {1 index exch /.notdef put} for");
                        for (int j = 0; j < Encoding.Count; j++)
                        {
                            string name = (Encoding[j] as PsName).Value;
                            if (name != ".notdef")
                                writer.WriteLine("dup {0} /{1} put", j, name);
                        }
                        writer.WriteLine("readonly def");
                    }
                    break;
                case PdfObjectType.Name:
                    writer.WriteLine("/Encoding " + (encoding as PsName).Value + " def");
                    break;
            }
        }

        /// <summary>
        /// Each OtherSubrs element goes on its own line inside brackets, and the array is closed
        /// with the "|-" name.
        /// </summary>
        private void WriteOtherSubrs(PsArray OtherSubrs)
        {
            writer.WriteLine("/OtherSubrs [");
            for (int i = 0; i < OtherSubrs.Count; i++)
            {
                (this).Write(OtherSubrs[i]);
                writer.WriteLine();
            }
            writer.WriteLine("] |-");
        }

        /// <summary>
        /// Each subroutine is written as "dup i length -| ", then its raw bytes, then a fixed
        /// terminator byte sequence; length counts bytes after StringToBytes. The writer is flushed
        /// first because these bytes bypass it, and the closing "|-" is buffered, so it lands after
        /// them.
        /// </summary>
        private void WriteSubrs(PsArray Subrs)
        {
            writer.WriteLine("/Subrs {0} array", Subrs.Count);
            writer.Flush();
            byte[] subrs_endll = new byte[] { 0x20, 0x7c, 13, 10 };
            for (int i = 0; i < Subrs.Count; i++)
            {
                byte[] current = CommonUtilities.StringToBytes((Subrs[i] as PsString).Value);
                byte[] header_bytes = CommonUtilities.StringToBytes(string.Format("dup {0} {1} -| ", i, current.Length));
                stream.Write(header_bytes, 0, header_bytes.Length);
                stream.Write(current, 0, current.Length);
                stream.Write(subrs_endll, 0, subrs_endll.Length);
            }
            writer.WriteLine("|-");
        }

        /// <summary>
        /// Follows the Subrs pattern: "N dict dup begin", then for each glyph a "/name length -| "
        /// header, its raw bytes and a terminator, then "end". Values must be PsString, and the
        /// dictionary's enumeration order sets the glyph order.
        /// </summary>
        private void WriteCharStrings(PsDictionary CharStrings)
        {
            writer.WriteLine("{0} dict dup begin", CharStrings.Count);
            writer.Flush();
            byte[] charstrings_endl = new byte[] { 32, 124, 45, 13, 10 };
            foreach (KeyValuePair<PsName, ICloneableFontItem> pair in CharStrings)
            {
                byte[] current = CommonUtilities.StringToBytes((pair.Value as PsString).Value);
                byte[] header_bytes = CommonUtilities.StringToBytes(string.Format("/{0} {1} -| ", pair.Key.Value, current.Length));
                stream.Write(header_bytes, 0, header_bytes.Length);
                stream.Write(current, 0, current.Length);
                stream.Write(charstrings_endl, 0, charstrings_endl.Length);
            }

            writer.WriteLine("end");
        }

        /// <summary>
        /// Maps 0 to 15 to the ASCII codes of '0'..'9' and 'A'..'F'; 12 gives 'C'.
        /// </summary>
        private byte HexDigit(int index)
        {
            return index < 10 ? (byte)((byte)'0' + index) : (byte)((byte)'A' + index - 10);
        }

        /// <summary>
        /// Writes a Type 1 font in three sections and returns their lengths. l1 is stream.Length
        /// after the clear-text part. l2 and l3 are how much the stream grew with the encrypted
        /// part and with the trailer.
        /// </summary>
        public void WriteType1Font(Type1FontFile Source, FontTableFlags FR, ref int l1, ref int l2, ref int l3)
        {
            PsDictionary temp_dict = Source.TopDict;
            PsDictionary font_dict = new PsDictionary();
            PsDictionary font_private_dict = null;
            PsDictionary font_charstrings = null;
            // Private and CharStrings are taken out of the top dictionary for the encrypted
            // section; every other entry stays in the clear-text dictionary.
            foreach (KeyValuePair<PsName, ICloneableFontItem> pair in temp_dict)
            {
                if (pair.Key.Value == "Private")
                    font_private_dict = pair.Value as PsDictionary;
                else if (pair.Key.Value == "CharStrings")
                    font_charstrings = pair.Value as PsDictionary;
                else
                    font_dict.Add(pair.Key, pair.Value);
            }
            // The clear-text part is built in its own memory stream with its own writer, then
            // copied to stream.
            System.IO.MemoryStream st = new System.IO.MemoryStream();
            Type1FontWriter writer_ = new Type1FontWriter(st);


            // The header comment line gets FullName and, when present, the version entry.
            ICloneableFontItem EntryValue = Source.GetFontInfoEntry("version");

            if (EntryValue != null)
                writer_.writer.WriteLine("%!PS-AdobeFont-1.0: {0} {1}", Source.GetFontInfoEntry("FullName"), EntryValue);
            else
                writer_.writer.WriteLine("%!PS-AdobeFont-1.0: {0}", Source.GetFontInfoEntry("FullName"));

            // The dictionary is written with declared size count+2 and no "end"; the "currentdict
            // end" below closes it before eexec.
            writer_.Write(font_dict, false, false);
            writer_.writer.WriteLine("currentdict end");
            writer_.writer.WriteLine("currentfile eexec");
            writer_.writer.Flush();
            st.Seek(0, System.IO.SeekOrigin.Begin);
            st.WriteTo(stream);
            l1 = (int)(stream.Length);
            // The plain text of the encrypted section is built in its own memory stream first,
            // because all of it must pass through the cipher.
            System.IO.MemoryStream st2 = new System.IO.MemoryStream();
            Type1FontWriter writer2 = new Type1FontWriter(st2);
            // Four fixed leading bytes come before the plain text and are encrypted with it.
            st2.Write(new byte[] { 238, 53, 19, 209 }, 0, 4);
            writer2.writer.Write("dup /Private ");
            // The Private dictionary gets "dup" and no "end"; the "end" written after CharStrings
            // closes it.
            writer2.Write(font_private_dict, true, false);

            writer2.writer.Write("2 index /CharStrings ");
            writer2.WriteCharStrings(font_charstrings);

            writer2.writer.WriteLine("end");
            writer2.writer.WriteLine("readonly put");
            writer2.writer.WriteLine("noaccess put");

            writer2.writer.WriteLine("dup /FontName get exch definefont pop");

            writer2.writer.WriteLine("mark currentfile closefile");

            writer2.writer.Flush();

            byte[] encript_ = new byte[st2.Length];
            st2.Seek(0, System.IO.SeekOrigin.Begin);
            st2.Read(encript_, 0, encript_.Length);
            System.IO.MemoryStream bbb = new System.IO.MemoryStream();
            byte cipher;
            // eexec cipher: each plain byte is XORed with the high byte of the 16-bit key, and the
            // key then advances from the cipher byte, so each output byte depends on all the bytes
            // before it. With the initial key 55665 (0xD971) the first byte is XORed with 0xD9.
            uint key = 55665;
            uint key2 = 52845;
            uint key3 = 22719;

            for (int i = 0; i < encript_.Length; i++)
            {
                cipher = (byte)(encript_[i] ^ (key >> 8));
                // The product can exceed 32 bits. In unchecked arithmetic it wraps, and the mask
                // keeps only the low 16 bits, which the wrap leaves unchanged.
                key = ((uint)(cipher + key) * key2 + key3) & (0xFFFF);

                // Any flag other than Ascii writes the cipher bytes as they are. Ascii writes two
                // hex digits per byte and an LF after every 32 input bytes, giving 64-character
                // lines.
                if (FR != FontTableFlags.Ascii)
                    bbb.WriteByte(cipher);
                else
                {
                    bbb.WriteByte(HexDigit(cipher >> 4));
                    bbb.WriteByte(HexDigit(cipher & 0x0F));
                    if ((i + 1) % 32 == 0)
                        bbb.WriteByte(10);
                }


            }
            bbb.Seek(0, System.IO.SeekOrigin.Begin);
            bbb.WriteTo(stream);
            // l2 is the byte count the encrypted section added, whether binary or hex.
            l2 = (int)(stream.Length) - l1;

            // The trailer of eight lines of 64 zeros followed by cleartomark goes through this
            // instance's writer, which is flushed so the stream length includes it.
            for (int i = 0; i < 8; i++)
            {
                writer.WriteLine("0000000000000000000000000000000000000000000000000000000000000000");
            }
            writer.WriteLine("cleartomark");
            writer.Flush();
            l3 = ((int)(stream.Length) - l1 - l2);
        }

        /// <summary>
        /// Writes each stored header line with a '%' in front.
        /// </summary>
        public void WriteFontHeader(Type1FontHeader fdir)
        {
            foreach (string str in fdir.Lines)
                writer.WriteLine("%" + str);
            writer.Flush();
        }
        /// <summary>
        /// Writes a dictionary and defines it as a font. A FontName key, if present, names the
        /// font; otherwise the FontName argument does, becoming "Temp" when null or empty.
        /// </summary>
        public void WriteFontDefinition(PsDictionary Source, string FontName)
        {
            if (string.IsNullOrEmpty(FontName))
                FontName = "Temp";
            this.WriteDict(Source, false, false);
            writer.WriteLine("currentdict end");
            if (Source.ContainsKey("FontName"))
                writer.WriteLine("dup /FontName get exch definefont pop");
            else
                writer.WriteLine("/" + FontName + " exch definefont pop");
            writer.Flush();
        }

    }

}
