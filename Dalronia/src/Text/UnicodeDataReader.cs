/*
 * Fills a CharInfo array, indexed by code point, with Unicode character properties. LoadTable
 * parses a compact hex-encoded table through a block buffer that the instance refills as it is
 * read. LoadResources instead walks the assembly's embedded text resources and passes each one to
 * a static loader chosen by its name suffix. Most of those loaders share ReadLine, m_readHex and
 * m_skip: they read the stream byte by byte, turn each property name into a numeric code through a
 * TagTable, and write that code over every code point in the line's range. The array is indexed
 * without bounds checks, so the caller must size it to cover every code point that appears.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;
using Dalronia.Fonts;
using Dalronia.Collections;
using Dalronia.Text;

namespace Dalronia.Text
{
    internal class UnicodeDataReader
    {
        /// <summary>
        /// Sets both the size of each refill and the length of the buffer, so a single Read can
        /// never overrun Buffer.
        /// </summary>
        const int DefaultBlockSize = 0x1000;

        /// <summary>
        /// Buffer holds the bytes from the last Read. BufferLength is how many of them are valid,
        /// and Position indexes the next unread byte. When Position &gt;= BufferLength, the buffer
        /// is used up.
        /// </summary>
        protected byte[] Buffer;
        protected int BlockSize;
        protected int BufferLength;
        protected int Position;
        protected Stream Source;

        public UnicodeDataReader()
            : this(null)
        { }
        /// <summary>
        /// Position starts at the block size while BufferLength is 0, so the first EndOfData check
        /// sees an empty buffer and calls m_read to load the first block.
        /// </summary>
        public UnicodeDataReader(Stream stream)
        {
            Source = stream;
            BlockSize = DefaultBlockSize;
            Position = DefaultBlockSize;
            Buffer = new byte[DefaultBlockSize];
        }
      
        /// <summary>
        /// EndOfData refills the buffer as a side effect, and it is true only when the buffer is
        /// used up and the refill returns nothing. Testing it before each use of Current keeps
        /// Buffer[Position] within the valid bytes.
        /// </summary>
        private bool EndOfData
        {
            get
            {
                return Position >= BufferLength && !m_read();
            }
        }

        private byte Current
        {
            get
            {
                return Buffer[Position];
            }
        }

        /// <summary>
        /// Reads one code point or one range after any whitespace. It accepts "XXXX", "XXXX..YYYY"
        /// or "XXXX-YYYY"; for example, "41..5A" gives start 0x41 and end 0x5A, and a lone "41"
        /// gives start = end = 0x41. If no hex digit follows the whitespace, start and end are left
        /// as they were.
        /// </summary>
        private void m_readCode(ref Int32 start, ref Int32 end)
        {
            Skip();

            if (!EndOfData && CommonUtilities.IsHexDigit(Current))
            {
                start = 0;
                while (!EndOfData && CommonUtilities.IsHexDigit(Current))
                {
                    start = (start << 4) | CommonUtilities.HexDigitValue((Int32)(Current));
                    Position++;
                }

                // A single '.' that is not followed by a second one is rejected as an invalid
                // point.
                if (!EndOfData && Current == '.') //Next is a range of codes
                {
                    Position++;
                    if (!EndOfData && Current == '.')
                    {
                        Position++;
                        end = 0;
                        while (!EndOfData && CommonUtilities.IsHexDigit(Current))
                        {
                            end = (end << 4) | CommonUtilities.HexDigitValue((Int32)(Current));
                            Position++;
                        }

                        // An end equal to start is accepted as a one-code range; only a descending
                        // range throws.
                        if (end < start)
                        {
                            throw new Exception("Unicode : Invalid unicode range");
                        }
                    }
                    else
                        throw new Exception("Unicode : Invalid point");
                }
                else if (!EndOfData && Current == '-') //Next is a range of codes
                {
                    Position++;
                    end = 0;

                    while (!EndOfData && CommonUtilities.IsHexDigit(Current))
                    {
                        end = (end << 4) | CommonUtilities.HexDigitValue((Int32)(Current));
                        Position++;
                    }

                    if (end < start)
                    {
                        throw new Exception("Unicode : Invalid unicode range");
                    }
                }
                else
                    end = start;
            }
        }

        /// <summary>
        /// Consumes whitespace across buffer refills and stops at the first byte that is not
        /// whitespace. At the end of data it returns without consuming anything.
        /// </summary>
        private void Skip()
        {
            while (Position < BufferLength || m_read())
            {
                if (char.IsWhiteSpace((Char)Buffer[Position]))
                    Position++;
                else
                    break;
            }
        }

        /// <summary>
        /// Reads a new block only when the buffer is used up and returns false otherwise, even if
        /// bytes remain. Callers therefore pair it with Position &lt; BufferLength rather than
        /// calling it alone.
        /// </summary>
        private bool m_read()
        {
            if (Position >= BufferLength)
            {
                BufferLength = Source.Read(Buffer, 0, BlockSize);
                Position = 0;
                return (BufferLength > 0);
            }

            return false;
        }

        /// <summary>
        /// Each record is a run of fixed-width hex fields. In order, they are 3 digits for
        /// Category, 2 each for the next four fields, 1 for GraphemeBreakClass, four signed 4-digit
        /// values, and 2 digits for CharSet. An optional ':' list of codes follows, and the record
        /// is copied into each of those codes.
        /// </summary>
        public void LoadTable(Stream stream, ref CharInfo[] entries)
        {
            Source = stream;
            BlockSize = DefaultBlockSize;
            // Setting both counters to 0 forces a fresh Read on the first EndOfData check and
            // discards any bytes still buffered from an earlier stream.
            BufferLength = Position = 0;

            Int32 start = 0;
            Int32 end = 0;
            CharInfo info;

            while (!EndOfData)
            {
                info = new CharInfo();
                info.Category = (CharWidthTable)ReadHex(3);
                info.GeneralGroup = (Byte)ReadHex(2);
                info.LineBreakClass = (Byte)ReadHex(2);
                info.WordBreakClass = (Byte)ReadHex(2);
                info.SentenceBreakClass = (Byte)ReadHex(2);
                info.GraphemeBreakClass = (Byte)ReadHex(1);

                // A sign digit comes before each 4-digit value: 0 keeps it positive and any other
                // digit negates it. For example, "1" followed by "0020" gives -32.
                if (ReadHex(1) == 0)
                    info.NumericValue = (Int16)ReadHex(4);
                else
                    info.NumericValue = (Int16)(-ReadHex(4));

                if (ReadHex(1) == 0)
                    info.UpperCaseDelta = (Int16)ReadHex(4);
                else
                    info.UpperCaseDelta = (Int16)(-ReadHex(4));

                if (ReadHex(1) == 0)
                    info.LowerCaseDelta = (Int16)ReadHex(4);
                else
                    info.LowerCaseDelta = (Int16)(-ReadHex(4));

                if (ReadHex(1) == 0)
                    info.TitleCaseDelta = (Int16)ReadHex(4);
                else
                    info.TitleCaseDelta = (Int16)(-ReadHex(4));

                info.CharSet = (Byte)ReadHex(2);

                // Codes are listed only after a ':'. Without one, the record is parsed but no
                // entry is written.
                if (!EndOfData && Current == ':')
                {
                    Position++;
                    Skip();

                    // The list ends at a carriage return (0x0d). Entries inside it are separated
                    // by ';' and may be single codes or ranges.
                    while (!EndOfData && Current != 0x0d)
                    {
                        m_readCode(ref start, ref end);
                        if (!EndOfData && Current == ';')
                            Position++;
                        for (Int32 k = start; k <= end; k++)
                        {
                            entries[k] = info;
                        }
                    }
                }
                // Steps over the byte that ended the record before the next record is parsed.
                Position++;
            }
        }

        /// <summary>
        /// Builds a value from up to count hex digits. For example, "1F4" with count 3 gives 0x1F4
        /// = 500. If the data ends early, it returns the digits read so far.
        /// </summary>
        protected Int32 ReadHex(int count)
        {
            Int32 r = 0;

            for (int i = 0; i < count && !EndOfData; i++)
            {
                r = (r << 4) | CommonUtilities.HexDigitValue((Int32)(Current));
                Position++;
            }

            return (r);
        }

        /// <summary>
        /// Each resource is matched by its name suffix. Only the first matching branch handles a
        /// name, and names that match no suffix are ignored. Loaders run in the order the assembly
        /// lists its resources, and each one overwrites only the fields it sets.
        /// </summary>
        public static void LoadResources(CharInfo[] entries)
        {
            foreach (String name in Assembly.GetExecutingAssembly().GetManifestResourceNames())
            {
                if (name.EndsWith("LineBreak.txt"))
                {
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
                        m_loadFromLineBreak(stream, entries);
                }
                else if (name.EndsWith("GraphemeBreakProperty.txt"))
                {
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
                        m_loadFromGraphemeBreakProperty(stream, entries);
                }
                else if (name.EndsWith("WordBreakProperty.txt"))
                {
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
                        m_loadFromWordBreakProperty(stream, entries);
                }
                else if (name.EndsWith("Scripts.txt"))
                {
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
                        m_loadFromScripts(stream, entries);
                }
                else if (name.EndsWith("DerivedBidiClass.txt"))
                {
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
                        m_loadFromDerivedBidiClass(stream, entries);
                }
                else if (name.EndsWith("DerivedEastAsianWidth.txt"))
                {
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
                        m_loadFromDerivedEastAsianWidth(stream, entries);
                }
                else if (name.EndsWith("BidiMirroring.txt"))
                {
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
                        m_loadFromBidiMirroring(stream, entries);
                }
                else if (name.EndsWith("UnicodeData.txt"))
                {
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
                        m_loadFromUnicodeData(stream, entries);
                }
                else if (name.EndsWith("Blocks.txt"))
                {
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
                        m_loadFromBlocks(stream, entries);
                }
            }
        }

        /// <summary>
        /// Each pair read is stored as the code minus its mirror code. For example, a code of 0x28
        /// with a mirror of 0x29 stores -1.
        /// </summary>
        private static void m_loadFromBidiMirroring(Stream stream, CharInfo[] entries)
        {
            Int32 high;
            Int16 low;

            while (m_readMirroring(out high, out low, stream))
            {
                entries[high].NumericValue = low;
            }
            stream.Close();
        }

        /// <summary>
        /// Lines that are empty or do not start with a hex digit, such as comments, are skipped.
        /// Each data line gets the next block number, starting at 1, and that number is written
        /// into CharSet for the line's range from the end down to the start.
        /// </summary>
        private static void m_loadFromBlocks(Stream stream, CharInfo[] entries)
        {
            StreamReader reader = new StreamReader(stream);

            Byte block = 1;
            while (!reader.EndOfStream)
            {
                String line = reader.ReadLine();
                if (line.Length == 0 || CommonUtilities.HexDigitValue(line[0]) < 0)
                    continue;
                Int32 dot = line.IndexOf('.');
                // The start code is the hex text before the first '.', so ParseHex is given
                // exactly the digits in front of the "..".
                Int32 start = ParseHex(line, dot);
                line = line.Substring(dot + 2, dot);

                for (Int32 k = ParseHex(line, dot); k >= start; k--)
                {
                    entries[k].CharSet = block;
                }

                block += 1;
            }
        }

        /// <summary>
        /// Word-break property names map to the small codes registered below, and every code point
        /// in each parsed range receives the looked-up tag's code.
        /// </summary>
        private static void m_loadFromWordBreakProperty(Stream stream, CharInfo[] entries)
        {
            Int32 start;
            Int32 end;
            Tag tag;

            StringBuilder builder = new StringBuilder();
            TagTable table = new TagTable(8, false);
            table.RegisterTag("ALetter", 2);
            table.RegisterTag("Any", 0);
            table.RegisterTag("ExtendNumLet", 6);
            table.RegisterTag("Format", 10);
            table.RegisterTag("Katakana", 1);
            table.RegisterTag("MidLetter", 3);
            table.RegisterTag("MidNum", 4);
            table.RegisterTag("Numeric", 5);

            while (ReadLine(out start, out end, stream, out tag, table, builder))
            {
                for (Int32 k = start; k <= end; k++)
                    entries[k].WordBreakClass = (Byte)tag.Code;
            }

            stream.Close();
        }

        /// <summary>
        /// Each line is a ';'-separated record whose first field is the code point. The case
        /// mappings come after the twelfth ';', in the order upper, lower and title. Each mapping
        /// is stored as a delta from the code, or 0 when the field is empty.
        /// </summary>
        private static void m_loadFromUnicodeData(Stream stream, CharInfo[] entries)
        {
            StreamReader reader = new StreamReader(stream);

            while (!reader.EndOfStream)
            {
                String line = reader.ReadLine();
                Int32 separator = line.IndexOf(';');
                Int32 code = ParseHex(line, separator);
                Int32 fields = 0;
                Int32 k = 0;

                // Counting separators locates the start of the mapping fields. k stops on the
                // twelfth ';', so k + 1 is the first character of the uppercase field.
                for (; k < line.Length; k++)
                {
                    if (line[k] == ';')
                        fields += 1;
                    if (fields == 12)
                        break;
                }

                Int32 mappingStart = k + 1;
                String mappings = line.Substring(mappingStart);
                Int32 first = mappings.IndexOf(';');
                String value = mappings.Substring(0, first);

                if (String.IsNullOrEmpty(value))
                    entries[code].UpperCaseDelta = 0;
                else
                    entries[code].UpperCaseDelta = (Int16)(ParseHex(value, 4) - code);

                Int32 second = mappings.IndexOf(';', first + 1);
                value = mappings.Substring(first + 1, second - first - 1);

                if (String.IsNullOrEmpty(value))
                    entries[code].LowerCaseDelta = 0;
                else
                    entries[code].LowerCaseDelta = (Int16)(ParseHex(value, 4) - code);

                value = mappings.Substring(second + 1);

                // An empty titlecase field falls back to the uppercase delta just stored, not to 0
                // as the other two fields do.
                if (!String.IsNullOrEmpty(value))
                    entries[code].TitleCaseDelta = (Int16)(ParseHex(value, 4) - code);
                else
                    entries[code].TitleCaseDelta = (Int16)(entries[code].UpperCaseDelta);
            }

            reader.Close();
        }

        /// <summary>
        /// Reads exactly count characters as hex digits from the start of text. For example, "00E9"
        /// with count 4 gives 0xE9 = 233. A count larger than the text's length throws.
        /// </summary>
        private static Int32 ParseHex(String text, Int32 count)
        {
            Int32 result = 0;

            for (Int32 i = 0; i < count; i++)
            {
                result = result * 16;
                result = result + CommonUtilities.HexDigitValue(text[i]);
            }

            return (result);
        }

        /// <summary>
        /// Grapheme-break names are matched case-sensitively as registered, so "L", "LV" and "LVT"
        /// each get their own code. Each parsed range is filled with the tag's code.
        /// </summary>
        private static void m_loadFromGraphemeBreakProperty(Stream stream, CharInfo[] entries)
        {
            Int32 start;
            Int32 end;
            Tag tag;

            StringBuilder builder = new StringBuilder();
            TagTable table = new TagTable(10, false);
            table.RegisterTag("Any", 0);
            table.RegisterTag("Control", 2);
            table.RegisterTag("CR", 9);
            table.RegisterTag("Extend", 3);
            table.RegisterTag("L", 4);
            table.RegisterTag("LF", 1);
            table.RegisterTag("LV", 7);
            table.RegisterTag("LVT", 8);
            table.RegisterTag("V", 5);
            table.RegisterTag("T", 6);

            while (ReadLine(out start, out end, stream, out tag, table, builder))
            {
                for (Int32 k = start; k <= end; k++)
                    entries[k].SentenceBreakClass = (Byte)tag.Code;
            }

            stream.Close();
        }

        /// <summary>
        /// Line-break classes use two-letter names. Each one is registered with the numeric code
        /// that is written for every code point in the line's range.
        /// </summary>
        private static void m_loadFromLineBreak(Stream stream, CharInfo[] entries)
        {
            Int32 start;
            Int32 end;
            Tag tag;

            StringBuilder builder = new StringBuilder();
            TagTable table = new TagTable(36, false);
            table.RegisterTag("AI", 34);
            table.RegisterTag("AL", 27);
            table.RegisterTag("B2", 35);
            table.RegisterTag("BA", 32);
            table.RegisterTag("BB", 31);
            table.RegisterTag("BK", 16);
            table.RegisterTag("CB", 6);
            table.RegisterTag("CL", 18);
            table.RegisterTag("CM", 3);
            table.RegisterTag("CR", 1);
            table.RegisterTag("EX", 21);
            table.RegisterTag("GL", 5);
            table.RegisterTag("H2", 14);
            table.RegisterTag("H3", 15);
            table.RegisterTag("HY", 30);
            table.RegisterTag("ID", 28);
            table.RegisterTag("IN", 29);
            table.RegisterTag("IS", 23);
            table.RegisterTag("JL", 11);
            table.RegisterTag("JT", 13);
            table.RegisterTag("JV", 12);
            table.RegisterTag("LF", 2);
            table.RegisterTag("NL", 9);
            table.RegisterTag("NS", 20);
            table.RegisterTag("NU", 26);
            table.RegisterTag("OP", 17);
            table.RegisterTag("PO", 25);
            table.RegisterTag("PR", 24);
            table.RegisterTag("QU", 19);
            table.RegisterTag("SA", 33);
            table.RegisterTag("SG", 4);
            table.RegisterTag("SP", 7);
            table.RegisterTag("SY", 22);
            table.RegisterTag("WJ", 10);
            table.RegisterTag("XX", 0);
            table.RegisterTag("ZW", 8);

            while (ReadLine(out start, out end, stream, out tag, table, builder))
            {
                for (Int32 k = start; k <= end; k++)
                    entries[k].LineBreakClass = (Byte)tag.Code;
            }

            stream.Close();
        }

        /// <summary>
        /// Script names are mapped to the numeric codes registered below. These codes are wider
        /// than a byte and are cast to CharWidthTable when they are stored.
        /// </summary>
        private static void m_loadFromScripts(Stream stream, CharInfo[] entries)
        {
            Int32 high, low;
            Tag Value;

            StringBuilder buffer = new StringBuilder();
            TagTable table = new TagTable(67, false);
            table.RegisterTag("Arabic", 160);
            table.RegisterTag("Armenian", 230);
            table.RegisterTag("Balinese", 360);
            table.RegisterTag("Bengali", 325);
            table.RegisterTag("Bopomofo", 285);
            table.RegisterTag("Braille", 570);
            table.RegisterTag("Buginese", 367);
            table.RegisterTag("Buhid", 372);
            table.RegisterTag("Canadian_Aboriginal", 440);
            table.RegisterTag("Cherokee", 445);
            table.RegisterTag("Common", 998);
            table.RegisterTag("Coptic", 204);
            table.RegisterTag("Cuneiform", 20);
            table.RegisterTag("Cypriot", 403);
            table.RegisterTag("Cyrillic", 220);
            table.RegisterTag("Deseret", 250);
            table.RegisterTag("Devanagari", 315);
            table.RegisterTag("Ethiopic", 430);
            table.RegisterTag("Georgian", 240);
            table.RegisterTag("Glagolitic", 225);
            table.RegisterTag("Gothic", 206);
            table.RegisterTag("Greek", 200);
            table.RegisterTag("Gujarati", 320);
            table.RegisterTag("Gurmukhi", 310);
            table.RegisterTag("Han", 500);
            table.RegisterTag("Hangul", 286);
            table.RegisterTag("Hanunoo", 371);
            table.RegisterTag("Hebrew", 125);
            table.RegisterTag("Hiragana", 410);
            table.RegisterTag("Inherited", 908);
            table.RegisterTag("Kannada", 345);
            table.RegisterTag("Katakana", 411);
            table.RegisterTag("Kharoshthi", 305);
            table.RegisterTag("Khmer", 355);
            table.RegisterTag("Lao", 356);
            table.RegisterTag("Latin", 215);
            table.RegisterTag("Limbu", 336);
            table.RegisterTag("Linear_B", 401);
            table.RegisterTag("Malayalam", 347);
            table.RegisterTag("Mongolian", 145);
            table.RegisterTag("Myanmar", 350);
            table.RegisterTag("New_Tai_Lue", 354);
            table.RegisterTag("Nko", 165);
            table.RegisterTag("Ogham", 212);
            table.RegisterTag("Old_Italic", 210);
            table.RegisterTag("Old_Persian", 30);
            table.RegisterTag("Oriya", 327);
            table.RegisterTag("Osmanya", 260);
            table.RegisterTag("Phags_Pa", 331);
            table.RegisterTag("Phoenician", 115);
            table.RegisterTag("Runic", 211);
            table.RegisterTag("Shavian", 281);
            table.RegisterTag("Sinhala", 348);
            table.RegisterTag("Syloti_Nagri", 316);
            table.RegisterTag("Syriac", 135);
            table.RegisterTag("Tagalog", 370);
            table.RegisterTag("Tagbanwa", 373);
            table.RegisterTag("Tai_Le", 353);
            table.RegisterTag("Tamil", 346);
            table.RegisterTag("Telugu", 340);
            table.RegisterTag("Thaana", 170);
            table.RegisterTag("Thai", 352);
            table.RegisterTag("Tibetan", 330);
            table.RegisterTag("Tifinagh", 120);
            table.RegisterTag("Ugaritic", 40);
            table.RegisterTag("Yi", 460);
            table.RegisterTag("Zzzz", 999);

            while (ReadLine(out high, out low, stream, out Value, table, buffer))
            {
                for (Int32 k = high; k <= low; k++)
                    entries[k].Category = (CharWidthTable)Value.Code;
            }

            stream.Close();
        }

        /// <summary>
        /// East Asian width names map to the codes 0 to 5, which are stored as bytes for each code
        /// point in the range.
        /// </summary>
        private static void m_loadFromDerivedEastAsianWidth(Stream stream, CharInfo[] entries)
        {
            Int32 high, low;
            Tag Value;

            StringBuilder buffer = new StringBuilder();
            TagTable table = new TagTable(6, false);
            table.RegisterTag("A", 1);
            table.RegisterTag("F", 4);
            table.RegisterTag("H", 2);
            table.RegisterTag("N", 0);
            table.RegisterTag("Na", 5);
            table.RegisterTag("W", 3);

            while (ReadLine(out high, out low, stream, out Value, table, buffer))
            {
                for (Int32 k = high; k <= low; k++)
                    entries[k].GraphemeBreakClass = (byte)Value.Code;
            }

            stream.Close();
        }

        /// <summary>
        /// Bidi class names map to the codes 0 to 18, which are stored as bytes for each code point
        /// in the range.
        /// </summary>
        private static void m_loadFromDerivedBidiClass(Stream stream, CharInfo[] entries)
        {
            Int32 high, low;
            Tag Value;

            StringBuilder buffer = new StringBuilder();
            TagTable table = new TagTable(19, false);
            table.RegisterTag("AL", 4);
            table.RegisterTag("AN", 11);
            table.RegisterTag("B", 15);
            table.RegisterTag("BN", 14);
            table.RegisterTag("CS", 12);
            table.RegisterTag("EN", 8);
            table.RegisterTag("ES", 9);
            table.RegisterTag("ET", 10);
            table.RegisterTag("L", 0);
            table.RegisterTag("LRE", 1);
            table.RegisterTag("LRO", 2);
            table.RegisterTag("NSM", 13);
            table.RegisterTag("ON", 18);
            table.RegisterTag("PDF", 7);
            table.RegisterTag("R", 3);
            table.RegisterTag("RLE", 5);
            table.RegisterTag("RLO", 6);
            table.RegisterTag("S", 16);
            table.RegisterTag("WS", 17);

            while (ReadLine(out high, out low, stream, out Value, table, buffer))
            {
                for (Int32 k = high; k <= low; k++)
                    entries[k].GeneralGroup = (byte)Value.Code;
            }

            stream.Close();
        }

        /// <summary>
        /// input holds a byte that has already been read. Digits are folded in until a byte that is
        /// not hex arrives, and that byte is left in input for the caller to inspect. For example,
        /// "0028;" returns 0x28 with input set to ';'.
        /// </summary>
        private static Int32 m_readHex(Stream stream, ref Int32 input)
        {
            Int32 result = 0;
            Int32 digit;

            do
            {
                digit = CommonUtilities.HexDigitValue(input);

                if (digit < 0)
                    break;

                result = (16 * result) + digit;
                input = stream.ReadByte();
            } while (true);

            return (result);
        }

        /// <summary>
        /// Discards bytes up to and including the next line feed, or until the end of the stream.
        /// If input is already a line feed, nothing more is read.
        /// </summary>
        private static void m_skip(Stream stream, int input)
        {
            while (input != 0x0a && input >= 0)
            {
                input = stream.ReadByte();
            }
        }

        /// <summary>
        /// Returns false only at the end of the stream. Lines that start with a byte that is not
        /// hex are skipped whole. After the code, one byte is discarded and the next one starts the
        /// mirror value. The rest of the line is then dropped so the next call begins on a fresh
        /// line.
        /// </summary>
        private static bool m_readMirroring(out Int32 code, out Int16 mirror, Stream stream)
        {
            code = mirror = 0;
            int input;

            while ((input = stream.ReadByte()) >= 0)
            {
                if (CommonUtilities.HexDigitValue(input) < 0)
                {
                    m_skip(stream, input);
                    continue;
                }

                code = m_readHex(stream, ref input);
                stream.ReadByte();
                input = stream.ReadByte();
                mirror = (short)(m_readHex(stream, ref input));
                mirror = (short)(code - mirror);
                m_skip(stream, input);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses one data line of the form "start[..end] ; Name ...". For example, "0041..005A ;
        /// ALetter # ..." gives high 0x41, low 0x5A and the tag for "ALetter". Comment and blank
        /// lines are skipped, and the method returns false once the stream ends.
        /// </summary>
        private static bool ReadLine(out int high, out int low, Stream stream, out Tag tag, TagTable table, StringBuilder buffer)
        {
            // The shared builder is cleared so the tag name from the previous line does not carry
            // over.
            buffer.Length = 0;
            high = low = 0;
            tag = null;
            int input;

            while ((input = stream.ReadByte()) >= 0)
            {
                if (CommonUtilities.HexDigitValue(input) < 0)
                {
                    m_skip(stream, input);
                    continue;
                }

                high = m_readHex(stream, ref input);

                // A '.' means a range. The second '.' is discarded and the byte after it starts
                // the end code.
                if (input == '.')
                {
                    stream.ReadByte();
                    input = stream.ReadByte();
                    low = m_readHex(stream, ref input);
                }
                else
                    low = high;

                // Anything between the code and the ';', such as padding spaces, is skipped.
                while (input != ';')
                {
                    input = stream.ReadByte();
                }

                do
                {
                    input = stream.ReadByte();
                } while (input == ' ');

                // The property name is read up to the first space after it, so a name must be
                // followed by a space before the rest of the line.
                do
                {
                    buffer.Append((char)input);
                    input = stream.ReadByte();
                } while (input != ' ');

                tag = table.LookupTag(buffer.ToString());
                m_skip(stream, input);
                return true;
            }

            return false;
        }
    }
}
