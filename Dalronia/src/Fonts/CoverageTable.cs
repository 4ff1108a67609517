/*
 * Copies a coverage table out of a larger byte array and returns, for a glyph id, its coverage
 * index or -1. In format 1 the table is a sorted list of glyph ids, and a glyph's position in the
 * list is its index. In format 2 it is a list of ranges, each giving a start glyph, an end glyph
 * and the coverage index of its start glyph. Both searches halve a probe step to skip ahead, then
 * finish with a short linear scan.
 */
namespace Dalronia.Fonts {
    internal class CoverageTable {
        private byte[] data;
        private int format;
        private int count;

        /// <summary>
        /// Only formats 1 and 2 are copied; any other format leaves data null, and
        /// FindCoverageIndex then returns -1.
        /// </summary>
        public CoverageTable(byte[] source, int offset) {
            format = (int)BigEndianReader.ReadUInt16(source, offset);
            count = (int)BigEndianReader.ReadUInt16(source, offset + 2);
            int length;
            switch (format) {
                case 1:
                    // Format 1 size is 4 header bytes plus 2 bytes per glyph id, i.e. (count + 2)
                    // * 2.
                    length = (count + 2) * 2;
                    data = new byte[length];
                    for (int i = 0; i < length; i++) {
                        data[i] = source[offset + i];
                    }
                    break;
                case 2:
                    // Format 2 size is 4 header bytes plus 6 bytes per range record.
                    length = count * 6 + 4;
                    data = new byte[length];
                    for (int i = 0; i < length; i++) {
                        data[i] = source[offset + i];
                    }
                    break;
            }
        }

        public int FindCoverageIndex(int glyph) {
            int interval1, interval2, interval;
            switch (format) {
                case 1:
                    interval1 = count;
                    interval2 = count;
                    interval = 0;
                    int index = 0;
                    // After this loop, the first interval entries are known to be at most glyph.
                    // With ids 10, 20, 30, 40 and glyph 30, one probe reads 20 and sets interval
                    // to 2; the scan below then finds 30 at entry 2 and returns 2.
                    while (interval1 > 1) {
                        interval1 /= 2;
                        index = (int)BigEndianReader.ReadUInt16(data, 4 + (interval + interval1 - 1) * 2);
                        if (index <= glyph)
                            interval += interval1;
                        else
                            interval2 = interval + interval1;
                    }
                    for (; interval <= interval2; interval++) {
                        if ((int)BigEndianReader.ReadUInt16(data, 4 + (interval - 1) * 2) == glyph)
                            return interval - 1;
                    }
                    return -1;
                case 2:
                    interval1 = count;
                    interval2 = count;
                    interval = 0;
                    index = 0;
                    while (interval1 > 1) {
                        interval1 /= 2;
                        index = (int)BigEndianReader.ReadUInt16(data, 4 + (interval + interval1 - 1) * 6);
                        if (index <= glyph)
                            interval += interval1;
                        else
                            interval2 = interval + interval1;
                    }
                    for (; interval < interval2; interval++) {
                        if ((int)BigEndianReader.ReadUInt16(data, 4 + interval * 6) > glyph)
                            break;
                    }
                    // The last range that starts at or before glyph must also end at or after it;
                    // the result is glyph minus the range start plus the range's start index.
                    // Ranges 10-19 from index 0 and 30-39 from index 10 give 15 for glyph 35 and
                    // -1 for glyph 25.
                    if (interval > 0 && (int)BigEndianReader.ReadUInt16(data, 6 + (interval - 1) * 6) >= glyph) {
                        return glyph - (int)BigEndianReader.ReadUInt16(data, 4 + (interval - 1) * 6)
                            + (int)BigEndianReader.ReadUInt16(data, 8 + (interval - 1) * 6);
                    } else {
                        return -1;
                    }
            }
            return -1;
        }
    }
}
