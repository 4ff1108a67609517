// Written from its caller (PDFDocument): reads the tokens of a PDF file (ISO 32000-1, 7.2 and 7.3):
// numbers, names, keywords, literal and hexadecimal strings, and the array and dictionary brackets.
// After the "stream" keyword GetStreamInfo gives where the stream's data lies and moves on to
// "endstream".
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Dalronia.PDF.Input
{
    /// <summary>
    /// Needs a seekable stream, because Peek reads a byte and steps back and GetStreamInfo sets
    /// Position directly. Each token method leaves the stream on the first byte after its token.
    /// </summary>
    internal class PdfLexer
    {
        private readonly Stream stream;

        public PdfLexer(Stream stream)
        {
            this.stream = stream;
        }

        private static bool IsWhitespace(int c)
        {
            // NUL counts as white space here along with tab, LF, FF, CR and space.
            return c == 0 || c == 9 || c == 10 || c == 12 || c == 13 || c == 32;
        }

        private static bool IsDelimiter(int c)
        {
            return c == '(' || c == ')' || c == '<' || c == '>' || c == '[' || c == ']' || c == '{' || c == '}' || c == '/' || c == '%';
        }

        private int Peek()
        {
            // At the end of the file nothing was read, so there is nothing to step back over.
            int c = stream.ReadByte();
            if (c >= 0)
                stream.Seek(-1, SeekOrigin.Current);
            return c;
        }

        /// <summary>
        /// Reads the next token. value is the name with its slash, the keyword, the string's
        /// characters, the hex digits, an Int32 or a Double; null at the end of the file.
        /// </summary>
        public ByteToken ReadToken(ref object value)
        {
            int c;
            while (true)
            {
                c = stream.ReadByte();
                if (c == '%')
                {
                    // A comment runs to the end of the line. The line-end byte is consumed here
                    // and is skipped as white space. At the end of the file, the next read returns
                    // -1 again and stops the loop.
                    while (c >= 0 && c != '\n' && c != '\r')
                        c = stream.ReadByte();
                    continue;
                }
                if (c < 0 || !IsWhitespace(c))
                    break;
            }
            if (c < 0)
            {
                value = null;
                return ByteToken.LiteralEndOfFile;
            }
            switch (c)
            {
                case '[':
                    value = "[";
                    return ByteToken.LiteralArrayOpen;
                case ']':
                    value = "]";
                    return ByteToken.LiteralArrayClose;
                case '<':
                    if (Peek() == '<')
                    {
                        stream.ReadByte();
                        value = "<<";
                        return ByteToken.LiteralDictOpen;
                    }
                    // A single '<' starts a hexadecimal string, and that '<' is already consumed.
                    return ReadHexString(ref value);
                case '>':
                    if (Peek() == '>')
                    {
                        stream.ReadByte();
                        value = ">>";
                        return ByteToken.LiteralDictClose;
                    }
                    value = ">";
                    return ByteToken.LiteralError;
                case '(':
                    return ReadString(ref value);
                case '/':
                    return ReadName(ref value);
                case ')':
                case '{':
                case '}':
                    value = ((char)c).ToString();
                    return ByteToken.LiteralError;
            }

            // Any other byte, including signs and digits, starts a word that runs up to white
            // space or a delimiter. Because ']' is a delimiter, "1]" reads as 1 and then the
            // bracket.
            StringBuilder text = new StringBuilder();
            text.Append((char)c);
            while (true)
            {
                c = Peek();
                if (c < 0 || IsWhitespace(c) || IsDelimiter(c))
                    break;
                text.Append((char)stream.ReadByte());
            }
            string word = text.ToString();
            int integer;
            // Only digits with an optional sign pass. "12" becomes Int32 12, while "1.5" and
            // values outside the Int32 range fall through.
            if (int.TryParse(word, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out integer))
            {
                value = integer;
                return ByteToken.LiteralInteger;
            }
            double number;
            // Only words starting with a digit, a point or a sign can become a Double, so "-.5"
            // gives -0.5. No exponent is allowed, so "1e5" and a bare "-" come back as keywords.
            if ((char.IsDigit(word[0]) || word[0] == '.' || word[0] == '-' || word[0] == '+')
                && double.TryParse(word, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
            {
                value = number;
                return ByteToken.LiteralDouble;
            }
            value = word;
            return ByteToken.LiteralKeyword;
        }

        private ByteToken ReadName(ref object value)
        {
            StringBuilder name = new StringBuilder("/");
            while (true)
            {
                int c = Peek();
                if (c < 0 || IsWhitespace(c) || IsDelimiter(c))
                    break;
                stream.ReadByte();
                // A '#' and two hex digits give one character, so "/A#20B" reads as "/A B". Both
                // bytes after '#' are consumed even when they are not hex.
                if (c == '#')
                {
                    int high = stream.ReadByte(), low = stream.ReadByte();
                    int code;
                    if (high >= 0 && low >= 0 && int.TryParse(new string(new[] { (char)high, (char)low }), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                    {
                        name.Append((char)code);
                        continue;
                    }
                    // value holds the name decoded up to the bad escape.
                    value = name.ToString();
                    return ByteToken.LiteralError;
                }
                // Each byte becomes the char with the same code; no text encoding is applied.
                name.Append((char)c);
            }
            value = name.ToString();
            return ByteToken.LiteralName;
        }

        private ByteToken ReadString(ref object value)
        {
            StringBuilder text = new StringBuilder();
            // depth counts unescaped parentheses, so "(a(b)c)" gives "a(b)c". An escaped
            // parenthesis takes the backslash path and leaves depth alone.
            int depth = 1;
            while (true)
            {
                int c = stream.ReadByte();
                if (c < 0)
                {
                    // A string cut off by the end of the file comes back as an error holding what
                    // was read.
                    value = text.ToString();
                    return ByteToken.LiteralError;
                }
                if (c == '(')
                    depth++;
                else if (c == ')' && --depth == 0)
                    break;
                else if (c == '\\')
                {
                    c = stream.ReadByte();
                    switch (c)
                    {
                        case 'n': text.Append('\n'); continue;
                        case 'r': text.Append('\r'); continue;
                        case 't': text.Append('\t'); continue;
                        case 'b': text.Append('\b'); continue;
                        case 'f': text.Append('\f'); continue;
                        // A backslash before CR, LF or CR LF joins the two lines and adds nothing.
                        case '\r':
                            if (Peek() == '\n')
                                stream.ReadByte();
                            continue;
                        case '\n':
                            continue;
                    }
                    // At most three octal digits are read, and the value is cut to a byte: "\101"
                    // gives 'A', and "\777" gives 511 & 0xFF = 255.
                    if (c >= '0' && c <= '7')
                    {
                        int code = c - '0';
                        for (int i = 0; i < 2 && Peek() >= '0' && Peek() <= '7'; i++)
                            code = code * 8 + (stream.ReadByte() - '0');
                        text.Append((char)(code & 0xFF));
                        continue;
                    }
                    // A backslash at the end of the file: the next read returns -1 and the string
                    // ends as an error.
                    if (c < 0)
                        continue;
                }
                else if (c == '\r')
                {
                    // An end of line inside a string reads as a single line feed.
                    if (Peek() == '\n')
                        stream.ReadByte();
                    c = '\n';
                }
                // Any other escaped character, such as "\(" or "\\", is kept without its
                // backslash.
                text.Append((char)c);
            }
            value = text.ToString();
            return ByteToken.LiteralString;
        }

        private ByteToken ReadHexString(ref object value)
        {
            StringBuilder digits = new StringBuilder();
            while (true)
            {
                int c = stream.ReadByte();
                if (c < 0)
                {
                    value = digits.ToString();
                    return ByteToken.LiteralError;
                }
                if (c == '>')
                    break;
                // White space between digits is dropped, so "<4 1>" gives "41".
                if (IsWhitespace(c))
                    continue;
                if (!Uri.IsHexDigit((char)c))
                {
                    value = digits.ToString();
                    return ByteToken.LiteralError;
                }
                digits.Append((char)c);
            }
            // The digits are returned undecoded, and an odd count is not padded.
            value = digits.ToString();
            return ByteToken.LiteralHexString;
        }

        /// <summary>
        /// Called after the "stream" keyword: offset is where the data starts (after the end of
        /// line), length how far it goes up to "endstream" (its end of line left off). The lexer
        /// then stands on "endstream".
        /// </summary>
        public void GetStreamInfo(out long offset, out long length)
        {
            // One end of line after "stream" is skipped, whether CR LF, LF or a bare CR. Any other
            // byte is stepped back so it counts as data.
            int c = stream.ReadByte();
            if (c == '\r' && Peek() == '\n')
                stream.ReadByte();
            else if (c != '\n' && c != '\r' && c >= 0)
                stream.Seek(-1, SeekOrigin.Current);
            offset = stream.Position;

            byte[] marker = Encoding.ASCII.GetBytes("endstream");
            int matched = 0;
            // With no "endstream", the data runs to the end of the file and the lexer is left
            // there, so the next token is the end of file.
            long end = stream.Length;
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0)
                    break;
                // After a mismatch, matching restarts at 1 when the byte is 'e', since that byte
                // may begin a new "endstream".
                matched = b == marker[matched] ? matched + 1 : (b == marker[0] ? 1 : 0);
                if (matched == marker.Length)
                {
                    // end is the offset of the 'e' of "endstream".
                    end = stream.Position - marker.Length;
                    break;
                }
            }
            stream.Position = end;
            long dataEnd = end;
            // The end of line before "endstream" is not data, so a CR LF, LF or CR there is
            // dropped. For example, data at 100 and "endstream" at 150 after CR LF give length 48.
            if (dataEnd > offset)
            {
                stream.Position = dataEnd - 1;
                int last = stream.ReadByte();
                if (last == '\n')
                {
                    dataEnd--;
                    if (dataEnd > offset)
                    {
                        stream.Position = dataEnd - 1;
                        if (stream.ReadByte() == '\r')
                            dataEnd--;
                    }
                }
                else if (last == '\r')
                    dataEnd--;
                // The stream is set back on "endstream", so the next ReadToken returns it as a
                // keyword.
                stream.Position = end;
            }
            length = dataEnd - offset;
        }
    }
}
