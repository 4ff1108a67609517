/*
 * Nested helper types for RecordDecoder that turn flat arrays holding three values per record into
 * typed records, plus two small enums.
 */
namespace App.Codec {
    internal partial class RecordDecoder : RecordReader {
        private struct ShortTriple
        {
            public short First;
            public short Second;
            public short Third;
            public ShortTriple(short first, short second, short third)
            {
                this.First = first;
                this.Second = second;
                this.Third = third;
            }

            /// <summary>
            /// Record index maps to array offset index * 3, so index 2 reads values[6], values[7]
            /// and values[8]; an index past the last full triple throws IndexOutOfRangeException.
            /// </summary>
            public static ShortTriple ReadShortTriple(short[] values, int index)
            {
                int offset = index * 3;
                return new ShortTriple(values[offset], values[offset + 1], values[offset + 2]);
            }
        }

        private struct WidthEntry
        {
            public byte Tag;
            public byte Width;
            public int Param;
            public WidthEntry(byte tag, byte width, int param)
            {
                Tag = tag;
                Width = width;
                Param = param;
            }

            /// <summary>
            /// Uses the same three-per-record stride; Tag and Width are cast from int to byte,
            /// keeping only the low 8 bits, so 300 becomes 44.
            /// </summary>
            public static WidthEntry ReadWidthEntry(int[] values, int index)
            {
                int offset = index * 3;
                return new WidthEntry((byte)values[offset], (byte)values[offset + 1], values[offset + 2]);
            }
        }

        private enum Decoder
        {
            None,
            Literal,
            Repeat,
            Copy,
        }

        private enum ReadMode
        {
            Disabled,
            Enabled,
        }
    }
}
