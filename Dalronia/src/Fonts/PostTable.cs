/*
 * Parses and rebuilds a table that maps glyph ids to glyph names. The constructor reads a fixed
 * 32-byte header, then fills the names list in the layout its version selects. GetGlyphIndex,
 * GetName, KeepGlyphs and Save all share that list. KeepGlyphs replaces it with the names of the
 * kept ids in the order given, so afterwards an id means a position in the new list. Save does not
 * write the stored version: it works out a format from the list's contents and writes name data to
 * match.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Collections.Generic;

namespace Dalronia.Fonts
{
    /// <summary>
    ///     Represents the POST table.
    /// </summary>
    class PostTable : IFontWriter
    {
        /// <summary>
        /// Read from the header and exposed through Version, but Save writes the format it computes
        /// from the names instead of this value.
        /// </summary>
        private double version;
        private double    italicAngle;
        private int       underlinePosition;
        private int       underlineThickness;
        private int       isFixedPitch;
        private int       minMemType42;
        private int       maxMemType42;
        private int       minMemType1;
        private int       maxMemType1;

        /// <summary>
        /// Position in this list is the glyph id. Version 3.0 leaves it empty, and GetName then
        /// answers ".notdef" for every id.
        /// </summary>
        private List<String> names = new List<String>();

        /// <summary>
        ///     Initializes a new instance of the <see cref="PostTable"/> class from a stream.
        /// </summary>
        public PostTable(Stream stream)
        {
            // The 32-byte buffer is reused below for the version 2.0 glyph count, which needs only
            // its first two bytes.
            Byte[] pabData = new Byte[0x20];

            stream.Read(pabData, 0x00, 0x20);

            this.version = BigEndianReader.ReadFixed(pabData, 0x00);
            this.italicAngle   = BigEndianReader.ReadFixed(pabData, 0x04);
            this.underlinePosition = BigEndianReader.ReadInt16(pabData, 0x08);
            this.underlineThickness = BigEndianReader.ReadInt16(pabData, 0x0A);
            this.isFixedPitch = BigEndianReader.ReadInt32(pabData, 0x0C);
            this.minMemType42 = BigEndianReader.ReadInt32(pabData, 0x10);
            this.maxMemType42 = BigEndianReader.ReadInt32(pabData, 0x14);
            this.minMemType1 = BigEndianReader.ReadInt32(pabData, 0x18);
            this.maxMemType1 = BigEndianReader.ReadInt32(pabData, 0x1C);

            Int32 count;

            // The version is compared to exact values, so anything other than 1, 2, 2.5, 3 or 4
            // reaches the exception at the end of this chain.
            if (this.version == 1.0)
            {
                // Version 1.0 stores no name data: every entry of the standard list is taken in
                // order, and nothing more is read from the stream.
                count = StandardEncodings.MacGlyphNames.Length;

                for (Int32 i = 0; i < count; i++)
                    this.names.Add(StandardEncodings.MacGlyphNames[i]);
            }
            else if (this.version == 2.0)
            {
                stream.Read(pabData, 0x00, 2);

                count = (Int32)BigEndianReader.ReadUInt16(pabData);

                pabData = new Byte[count * 2];

                stream.Read(pabData, 0x00, count * 2);

                UInt32[] nameIndices = new UInt32[count];

                for (Int32 i = 0; i < count; i++)
                    nameIndices[i] = BigEndianReader.ReadUInt16(pabData, i * 2);

                // Indices above 257 point into the custom string list that follows. Counting them
                // sizes that list, so indices [0, 258, 259] give 2 strings to read and a 3-slot
                // array.
                UInt32 customNameCount = 0;
                for (UInt32 i = 0; i < count; i++)
                {
                    if (nameIndices[i] > 257)
                        customNameCount++;
                }

                // Each custom name has a one-byte length, at most 255, so a 256-byte buffer holds
                // any of them.
                Byte[] nameBuffer = new Byte[256];

                String[] customNames = new String[customNameCount + 1];
                // Slots that are never read, because the stream ends early, stay ".notdef".
                for (Int32 i = 0; i < customNames.Length; i++)
                    customNames[i] = ".notdef";

                Int32 nameLength = 0;
                // Each custom name is a length byte followed by that many bytes. The loop stops at
                // the end of the stream, even if fewer names than counted were read.
                for (Int32 i = 0; i < customNameCount && stream.Position != stream.Length; i++)
                {
                    nameLength = stream.ReadByte();
                    stream.Read(nameBuffer, 0x00, nameLength);

                    customNames[i] = CommonUtilities.BytesToString(nameBuffer, 0x00, nameLength);
                }

                for (Int32 i = 0; i < count; i++)
                {
                    if (nameIndices[i] > 257)
                    {
                        // Index 258 maps to customNames[0] and 259 to customNames[1]. Indices of
                        // 0x8000 and above, or past the array, become ".notdef".
                        if (nameIndices[i] < 0x8000 && nameIndices[i] - 258 < customNames.Length)
                            this.names.Add(customNames[nameIndices[i] - 258]);
                        else
                            this.names.Add(".notdef");

                    }
                    else if (nameIndices[i] < StandardEncodings.MacGlyphNames.Length)
                        this.names.Add(StandardEncodings.MacGlyphNames[nameIndices[i]]);
                    else
                        this.names.Add(".notdef");
                }
            }
            else if (this.version == 2.5)
            {
                // Version 2.5 gives a count, then one signed byte per glyph that is added to the
                // glyph's position. Glyph 5 with byte 0xFE (-2) takes standard name 3.
                count = (Int32)BigEndianReader.ReadUInt16(stream);

                pabData = new Byte[count];

                stream.Read(pabData, 0x00, count);

                for (Int32 i = 0; i < count; i++)
                {
                    Int32 standardIndex = (SByte)pabData[i] + i;

                    // A sum below zero or past the standard list yields ".notdef" instead of an
                    // out-of-range read.
                    if (standardIndex >= 0 && standardIndex < StandardEncodings.MacGlyphNames.Length)
                        this.names.Add(StandardEncodings.MacGlyphNames[standardIndex]);
                    else
                        this.names.Add(".notdef");
                }
            }
            else if (this.version == 3.0)
            {
                // no post names.
            }
            else if (this.version == 4.0)
            {
                // Version 4.0 uses every remaining byte pair, and an odd trailing byte is dropped
                // by the integer division.
                count = (Int32)((stream.Length - stream.Position) / 2);

                pabData = new Byte[count * 2];

                stream.Read(pabData, 0x00, count * 2);

                for (Int32 i = 0; i < count; i++)
                    this.names.Add( ( pabData[i * 2] * 256 + pabData[i * 2 + 1] ).ToString( "X4", CultureInfo.InvariantCulture ) );
            }
            else
                throw new Exception("Unknown POST table format");
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="PostTable"/> class.
        /// </summary>
        public PostTable()
        {
        }

        /// <summary>
        ///     Gets an identifier of the glyph by name.
        /// </summary>
        internal int GetGlyphIndex(String name)
        {
            // IndexOf returns -1 for an absent name. Clamping to 0 sends unknown names to glyph 0,
            // the same as the first entry.
            return Math.Max(this.names.IndexOf(name), 0);
        }

        /// <summary>
        ///     Gets the glyph name by identifier.
        /// </summary>
        internal String GetName(int glyphId)
        {
            // Ids at or past the end of the list, including every id when the list is empty, yield
            // ".notdef".
            if (glyphId < this.names.Count)
                return this.names[glyphId];

            return ".notdef";
        }

        /// <summary>
        ///     Performs subsetting of POST glyphs names.
        /// </summary>
        public void KeepGlyphs(List<int> glyphs)
        {
            Int32               count = glyphs.Count;
            Int32               glyphIndex;
            List<string>   keptNames = new List<string>();

            // Ids past the end are skipped, not padded, so later kept names move down. With 3
            // names and glyphs [0, 5, 2], the result is [names[0], names[2]]. A repeated id is
            // kept twice.
            for (Int32 i = 0; i < count; i++)
            {
                glyphIndex = glyphs[i];

                if (glyphIndex < this.names.Count)
                    keptNames.Add(this.GetName(glyphs[i]));
            }

            this.names = keptNames;
        }

        #region Serialized fields access.

        /// <summary>
        ///     Gets or sets the value representing table version.
        /// </summary>
        [SinceVersion]
        public double Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing italic angle.
        /// </summary>
        [SinceVersion]
        public double ItalicAngle
        {
            get { return this.italicAngle; }
            set { this.italicAngle = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing suggested y-coordinates.
        /// </summary>
        [SinceVersion]
        public int UnderlinePosition
        {
            get { return this.underlinePosition; }
            set { this.underlinePosition = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing suggested thickness for underline.
        /// </summary>
        [SinceVersion]
        public Int32 UnderlineThickness
        {
            get { return this.underlineThickness; }
            set { this.underlineThickness = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing non-zero for fixed pitch fonts.
        /// </summary>
        [SinceVersion]
        public int IsFixedPitch
        {
            get { return this.isFixedPitch; }
            set { this.isFixedPitch = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing minimal memory usage when done as a Type 42 font.
        /// </summary>
        [SinceVersion]
        public int MinMemType42
        {
            get { return this.minMemType42; }
            set { this.minMemType42 = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing maximal memory usage when done as a Type 42 font.
        /// </summary>
        [SinceVersion]
        public Int32 MaxMemType42
        {
            get { return this.maxMemType42; }
            set { this.maxMemType42 = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing minimal memory usage when done as a Type 1 font.
        /// </summary>
        [SinceVersion]
        public int MinMemType1
        {
            get { return this.minMemType1; }
            set { this.minMemType1 = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing maximal memory usage when done as a Type 1 font.
        /// </summary>
        [SinceVersion]
        public Int32 MaxMemType1
        {
            get { return this.maxMemType1; }
            set { this.maxMemType1 = value; }
        }

        /// <summary>
        ///     Gets a glyphs names in table.
        /// </summary>
        [SinceVersion]
        public List<String> Names
        {
            // Returns the live list, so callers' changes reach GetName and Save directly.
            get { return this.names; }
        }

        #endregion

        /// <summary>
        ///     Saves the POST table to the <see cref="Stream"/>.
        /// </summary>
        public void Save(Stream stream, IFontInfo fontInfo)
        {
            // The format starts at 0, meaning undecided. An empty list picks 3, with no name data.
            Int32                             nameCount    = this.names.Count;
            Double                        format = 0;

            if (nameCount == 0)
                format = 3;

            // Format 1 is chosen only when there are exactly 258 names that match the standard
            // list entry for entry. Any mismatch resets the format to undecided.
            if (nameCount == 258)
            {
                format = 1;

                for (int i = 0; i < 258; i++)
                {
                    if (this.names[i] != StandardEncodings.MacGlyphNames[i])
                    {
                        format = 0;
                        break;
                    }
                }
            }

            // This is filled here only if the 2.5 test runs. Otherwise it is filled lazily before
            // name data is written.
            List<String> standardNames   = new List<String>();

            // The 2.5 layout is tried only for 256 names or fewer, and only when neither format 1
            // nor format 3 was already chosen.
            if (nameCount <= 256 && format == 0)
            {
                format = 2.5;

                for (int i = 0; i < 258; i++)
                    standardNames.Add(StandardEncodings.MacGlyphNames[i]);

                for (int i = 0; i < nameCount; i++)
                {
                    if (standardNames.IndexOf(this.names[i]) - i <= 255)
                        format = 0;
                }
            }

            // Any format still undecided falls back to 2, which can hold arbitrary names.
            if (format == 0)
                format = 2;

            // The header fields are written in the same order and widths the constructor reads
            // them, with the computed format in place of the version.
            BigEndianWriter.WriteFixed(stream, format);
            BigEndianWriter.WriteFixed(stream, this.italicAngle);
            BigEndianWriter.WriteInt16(stream, this.underlinePosition);
            BigEndianWriter.WriteInt16(stream, this.underlineThickness);
            BigEndianWriter.WriteUInt32(stream, (UInt32)this.isFixedPitch);
            BigEndianWriter.WriteUInt32(stream, (UInt32)this.minMemType42);
            BigEndianWriter.WriteUInt32(stream, (UInt32)this.maxMemType42);
            BigEndianWriter.WriteUInt32(stream, (UInt32)this.minMemType1);
            BigEndianWriter.WriteUInt32(stream, (UInt32)this.maxMemType1);

            // Formats 1 and 3 carry nothing after the header.
            if (format == 3 || format == 1)
                return;

            if (standardNames.Count == 0)
            {
                for (int i = 0; i < 258; i++)
                    standardNames.Add(StandardEncodings.MacGlyphNames[i]);
            }

            // The fractional format is compared with a tolerance rather than by exact equality.
            if (
                Math.Abs(format - 2.5) < 0.001
            )
            {
                // For each glyph, one byte is written: its standard index minus its position, so
                // standard index 3 at position 5 writes -2 as 0xFE.
                BigEndianWriter.WriteUInt16(stream, (UInt32)nameCount);

                for (int i = 0; i < nameCount; i++)
                    stream.WriteByte((Byte)(standardNames.IndexOf(this.names[i]) - i));
            }
            else if (Math.Abs(format - 2.0) < 0.001)
            {
                ArrayList glyphNameData = new ArrayList();

                // For each glyph, a 16-bit index is written. A name found in the standard list
                // uses its index there. Any other name gets the next number from 258, and its
                // string is queued.
                BigEndianWriter.WriteUInt16(stream, (UInt32)nameCount);

                // Each non-standard occurrence takes a new number, even a repeated name. With
                // names "foo" then "bar", they get 258 and 259.
                int nextIndex = 258;
                int dataLength = 0;

                for (int i = 0; i < nameCount; i++)
                {
                    if (standardNames.Contains(this.names[i]))
                        BigEndianWriter.WriteUInt16(stream, (UInt32)standardNames.IndexOf(this.names[i]));
                    else
                    {
                        BigEndianWriter.WriteUInt16(stream, (UInt32)nextIndex);

                        int   nameLength = this.names[i].Length;
                        dataLength += nameLength + 1;
                        byte[]    pabData = new Byte[nameLength + 1];

                        // The (byte) casts keep only the low 8 bits of the length and of each
                        // character.
                        pabData[0] = (byte)nameLength;

                        for (int j = 0; j < nameLength; j++)
                            pabData[j + 1] = (byte)this.names[i][j];

                        glyphNameData.Add(pabData);

                        nextIndex++;
                    }
                }

                // The queued strings follow all the indices, in the order their numbers were
                // given, as length byte plus characters: 3 'f' 'o' 'o', then 3 'b' 'a' 'r'.
                for (int i = 0; i < glyphNameData.Count; i++)
                    stream.Write((Byte[])glyphNameData[i], 0, ((Byte[])glyphNameData[i]).Length);
            }
        }
    }
}
