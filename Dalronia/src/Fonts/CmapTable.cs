/*
 * Reads a character-to-glyph mapping table: a 16-bit version that must be 0, a record count, then
 * records of platform, encoding and 32-bit offset, each pointing to a subtable that
 * CmapSubtable.Create parses. Subtables are kept both in an ordered list, which Save writes, and
 * in a map keyed by MakeKey for lookup by platform and encoding; AddSubtable and Subset keep the
 * two in step. Save removes non-Unicode subtables from the table itself, then writes the records
 * followed by the subtable bodies.
 */
using System.IO;
using System.Collections.Generic;
using Dalronia.Collections;

namespace Dalronia.Fonts {
    // http://developer.apple.com/fonts/TTRefMan/RM06/Chap6cmap.html
    // http://www.microsoft.com/typography/otspec/cmap.htm
    // http://tools.ietf.org/search/draft-pritchard-truetype-00
    internal class CmapTable : IFontWriter {
        private double version;
        /// <summary>
        /// The platform goes in the high bits: platform 3, encoding 1 gives 0x0301 = 769; keys stay
        /// distinct only while encodingId is below 256.
        /// </summary>
        public static int MakeKey(int platformId, int encodingId) {
            return (platformId << 8) | encodingId;
        }

        private List<CmapSubtable> subtables = new List<CmapSubtable>();
        private IntDictionary<CmapSubtable> subtableMap = new IntDictionary<CmapSubtable>();

        #region ctor

        public CmapTable(Stream stream) {
            version = BigEndianReader.ReadUInt16(stream);

            if (version != 0) {
                throw new System.Exception("Unknown CMAP table format");
            }

            int count = (int)BigEndianReader.ReadUInt16(stream);
            // All records are read before any subtable, because parsing a subtable seeks away from
            // the record list.
            int[,] buffer = new int[count, 3];
            int i, j;
            for (i = 0; i < count; i++) {
                buffer[i, 0] = (int)BigEndianReader.ReadUInt16(stream);
                buffer[i, 1] = (int)BigEndianReader.ReadUInt16(stream);
                buffer[i, 2] = (int)BigEndianReader.ReadUInt32(stream);
            }

            int key;
            CmapSubtable c;
            for (j = 0; j < count; j++) {
                // Offsets are measured from the start of the given stream, so that stream must
                // begin at the table's first byte.
                stream.Seek(buffer[j, 2], SeekOrigin.Begin);
                key = CmapTable.MakeKey(buffer[j, 0], buffer[j, 1]);
                c = CmapSubtable.Create(stream, buffer[j, 0], buffer[j, 1], buffer[j, 2]);
                AddSubtable(key, c);
            }
        }

        public CmapTable() {
        }

        #endregion

        #region public method

        public void AddSubtable(int key, CmapSubtable subtable) {
            subtables.Add(subtable);
            subtableMap.Set(key, subtable);
        }

        /// <summary>
        /// Each subtable remaps itself through glyphMap; subtables left with an empty code map are
        /// dropped, and the lookup map is rebuilt from the remaining ones only.
        /// </summary>
        public void Subset(List<int> glyphMap) {
            List<CmapSubtable> list = new List<CmapSubtable>();
            subtableMap = new IntDictionary<CmapSubtable>();
            foreach (CmapSubtable subtable in subtables) {
                subtable.Remap(glyphMap);
                if (subtable.CodeToGlyphMap.Count != 0) {
                    list.Add(subtable);
                    subtableMap.Set(CmapTable.MakeKey(subtable.PlatformId, subtable.EncodingId), subtable);
                }
            }
            subtables = list;
        }

        #endregion

        #region public property

        [SinceVersion]
        public double Version {
            get { return version; }
            set { version = value; }
        }

        [SinceVersion]
        public int SubtableCount {
            get { return subtables.Count; }
        }

        [SinceVersion]
        public List<CmapSubtable> Subtables {
            get { return subtables; }
        }

        #endregion

        /// <param name="platformId">PlatformID</param>
        /// <param name="encodingId">EncodingID</param>
        public CmapSubtable GetSubtable(int platformId, int encodingId) {
            CmapSubtable value;
            // When no subtable has that platform and encoding pair, the method returns null.
            if (subtableMap.TryGetValue(CmapTable.MakeKey(platformId, encodingId), out value)) {
                return value;
            }
            return null;
        }

        #region IFontWriter Members

        public void Save(Stream stream, IFontInfo fontInfo) {
            // This filter replaces the table's own list, so after Save only Unicode subtables
            // remain for any later call.
            List<CmapSubtable> list = new List<CmapSubtable>();
            foreach (CmapSubtable n2 in subtables) {
                if (n2.IsUnicode) {
                    list.Add(n2);
                }
            }
            subtables = list;

            int count = subtables.Count;
            BigEndianWriter.WriteUInt16(stream, (uint)version);
            BigEndianWriter.WriteUInt16(stream, (uint)count);

            long offset;
            MemoryStream subtableData = new MemoryStream();

            // Sorting uses CmapSubtable's own ordering, and it must happen before the records are
            // written, because each record's offset follows from this order.
            subtables.Sort();
            // Store subtables
            for (int i = 0; i < count; i++) {
                // The offset counts from the table start: 4 header bytes, 8 bytes per record, then
                // the bodies already buffered. With two subtables, the first lands at 20 and the
                // second at 20 plus the first body's length.
                offset = 4 + 8 * count + subtableData.Length;
                subtables[i].Save(subtableData);

                BigEndianWriter.WriteUInt16(stream, (uint)subtables[i].PlatformId);     // platformID
                BigEndianWriter.WriteUInt16(stream, (uint)subtables[i].EncodingId);     // encodingID
                BigEndianWriter.WriteUInt32(stream, (uint)offset);
            }

            // Bodies are buffered separately and appended after all records, because the records
            // come first in the output yet need each body's size.
            byte[] b = new byte[subtableData.Length];
            subtableData.Seek(0, SeekOrigin.Begin);
            subtableData.Read(b, 0, b.Length);
            stream.Write(b, 0, b.Length);
        }

        #endregion
    }
}
