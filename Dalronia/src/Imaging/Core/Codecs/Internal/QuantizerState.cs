/*
 * Groups a ColorTree with public fixed-size arrays: 18 level offsets, 17 level sizes, a 256-entry
 * histogram and 256 color indices.
 */
namespace Imaging.Core.Codecs.Internal
{
    internal class QuantizerState
    {
        public ColorTree tree;
        public int[] levelOffsets = new int[18];
        public int[] levelSizes = new int[17];
        public int[] histogram = new int[256];
        public byte[] colorIndices = new byte[256];
    }
}
