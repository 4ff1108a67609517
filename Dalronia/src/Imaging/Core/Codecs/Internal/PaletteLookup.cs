/*
 * Maps an index to a color entry, either directly in colors or, once an index table is set,
 * through indices shifted by offset. The default constructor leaves colors null, so SetPalette
 * must run before the indexer is used.
 */
namespace Imaging.Core.Codecs.Internal
{
    internal class PaletteLookup
    {
        private byte[][] colors;
        private int[] indices;
        private int offset;

        public PaletteLookup()
        {
        }

        public PaletteLookup(byte[][] colors, int[] indices, int offset)
        {
            SetPalette(colors, indices, offset);
        }

        public void SetPalette(byte[][] colors, int[] indices, int offset)
        {
            this.colors = colors;
            this.indices = indices;
            this.offset = offset;
        }

        public byte[] this[int index]
        {
            get
            {
                if (indices == null)
                {
                    return colors[index];
                }
                else
                {
                    // Example: offset 2 and index 1 read colors[indices[3]].
                    return colors[indices[index + offset]];
                }
            }
        }
    }
}
