/*
 * Parses a CFF font program from a seekable stream and keeps that stream so later calls can read
 * charstrings and subroutines from it on demand. The constructor reads the header and the Name,
 * Top DICT, String and Global Subr INDEXes in order. It then follows Top DICT offsets to
 * CharStrings, charset, encoding, the FDArray and FDSelect of CID-keyed fonts, and the Private
 * DICT. Glyph access wraps raw charstring bytes in CharStringInterpreter objects and caches each
 * glyph's outline by index, and interpreters come back here for biased local or global
 * subroutines. Subset renumbers glyphs and renames the font, after which Save writes a rebuilt CFF
 * instead of copying the source bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using Dalronia.Fonts;

namespace Dalronia.Fonts
{
    class CffFont : IStemMetrics
    {
        /// <summary>
        /// Set only by Subset; Save copies the source stream byte for byte while this is false and
        /// rebuilds the font once it is true.
        /// </summary>
        bool subsetted;
        /// <summary>
        /// Source stream, held for the object's lifetime because local subroutines, charstrings and
        /// the unsubsetted Save all read from it after construction.
        /// </summary>
        Stream stream;
        int majorVersion, minorVersion, headerSize;
        int offSize;
        CffIndex globalSubrs, charStrings;
        CharsetTable charset;
        CustomEncoding encoding;
        CffDictionary privateDict;
        int glyphCount;
        /// <summary>
        /// Guards LoadLocalSubrs so the Subrs INDEX is read at most once, even when the private
        /// dictionary has no Subrs entry.
        /// </summary>
        bool localSubrsLoaded;
        /// <summary>
        /// Starts as an empty index so Count is 0 and Save writes no local Subrs when the font has
        /// none or they were never loaded.
        /// </summary>
        CffIndex localSubrs = new CffIndex();
        /// <summary>
        /// Zero means not parsed yet; WeightValue fills it lazily from the Weight string.
        /// </summary>
        int weightValue;
        /// <summary>
        /// String IDs start at -1 so that a key missing from every Top DICT reads back as "&lt;Not
        /// Specified&gt;" through GetString.
        /// </summary>
        int versionSid = -1, noticeSid = -1, copyrightSid = -1, fullNameSid = -1, familyNameSid = -1, weight = -1;
        /// <summary>
        /// Defaults kept when the Top DICT has no UnderlinePosition or UnderlineThickness entry,
        /// since ReadInt only overwrites a value whose key is present.
        /// </summary>
        int underlinePosition = -100, underlineThickness = 50;
        bool isFixedPitch;
        double italicAngle;
        int paintType, uniqueId;
        double fontScale;
        WeightClass charstringType = WeightClass.Type2;
        int strokeWidth, charsetOffset, encodingOffset, charStringsOffset;
        /// <summary>
        /// Default matrix of 0.001 scale; UnitsPerEm turns it into 1000 unless the Top DICT
        /// supplies another FontMatrix.
        /// </summary>
        double[] fontMatrix = new double[] { 0.001, 0, 0, 0.001, 0, 0 };
        Rectangle fontBBox = new Rectangle(0, 0, 0, 0);
        int privateSize, privateOffset, syntheticBase;
        double[] xuid;
        int postScriptSid = -1, baseFontNameSid = -1, registrySid = -1, orderingSid = -1, supplement;
        int cidFontVersion, cidFontRevision, cidFontType;
        /// <summary>
        /// Default CID count kept unless a Top DICT has a CidCount entry.
        /// </summary>
        int cidCount = 8720;
        int uidBase, fdArrayOffset, fdSelectOffset;
        /// <summary>
        /// Set only when a Top DICT carries the ROS entry.
        /// </summary>
        internal bool hasCidData;
        /// <summary>
        /// Outline cache keyed by glyph index; Subset clears it because the indexes change meaning
        /// after renumbering.
        /// </summary>
        Dictionary<int, GlyphOutline> outlines = new Dictionary<int, GlyphOutline>();
        List<string> fontNames = new List<string>();
        /// <summary>
        /// Parsed Top DICTs in file order; Subset edits only element 0, and Save strips FD keys
        /// from and writes every entry.
        /// </summary>
        System.Collections.ArrayList topDicts = new System.Collections.ArrayList();
        int fontNameSid = -1;
        /// <summary>
        /// Custom strings from the String INDEX; SID n above the standard strings maps to entry n
        /// minus the standard string count.
        /// </summary>
        List<string> strings = new List<string>();
        double[] familyBlues, familyOtherBlues, stemSnapH, stemSnapV;
        double[] blueValues, otherBlues;
        double blueScale = 0.039625;
        int blueShift = 7, blueFuzz = 1;
        double stdHW;
        double stdVW;
        double expansionFactor = 0.06;
        bool forceBold;
        int languageGroup, initialRandomSeed, subrsOffset, defaultWidthX, nominalWidthX;
        /// <summary>
        /// The four FD fields stay null for fonts without FDArray or FDSelect offsets; ReadSubrData
        /// and GetSubroutine take the non-CID path when fdSelect is null.
        /// </summary>
        List<CffDictionary> fdTopDicts;
        List<CffDictionary> fdPrivates;
        /// <summary>
        /// Parallel to fdTopDicts: entry k holds FD k's local Subrs INDEX, or null when its private
        /// dictionary has no Subrs key, so indexes stay aligned.
        /// </summary>
        List<CffIndex> fdLocalSubrs;
        byte[] fdSelect;
        /// <summary>
        /// Must receive a readable, seekable stream positioned anywhere; the constructor seeks to 0
        /// itself and leaves the stream open for later reads.
        /// </summary>
        public CffFont(Stream stream)
        {
            this.stream = stream;
            stream.Seek(0, SeekOrigin.Begin);
            majorVersion = stream.ReadByte();
            minorVersion = stream.ReadByte();
            headerSize = stream.ReadByte();
            offSize = stream.ReadByte();

            // ReadByte returns -1 at end of stream, so the lower bound also rejects a stream
            // shorter than four bytes.
            if (offSize < 0 || offSize > 4)
                throw new Exception("Unknown CFF offsets format");
            if (headerSize < 4)
                throw new Exception("Unknown CFF header format");

            // Bytes beyond the four fixed header fields are read and discarded to reach the Name
            // INDEX; headerSize 4 gives an empty buffer.
            byte[] buffer = new byte[headerSize - 4];
            stream.Read(buffer, 0, headerSize - 4);

            // Each Name INDEX entry becomes one font name; Subset later prefixes every name with
            // the subset tag.
            CffIndex nameIndex = CffReader.ReadIndex(stream);
            foreach (Dalronia.IO.SubStream item in nameIndex)
            {
                buffer = new byte[item.Length];
                item.Read(buffer, 0, buffer.Length);
                fontNames.Add(CommonUtilities.BytesToString(buffer));
            }

            CffIndex topDictIndex = CffReader.ReadIndex(stream);
            // Records where the String INDEX begins, before parsing the dictionaries can move the
            // stream position.
            int afterTopDicts = (int)stream.Position;
            for (int i = 0; i < topDictIndex.Count; i++)
            {
                topDicts.Add(CffReader.ReadTopDict(topDictIndex[i]));
            }

            // Every Top DICT is applied in turn, and a key found in a later dictionary overwrites
            // the value taken from an earlier one; keys absent from all dictionaries keep the
            // field defaults.
            foreach (CffDictionary dict in topDicts)
            {
                ReadInt(dict, CffConstants.DictKey.Version, ref versionSid);
                ReadInt(dict, CffConstants.DictKey.Notice, ref noticeSid);
                ReadInt(dict, CffConstants.DictKey.Copyright, ref copyrightSid);
                ReadInt(dict, CffConstants.DictKey.FullName, ref fullNameSid);
                ReadInt(dict, CffConstants.DictKey.FamilyName, ref familyNameSid);
                ReadInt(dict, CffConstants.DictKey.Weight, ref weight);
                ReadInt(dict, CffConstants.DictKey.UnderlinePosition, ref underlinePosition);
                ReadInt(dict, CffConstants.DictKey.UnderlineThickness, ref underlineThickness);
                ReadInt(dict, CffConstants.DictKey.PaintType, ref paintType);
                ReadInt(dict, CffConstants.DictKey.UniqueId, ref uniqueId);
                ReadInt(dict, CffConstants.DictKey.StrokeWidth, ref strokeWidth);
                ReadInt(dict, CffConstants.DictKey.Charset, ref charsetOffset);
                ReadInt(dict, CffConstants.DictKey.Encoding, ref encodingOffset);
                ReadInt(dict, CffConstants.DictKey.CharStrings, ref charStringsOffset);
                ReadInt(dict, CffConstants.DictKey.PostScript, ref postScriptSid);
                ReadInt(dict, CffConstants.DictKey.BaseFontName, ref baseFontNameSid);
                ReadInt(dict, CffConstants.DictKey.CidFontVersion, ref cidFontVersion);
                ReadInt(dict, CffConstants.DictKey.CidFontRevision, ref cidFontRevision);
                ReadInt(dict, CffConstants.DictKey.CidFontType, ref cidFontType);
                ReadInt(dict, CffConstants.DictKey.CidCount, ref cidCount);
                ReadInt(dict, CffConstants.DictKey.UidBase, ref uidBase);
                ReadInt(dict, CffConstants.DictKey.FDArray, ref fdArrayOffset);
                ReadInt(dict, CffConstants.DictKey.FdSelect, ref fdSelectOffset);
                ReadInt(dict, CffConstants.DictKey.FontName, ref fontNameSid);
                ReadDouble(dict, CffConstants.DictKey.ItalicAngle, ref italicAngle);
                ReadDouble(dict, CffConstants.DictKey.FontScale, ref fontScale);

                ReadArray(dict, CffConstants.DictKey.FontMatrix, ref fontMatrix);
                if (dict.ContainsKey(CffConstants.DictKey.IsFixedPitch))
                    isFixedPitch = dict[CffConstants.DictKey.IsFixedPitch][0] != 0;
                if (dict.ContainsKey(CffConstants.DictKey.CharstringType))
                    charstringType = (WeightClass)(int)(dict[CffConstants.DictKey.CharstringType][0]);
                if (dict.ContainsKey(CffConstants.DictKey.FontBBox))
                {
                    List<double> l = dict[CffConstants.DictKey.FontBBox];
                    // FontBBox holds xMin, yMin, xMax, yMax; it is stored as origin plus size, so
                    // [-50, -200, 950, 800] becomes x -50, y -200, width 1000, height 1000.
                    fontBBox = new Rectangle(
                        (int)l[0], (int)l[1],
                        (int)(l[2] - l[0]),
                        (int)(l[3] - l[1]));
                }
                // The Private operand pair is size first and offset second, both in bytes from the
                // start of the CFF data.
                if (dict.ContainsKey(CffConstants.DictKey.Private))
                {
                    List<double> l = dict[CffConstants.DictKey.Private];
                    privateSize = (int)l[0];
                    privateOffset = (int)l[1];
                }
                if (dict.ContainsKey(CffConstants.DictKey.SyntheticBase))
                    syntheticBase = (int)(dict[CffConstants.DictKey.SyntheticBase][0]);
                if (dict.ContainsKey(CffConstants.DictKey.Xuid))
                {
                    List<double> l = dict[CffConstants.DictKey.Xuid];
                    xuid = new double[l.Count];
                    for (int i = 0; i < l.Count; i++)
                        xuid[i] = l[i];
                }
                // The ROS operands are registry SID, ordering SID and supplement number, and their
                // presence alone marks the font as CID-keyed.
                if (dict.ContainsKey(CffConstants.DictKey.Ros))
                {
                    List<double> l = dict[CffConstants.DictKey.Ros];
                    registrySid = (int)l[0];
                    orderingSid = (int)l[1];
                    supplement = (int)l[2];
                    hasCidData = true;
                }
            }

            // Returns to the byte after the Top DICT INDEX, since the String INDEX and Global Subr
            // INDEX follow it directly.
            stream.Seek(afterTopDicts, SeekOrigin.Begin);

            CffIndex stringIndex = CffReader.ReadIndex(stream);
            foreach (Dalronia.IO.SubStream item in stringIndex)
            {
                buffer = new byte[item.Length];
                item.Read(buffer, 0, buffer.Length);
                strings.Add(CommonUtilities.BytesToString(buffer));
            }

            globalSubrs = CffReader.ReadIndex(stream);

            // With no CharStrings offset, charStrings stays null and the font reports zero glyphs.
            glyphCount = 0;
            if (charStringsOffset != 0)
            {
                stream.Seek(charStringsOffset, SeekOrigin.Begin);
                charStrings = CffReader.ReadIndex(stream);
                glyphCount = charStrings.Count;
            }

            // Charset offsets 0, 1 and 2 name predefined charsets, so only larger values are read
            // from the stream.
            if (charsetOffset > 2)
                charset = new CharsetTable(stream, charsetOffset, glyphCount);
            else
                charset = new CharsetTable(charsetOffset, glyphCount);

            // Encoding offsets 0 and 1 name predefined encodings; any larger value points at
            // custom encoding data.
            if (encodingOffset > 1)
            {
                stream.Seek(encodingOffset, SeekOrigin.Begin);
                // Reads the format byte and the code or range count into the first two buffer
                // bytes.
                stream.Read(buffer, 0, 2);
                // The low bits select format 0 (one byte per code) or format 1 (two bytes per
                // range): format 0 with 5 codes gives 2 + 5 * 1 = 7 bytes, format 1 with 3 ranges
                // gives 2 + 3 * 2 = 8.
                int encodingLength = 2 + buffer[1] * ((1 + buffer[0]) & 0xf);
                int supplementLength = 0;
                // A set high bit in the format byte means a supplement table follows the base
                // data; it is one count byte plus three bytes per supplement, so 2 supplements add
                // 7 bytes.
                if ((buffer[0] & 0xf0) != 0)
                {
                    stream.Seek(encodingLength - 2, SeekOrigin.Current);
                    supplementLength = stream.ReadByte() * 3 + 1;
                }
                // The encoding gets a substream covering exactly the base table plus any
                // supplement, so it cannot read past its own bytes.
                encoding = new CustomEncoding(charset, Dalronia.IO.SubStream.Create(stream, encodingOffset, encodingLength + supplementLength), this);
            }
            else
                encoding = new CustomEncoding(charset, encodingOffset, this);
            
            List<double> entry;
            int fdPrivateOffset;
            CffDictionary fdPrivate;
            int subrsStart;
            CffIndex fdArrayIndex;
            // The FDArray INDEX is read through a substream from its offset to the end of the
            // file, because its length is not known in advance.
            if (fdArrayOffset != 0)
            {
                fdTopDicts = new List<CffDictionary>();
                fdPrivates = new List<CffDictionary>();
                fdLocalSubrs = new List<CffIndex>();
                fdArrayIndex = CffReader.ReadIndex(Dalronia.IO.SubStream.Create(stream, fdArrayOffset, (int)stream.Length - fdArrayOffset));
                foreach (System.IO.Stream item in fdArrayIndex)
                    fdTopDicts.Add(CffReader.ReadTopDict(item));
                foreach (CffDictionary fdDict in fdTopDicts)
                {
                    // Each FD dictionary must have a Private entry of size and offset; the indexer
                    // is used directly, with no check for a missing key.
                    entry = fdDict[CffConstants.DictKey.Private];
                    fdPrivateOffset = (int)entry[1];
                    fdPrivate = CffReader.ReadTopDict(Dalronia.IO.SubStream.Create(stream, fdPrivateOffset, (int)entry[0]));
                    fdPrivates.Add(fdPrivate);
                    if (fdPrivate.TryGetValue(CffConstants.DictKey.Subrs, out entry))
                    {
                        // An FD's Subrs operand is relative to that FD's own private dictionary,
                        // so an FD private at 4000 with Subrs 60 reads its Subrs INDEX from 4060.
                        subrsStart = fdPrivateOffset + (int)entry[0];
                        fdLocalSubrs.Add(CffReader.ReadIndex(Dalronia.IO.SubStream.Create(stream, subrsStart, (int)stream.Length - subrsStart)));
                    }
                    else
                        fdLocalSubrs.Add(null);
                }
            }

            if (fdSelectOffset != 0)
            {
                // One FD number per glyph, indexed by glyph index; glyphCount must already be
                // known, which is why CharStrings is read first.
                fdSelect = new byte[glyphCount];
                stream.Seek(fdSelectOffset, SeekOrigin.Begin);
                int format = stream.ReadByte();
                // Format 0 stores the FD number of every glyph as one byte each, in glyph order.
                if (format == 0)
                    stream.Read(fdSelect, 0, glyphCount);
                else
                {
                    // Range formats give a count, then the first glyph of each range, its FD byte
                    // and the next range's first glyph; the last next value closes the final
                    // range.
                    int rangeCount = (int)BigEndianReader.ReadUInt16(stream);
                    int first = (int)BigEndianReader.ReadUInt16(stream);
                    for (int i = 0; i < rangeCount; i++)
                    {
                        byte fd = (byte)stream.ReadByte();
                        // Fills glyphs from first up to but not including next, so ranges (0, FD
                        // 0), (10, FD 1) with closing value 25 set glyphs 0 to 9 to FD 0 and 10 to
                        // 24 to FD 1; first carries over as the next range's start.
                        for (int next = (int)BigEndianReader.ReadUInt16(stream); first < next; first++)
                            if (first < fdSelect.Length)
                                fdSelect[first] = fd;
                    }
                }
            }


            // Fields read from the private dictionary keep their initializer defaults when it is
            // absent or lacks a key.
            if (privateOffset != 0)
            {
                privateDict = CffReader.ReadTopDict(Dalronia.IO.SubStream.Create(stream, privateOffset, privateSize));
                ReadArray(privateDict, CffConstants.DictKey.FamilyBlues, ref familyBlues);
                ReadArray(privateDict, CffConstants.DictKey.FamilyOtherBlues, ref familyOtherBlues);
                ReadArray(privateDict, CffConstants.DictKey.StemSnapH, ref stemSnapH);
                ReadArray(privateDict, CffConstants.DictKey.StemSnapV, ref stemSnapV);
                ReadArray(privateDict, CffConstants.DictKey.BlueValues, ref blueValues);
                ReadArray(privateDict, CffConstants.DictKey.OtherBlues, ref otherBlues);
                ReadInt(privateDict, CffConstants.DictKey.BlueShift, ref blueShift);
                ReadInt(privateDict, CffConstants.DictKey.BlueFuzz, ref blueFuzz);
                ReadInt(privateDict, CffConstants.DictKey.LanguageGroup, ref languageGroup);
                ReadInt(privateDict, CffConstants.DictKey.InitialRandomSeed, ref initialRandomSeed);
                // This Subrs offset is relative to the private dictionary's start, which
                // LoadLocalSubrs adds back when it seeks.
                ReadInt(privateDict, CffConstants.DictKey.Subrs, ref subrsOffset);
                ReadInt(privateDict, CffConstants.DictKey.DefaultWidthX, ref defaultWidthX);
                ReadInt(privateDict, CffConstants.DictKey.NominalWidthX, ref nominalWidthX);
                ReadDouble(privateDict, CffConstants.DictKey.BlueScale, ref blueScale);
                ReadDouble(privateDict, CffConstants.DictKey.StdHW, ref stdHW);
                ReadDouble(privateDict, CffConstants.DictKey.StdVW, ref stdVW);
                ReadDouble(privateDict, CffConstants.DictKey.ExpansionFactor, ref expansionFactor);
                if (privateDict.ContainsKey(CffConstants.DictKey.ForceBold))
                    forceBold = privateDict[CffConstants.DictKey.ForceBold][0] != 0;
            }
        }

        /// <summary>
        /// ReadDouble, ReadInt and ReadArray copy an entry only when the key exists, so callers
        /// prime the ref argument with the default to keep; ReadInt truncates the first operand
        /// toward zero.
        /// </summary>
        void ReadDouble(CffDictionary dict, CffConstants.DictKey op, ref double value)
        {
            if (dict.ContainsKey(op))
                value = dict[op][0];
        }
        void ReadInt(CffDictionary dict, CffConstants.DictKey op, ref int value)
        {
            if (dict.ContainsKey(op))
                value = (int)(dict[op][0]);
        }
        void ReadArray(CffDictionary dict, CffConstants.DictKey op, ref double[] value)
        {
            if (dict.ContainsKey(op))
                value = dict[op].ToArray();
        }

        /// <summary>
        /// Loads the top-level local Subrs lazily, seeking the shared stream to privateOffset +
        /// subrsOffset; callers must not rely on the stream position afterwards.
        /// </summary>
        void LoadLocalSubrs()
        {
            if (localSubrsLoaded)
                return;
            localSubrsLoaded = true;
            if (subrsOffset == 0)
                return;
            stream.Seek(privateOffset + subrsOffset, SeekOrigin.Begin);
            localSubrs = CffReader.ReadIndex(stream);
        }

        /// <summary>
        /// Resolves a SID: negatives are the absent marker, values below the standard string count
        /// come from the predefined table, and the rest index the custom strings, with "" for a SID
        /// past the end.
        /// </summary>
        public string GetString(int index)
        {
            if (index < 0)
                return "<Not Specified>";
            int standardCount = CffConstants.StandardStrings.Length;
            if (index < standardCount)
                return CffConstants.StandardStrings[index];
            int i = index - standardCount;
            if (strings.Count > i)
                return strings[i];
            return "";
        }

        /// <summary>
        /// Replaces only custom strings; negative, standard or out-of-range SIDs are ignored
        /// silently, so renaming a font whose name is a standard string changes nothing.
        /// </summary>
        void SetString(int index, string value)
        {
            if (index < 0)
                return;
            int standardCount = CffConstants.StandardStrings.Length;
            if (index < standardCount)
                return;
            int i = index - standardCount;
            if (strings.Count <= i)
                return;
            strings[i] = value;
        }

        /// <summary>
        /// Linear search across standard and custom strings in SID order, returning the first
        /// matching SID, or 0 when no string matches.
        /// </summary>
        internal int FindStringIndex(string name)
        {
            int total = CffConstants.StandardStrings.Length + strings.Count;
            for (int i = 0; i < total; i++)
                if (GetString(i) == name)
                    return i;
            return 0;
        }

        [Category(TableKind.Header)]
        public int MajorVersion
        {
            get
            {
                return majorVersion;
            }
        }
        [Category(TableKind.Header)]
        public int MinorVersion
        {
            get
            {
                return minorVersion;
            }
        }
        [Category(TableKind.Header)]
        public int HeaderSize
        {
            get
            {
                return headerSize;
            }
        }
        [Category(TableKind.Header)]
        public int OffSizeFormat
        {
            get
            {
                return offSize;
            }
        }

        [Category(TableKind.NameIndex)]
        public List<string> TopStrings
        {
            get
            {
                return fontNames;
            }
        }
        [Category(TableKind.TopDict)]
        public string Version
        {
            get
            {
                return GetString(versionSid);
            }
        }
        [Category(TableKind.TopDict)]
        public string Notice
        {
            get
            {
                return GetString(noticeSid);
            }
        }
        [Category(TableKind.TopDict)]
        public string Copyright
        {
            get
            {
                return GetString(copyrightSid);
            }
        }
        [Category(TableKind.TopDict)]
        public string FullName
        {
            get
            {
                return GetString(fullNameSid);
            }
        }
        [Category(TableKind.TopDict)]
        public string FamilyName
        {
            get
            {
                return GetString(familyNameSid);
            }
        }
        [Category(TableKind.TopDict)]
        public string Weight
        {
            get
            {
                return GetString(weight);
            }
        }
        [Category(TableKind.TopDict)]
        public bool IsFixedPitch
        {
            get
            {
                return isFixedPitch;
            }
        }
        [Category(TableKind.TopDict)]
        public double ItalicAngle
        {
            get
            {
                return italicAngle;
            }
        }
        [Category(TableKind.TopDict)]
        public int UnderlinePosition
        {
            get
            {
                return underlinePosition;
            }
        }
        [Category(TableKind.TopDict)]
        public int UnderlineThickness
        {
            get
            {
                return underlineThickness;
            }
        }
        [Category(TableKind.TopDict)]
        public int PaintType
        {
            get
            {
                return paintType;
            }
        }
        [Category(TableKind.TopDict)]
        public WeightClass CharStringType
        {
            get
            {
                return charstringType;
            }
        }
        [Category(TableKind.TopDict)]
        public double[] FontMatrix
        {
            get
            {
                return fontMatrix;
            }
        }
        [Category(TableKind.TopDict)]
        public int UniqueId
        {
            get
            {
                return uniqueId;
            }
        }
        [Category(TableKind.TopDict)]
        public Rectangle BoundingBox
        {
            get
            {
                return fontBBox;
            }
        }
        [Category(TableKind.TopDict)]
        public double FontMatrixScale
        {
            get
            {
                return fontScale;
            }
        }
        [Category(TableKind.TopDict)]
        public int StrokeWidth
        {
            get
            {
                return strokeWidth;
            }
        }
        [Category(TableKind.TopDict)]
        public int CharstringTypeCode
        {
            get
            {
                return charsetOffset;
            }
        }
        [Category(TableKind.TopDict)]
        public int EncodingOffset
        {
            get
            {
                return encodingOffset;
            }
        }
        [Category(TableKind.TopDict)]
        public int CharStringsOffset
        {
            get
            {
                return charStringsOffset;
            }
        }
        [Category(TableKind.TopDict)]
        public int PrivateSize
        {
            get
            {
                return privateSize;
            }
        }
        [Category(TableKind.TopDict)]
        public int PrivateOffset
        {
            get
            {
                return privateOffset;
            }
        }
        [Category(TableKind.TopDict)]
        public int DefaultWidth
        {
            get
            {
                return syntheticBase;
            }
        }
        [Category(TableKind.TopDict)]
        public string FamilyNameText
        {
            get
            {
                return GetString(postScriptSid);
            }
        }
        [Category(TableKind.TopDict)]
        public string WeightNameText
        {
            get
            {
                return GetString(baseFontNameSid);
            }
        }
        [Category(TableKind.TopDict)]
        public double[] FdArrayIndexes
        {
            get
            {
                return xuid;
            }
        }
        [Category(TableKind.TopDict)]
        public string Registry
        {
            get
            {
                return GetString(registrySid);
            }
        }
        [Category(TableKind.TopDict)]
        public string Ordering
        {
            get
            {
                return GetString(orderingSid);
            }
        }
        [Category(TableKind.TopDict)]
        public int Supplement
        {
            get
            {
                return supplement;
            }
        }
        [Category(TableKind.TopDict)]
        public int LowestCodeValue
        {
            get
            {
                return cidFontVersion;
            }
        }
        [Category(TableKind.TopDict)]
        public int HighestCodeValue
        {
            get
            {
                return cidFontRevision;
            }
        }
        [Category(TableKind.TopDict)]
        public int NominalWidth
        {
            get
            {
                return cidFontType;
            }
        }
        [Category(TableKind.TopDict)]
        public int DefaultFontSize
        {
            get
            {
                return cidCount;
            }
        }
        [Category(TableKind.TopDict)]
        public int FontSetCount
        {
            get
            {
                return uidBase;
            }
        }

        [Category(TableKind.TopDict)]
        public int FdArrayOffset
        {
            get
            {
                return fdArrayOffset;
            }
        }
        [Category(TableKind.TopDict)]
        public int FdSelectOffset
        {
            get
            {
                return fdSelectOffset;
            }
        }
        [Category(TableKind.TopDict)]
        public string FontName
        {
            get
            {
                return GetString(fontNameSid);
            }
        }
        [Category(TableKind.StringIndex)]
        public List<string> StringTableList
        {
            get
            {
                return strings;
            }
        }
        [Category(TableKind.GlobalSubrs)]
        public CffIndex GlobalSubrs
        {
            get
            {
                return globalSubrs;
            }
        }
        [Category(TableKind.Encoding)]
        public CustomEncoding Encoding
        {
            get
            {
                return encoding;
            }
        }
        [Category(TableKind.Charset)]
        public CharsetTable Charset
        {
            get
            {
                return charset;
            }
        }
        [Category(TableKind.CharStrings)]
        public CffIndex CharStrings
        {
            get
            {
                return charStrings;
            }
        }
        [Category(TableKind.PrivateDict)]
        public double[] FamilyBlues
        {
            get
            {
                return familyBlues;
            }
        }
        [Category(TableKind.PrivateDict)]
        public double[] FamilyOtherBlues
        {
            get
            {
                return familyOtherBlues;
            }
        }
        [Category(TableKind.PrivateDict)]
        public double[] StemSnapH
        {
            get
            {
                return stemSnapH;
            }
        }
        [Category(TableKind.PrivateDict)]
        public double[] StemSnapV
        {
            get
            {
                return stemSnapV;
            }
        }
        [Category(TableKind.PrivateDict)]
        public double BlueScale
        {
            get
            {
                return blueScale;
            }
        }
        [Category(TableKind.PrivateDict)]
        public int LanguageGroup
        {
            get
            {
                return blueShift;
            }
        }
        [Category(TableKind.PrivateDict)]
        public int ExpansionFactor
        {
            get
            {
                return blueFuzz;
            }
        }
        [Category(TableKind.PrivateDict)]
        public double StemHValue
        {
            get
            {
                return stdHW;
            }
        }
        [Category(TableKind.PrivateDict)]
        public double StemVValue
        {
            get
            {
                return stdVW;
            }
        }
        [Category(TableKind.PrivateDict)]
        public double[] BlueValues
        {
            get
            {
                return blueValues;
            }
        }
        [Category(TableKind.PrivateDict)]
        public double[] OtherBlues
        {
            get
            {
                return otherBlues;
            }
        }
        [Category(TableKind.PrivateDict)]
        public bool ForceBold
        {
            get
            {
                return forceBold;
            }
        }
        [Category(TableKind.PrivateDict)]
        public int InitialRandomSeed
        {
            get
            {
                return languageGroup;
            }
        }
        [Category(TableKind.PrivateDict)]
        public double BlueShift
        {
            get
            {
                return expansionFactor;
            }
        }
        [Category(TableKind.PrivateDict)]
        public int LenIV
        {
            get
            {
                return initialRandomSeed;
            }
        }
        [Category(TableKind.PrivateDict)]
        public int LocalSubrsOffset
        {
            get
            {
                return subrsOffset;
            }
        }
        [Category(TableKind.PrivateDict)]
        public int DefaultAdvance
        {
            get
            {
                return defaultWidthX;
            }
        }
        [Category(TableKind.PrivateDict)]
        public int NominalAdvance
        {
            get
            {
                return nominalWidthX;
            }
        }


        [Category(TableKind.LocalSubrs)]
        public CffIndex LocalSubrs
        {
            // Stays the empty initial index until LoadLocalSubrs runs, which happens on the first
            // GetSubroutine call or during Save.
            get
            {
                return localSubrs;
            }
        }
        [Category(TableKind.FdArray)]
        public List<CffDictionary> FdPrivateDicts
        {
            get
            {
                return fdTopDicts;
            }
        }
        public List<CffDictionary> FdDicts
        {
            get
            {
                return fdPrivates;
            }
        }
        [Category(TableKind.FdSelect)]
        public byte[] FdSelectMap
        {
            get
            {
                return fdSelect;
            }
        }

        /// <summary>
        /// Closes the source stream; call it only after any Save or glyph read, since both read
        /// from that stream.
        /// </summary>
        public void Close()
        {
            stream.Close();
        }

        /// <summary>
        /// Each entry in glyphs is an old glyph index and its position is the new one, so [0, 36,
        /// 12] makes old glyph 36 new glyph 1; the list should start with glyph 0 when the result
        /// must keep .notdef first.
        /// </summary>
        public void Subset(List<int> glyphs, IFontInfo fontInfo)
        {
            subsetted = true;
            glyphCount = glyphs.Count;
            string tag = Font.CreateSubsetTag(fontInfo);
            List<string> taggedNames = new List<string>();
            foreach (string name in fontNames)
                taggedNames.Add(tag + name);
            fontNames = taggedNames;
            // Encoding and charset are renumbered with the same list so codes, names and
            // charstrings stay in step.
            encoding.Reorder(glyphs);
            charset.Reorder(glyphs);

            if (fdSelect != null)
            {
                byte[] newFdSelect = new byte[glyphs.Count];
                // Old FD assignments are carried to the new glyph positions, so new glyph i keeps
                // the FD of old glyph glyphs[i].
                for (int i = 0; i < glyphs.Count; i++)
                    newFdSelect[i] = fdSelect[glyphs[i]];
                fdSelect = newFdSelect;
            }
            CffIndex newCharStrings = new CffIndex();
            // Repeated old indexes in glyphs produce repeated charstrings, since each list entry
            // adds one.
            foreach (int i in glyphs)
                newCharStrings.Add(charStrings[i]);
            charStrings = newCharStrings;

            // Encoding and Charset are given placeholder operands of 0 in the first Top DICT so
            // the entries exist when Save patches in their real offsets; both keys share one list
            // instance.
            CffDictionary topDict = topDicts[0] as CffDictionary;
            List<double> l = new List<double>();
            l.Add(0);
            topDict[CffConstants.DictKey.Encoding] = l;
            topDict[CffConstants.DictKey.Charset] = l;

            // Prefixes the tag to the full-name and font-name strings only when their SIDs point
            // at custom strings, as SetString requires.
            SetString(fullNameSid, tag + GetString(fullNameSid));
            SetString(fontNameSid, tag + GetString(fontNameSid));
            // Cached outlines were keyed by old glyph indexes and would be returned for the wrong
            // glyphs after renumbering.
            outlines.Clear();

        }
        public int GlyphCountValue
        {
            get
            {
                return glyphCount;
            }
        }

        /// <summary>
        /// Picks the top-level local Subrs for non-CID fonts, or the local Subrs of the FD that
        /// fdSelect assigns to glyphIndex; subrNumber must already include any bias.
        /// </summary>
        byte[] ReadSubrData(int subrNumber, int glyphIndex)
        {
            byte[] buf=new byte[0];
            Stream stream;
            // Returns an empty array when the index yields null for the number, which leaves the
            // interpreter with no bytes instead of an exception.
            if (fdSelect == null)
                stream = localSubrs[subrNumber];
            else
                stream = fdLocalSubrs[fdSelect[glyphIndex]][subrNumber];
            if (stream == null)
                return buf;
            stream.Seek(0, SeekOrigin.Begin);
            buf = new byte[stream.Length];
            stream.Read(buf, 0, (int)stream.Length);
            return buf;
        }
        /// <summary>
        /// Turns a charstring callsubr operand into an index by adding the Type 2 bias chosen from
        /// the local subroutine count: with 500 subrs the bias is 107, so operand -107 reads
        /// subroutine 0; Type1 charstrings use no bias.
        /// </summary>
        public CharStringInterpreter GetSubroutine(int subrNumber, int glyphIndex, CharStringInterpreter parent)
        {
            int bias = 0x8000;
            // Loading first matters because localSubrs is an empty placeholder until then, and the
            // count below would otherwise be 0.
            LoadLocalSubrs();
            int subrCount = localSubrs.Count;
            // For CID fonts the count comes from the glyph's FD, so different FDs may get
            // different biases.
            if (fdSelect != null)
            {
                subrCount = fdLocalSubrs[fdSelect[glyphIndex]].Count;
            }
            if (charstringType == WeightClass.Type1)
                bias = 0;
            else if (subrCount < 1240)
                bias = 0x6b;
            else if (subrCount < 33900)
                bias = 0x46b;
            return CharStringInterpreter.Create(charstringType, ReadSubrData(subrNumber + bias, glyphIndex), glyphIndex, parent);
        }
        /// <summary>
        /// Fetches a local subroutine by its raw, unbiased number for glyph 0, with no caller
        /// interpreter.
        /// </summary>
        public CharStringInterpreter GetSubroutine(int subrNumber)
        {
            return CharStringInterpreter.Create(charstringType, ReadSubrData(subrNumber, 0), 0, this);
        }
        /// <summary>
        /// Builds interpreters for all local subroutines of one FD, unbiased; fdSelect must be
        /// non-null and the FD must have a Subrs INDEX.
        /// </summary>
        public List<CharStringInterpreter> GetFdCharStrings(int fdIndex)
        {
            // Finds any glyph mapped to fdIndex so ReadSubrData picks that FD's Subrs; glyph 0 is
            // used when no glyph maps to it.
            int firstGlyph = 0;
            for (int i = 0; i < glyphCount; i++)
                if (fdSelect[i] == fdIndex)
                {
                    firstGlyph = i;
                    break;
                }
            List<CharStringInterpreter> result = new List<CharStringInterpreter>();
            for(int j=0;j<fdLocalSubrs[fdIndex].Count;j++)
                result.Add(CharStringInterpreter.Create(charstringType,ReadSubrData(j,firstGlyph),firstGlyph,this));
            return result;
        }
        /// <summary>
        /// Maps a character code to a glyph index through the encoding, then loads that glyph's
        /// charstring.
        /// </summary>
        public CharStringInterpreter GetCharStringByCode(int code)
        {
            return GetCharStringAt(encoding.GlyphIndexByCode(code));
        }

        /// <summary>
        /// Copies the glyph's whole charstring into memory, rewinding its substream first so an
        /// earlier read does not shift the start.
        /// </summary>
        public CharStringInterpreter GetCharStringAt(int glyphIndex)
        {
            Stream stream=charStrings[glyphIndex];
            if (stream == null)
                throw new Exception("Incorrect CharString");
            stream.Seek(0, SeekOrigin.Begin);
            byte[] buf = new byte[stream.Length];
            stream.Read(buf, 0, (int)stream.Length);
            CharStringInterpreter interpreter = CharStringInterpreter.Create(charstringType, buf, glyphIndex, this);
            return interpreter;
        }

        /// <summary>
        /// Global subroutines exist only for Type 2 charstrings, so Type1 fonts fail here instead
        /// of reading unrelated data.
        /// </summary>
        byte[] ReadGlobalSubrData(int subrNumber)
        {
            if (charstringType == WeightClass.Type1)
                throw new Exception("Type1 Charstring doesn't contain Global SubRoutine");

            System.IO.Stream stream = globalSubrs[subrNumber];
            if (stream == null)
                throw new Exception("Incorrect Global SubRoutine Number");
            stream.Seek(0, System.IO.SeekOrigin.Begin);

            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, (int)stream.Length);
            return data;
        }

        /// <summary>
        /// Applies the same count-based bias as local subroutines, but from the Global Subr INDEX
        /// count, and always interprets the data as Type 2.
        /// </summary>
        public CharStringInterpreter GetGlobalSubroutine(int subrNumber, CharStringInterpreter parent)
        {
            int bias = 0x8000;
            int subrCount = globalSubrs.Count;
            if (subrCount < 1240)
                bias = 0x6b;
            else if (subrCount < 33900)
                bias = 0x46b;

            return CharStringInterpreter.Create(WeightClass.Type2, ReadGlobalSubrData(subrNumber + bias), 0, parent);
        }
        public CharStringInterpreter GetGlobalSubroutine(int subrNumber)
        {
            return CharStringInterpreter.Create(WeightClass.Type2, ReadGlobalSubrData(subrNumber), 0, this);
        }
        /// <summary>
        /// Indexes at or past glyphCount and charstrings with no width (reported as -1) get
        /// defaultWidthX; otherwise the charstring width is a delta from nominalWidthX, so nominal
        /// 500 and width 20 give 520.
        /// </summary>
        public int GetAdvanceWidth(int glyphIndex)
        {
            if (glyphIndex >= glyphCount)
                return defaultWidthX;
            // Running the charstring is needed because the width is encoded in it; the result is
            // cached, so later BBox queries reuse it.
            int width = GetGlyphInfo(glyphIndex).Width;
            if (width == -1)
                return defaultWidthX;
            return nominalWidthX + width;
        }

        /// <summary>
        /// Interprets a glyph once and keeps its outline; the cache lasts until Subset clears it.
        /// </summary>
        public GlyphOutline GetGlyphInfo(int glyphIndex)
        {
            if (!outlines.ContainsKey(glyphIndex))
            {
                CharStringInterpreter interpreter = GetCharStringAt(glyphIndex);
                GlyphOutline outline = new GlyphOutline(interpreter);
                interpreter.Run(outline);
                outlines[glyphIndex] = outline;
            }
            return outlines[glyphIndex];
        }
        public Rectangle GetGlyphBBox(int glyphIndex)
        {
            return GetGlyphInfo(glyphIndex).BBox;
        }


        public double ItalicAngleRaw
        {
            get
            {
                return italicAngle;
            }
        }
        public int WeightValue
        {
            get
            {
                // A Weight string that parses to 0 is parsed again on every call, since 0 is also
                // the not-yet-computed marker.
                if (weightValue == 0)
                    weightValue = FontWeight.Parse(GetString(weight));
                return weightValue;
            }
        }
        public int UnitsPerEm
        {
            get
            {
                // Reciprocal of the matrix x scale, truncated: the default 0.001 gives 1000 and
                // 0.0005 gives 2000.
                return (int)(1.0 / fontMatrix[0]);
            }
        }
        public double FontMatrixPercent
        {
            get
            {
                // Ratio of the x to y scale as a percentage; equal scales give 100.
                return fontMatrix[0] / fontMatrix[3] * 100.0;
            }
        }
        public Rectangle FontBBox
        {
            get
            {
                return fontBBox;
            }
        }
        public string FontFamily
        {
            get
            {
                return GetString(familyNameSid);
            }
        }
        public string FullNameText
        {
            get
            {
                return GetString(fullNameSid);
            }
        }
        public double StemV
        {
            get
            {
                return stdVW;
            }
        }
        public double StemH
        {
            get
            {
                return stdHW;
            }
        }
        /// <summary>
        /// Writes the font at the target stream's current position; every offset written into the
        /// font is relative to that start so the CFF can be embedded anywhere.
        /// </summary>
        public void Save(Stream stream)
        {
            // An unsubsetted font is copied unchanged from the source stream, which therefore must
            // still be open.
            if (!subsetted)
            {
                byte[] buffer = new byte[this.stream.Length];
                this.stream.Seek(0, SeekOrigin.Begin);
                this.stream.Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, buffer.Length);
                return;
            }

            int start = (int)(stream.Position);
            CffWriter writer = new CffWriter(stream);
            // FDArray and FDSelect keys are removed from every Top DICT and their offsets zeroed,
            // so the rebuilt font is written without CID FD structures.
            foreach (CffDictionary dict in topDicts)
            {
                dict.Remove(CffConstants.DictKey.FDArray);
                dict.Remove(CffConstants.DictKey.FdSelect);
            }
            fdArrayOffset = 0;
            fdSelectOffset = 0;
            writer.WriteHeader();

            CffIndex stringsIndex = new CffIndex();
            // The Name INDEX is rebuilt from fontNames so any subset tag added by Subset is
            // written.
            foreach (string text in fontNames)
            {
                byte[] data = CommonUtilities.StringToBytes(text);
                stringsIndex.Add(new MemoryStream(data));
            }
            writer.WriteIndex(stringsIndex);

            CffIndex l = new CffIndex();
            int topDictsLength = 0;
            bool first = true;
            foreach (CffDictionary dict in topDicts)
            {

                // Each Top DICT is serialized separately first so its byte length is known before
                // the INDEX header with its offsets is written.
                MemoryStream ms = new MemoryStream();
                CffWriter x = new CffWriter(ms);
                x.WriteTopDict(dict);
                if (first)
                {
                    // Only the first dictionary's offset positions are kept, so later PatchOffset
                    // calls can rewrite the Encoding, Charset, CharStrings, Private and Subrs
                    // operands only in that dictionary.
                    writer.OffsetPositions = x.OffsetPositions;
                    first = false;
                }
                l.Add(ms);
                topDictsLength += (int)ms.Length;
            }
            writer.WriteIndex(l);
            // The dictionary data ends at the current position, so subtracting the total
            // dictionary length gives where the first dictionary begins, turning its recorded
            // positions into stream positions.
            writer.ShiftOffsets((int)stream.Position - topDictsLength);

            stringsIndex = new CffIndex();
            foreach (string text in strings)
            {
                byte[] data = CommonUtilities.StringToBytes(text);
                stringsIndex.Add(new MemoryStream(data));
            }
            writer.WriteIndex(stringsIndex);
            writer.WriteIndex(globalSubrs);

            // A known format value is patched in directly as a predefined encoding id; -1 means a
            // custom table, written here with its offset from the CFF start.
            if (encoding.Format != -1)
            {
                writer.PatchOffset(CffConstants.DictKey.Encoding, encoding.Format);
            }
            else
            {
                writer.PatchOffset(CffConstants.DictKey.Encoding, (int)stream.Position - start);
                encoding.Save(stream);
            }
            // Same choice for the charset: a predefined id is patched in directly, while a custom
            // charset is written here at its relative offset.
            if (charset.Format != -1)
            {
                writer.PatchOffset(CffConstants.DictKey.Charset, charset.Format);
            }
            else
            {
                writer.PatchOffset(CffConstants.DictKey.Charset, (int)stream.Position - start);
                charset.Save(stream);
            }
            // CharStrings must follow the encoding and charset so its patched offset matches where
            // its INDEX actually starts.
            if (charStrings != null)
            {
                writer.PatchOffset(CffConstants.DictKey.CharStrings, (int)stream.Position - start);
                writer.WriteIndex(charStrings);
            }
            if (privateDict != null)
            {
                int privateStart = (int)(stream.Position);
                int privateRelative = privateStart - start;
                writer.WriteTopDict(privateDict);
                // Patches the Private operand with the dictionary's written size and its offset
                // from the CFF start.
                writer.PatchPrivateDict((int)(stream.Position) - privateStart, privateRelative);
                // Local Subrs are read from the source stream here if glyph work never loaded
                // them.
                LoadLocalSubrs();
                if (localSubrs.Count != 0)
                {
                    // Subrs is relative to the private dictionary: with start 100 and a private
                    // dictionary at 600 of 40 bytes, the position is 640 and the operand is 640 -
                    // 500 - 100 = 40.
                    writer.PatchOffset(CffConstants.DictKey.Subrs,
                        (int)(stream.Position) - privateRelative - start);
                    writer.WriteIndex(localSubrs);
                }
            }
        }
    }
}
