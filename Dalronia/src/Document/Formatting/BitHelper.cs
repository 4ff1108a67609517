namespace Document.Formatting
{
    /// <summary>
    /// Bit tests on the packed flag words of the binary Word records.
    /// </summary>
    internal static class BitHelper
    {
        /// <summary>Whether the flag word has the bits of the mask set (its callers pass masks: 1, 4096, 0x40000000).</summary>
        public static bool HasBit(int value, int mask)
        {
            return (value & mask) != 0;
        }

        /// <summary>
        /// Reads the bits as a little-endian number: bit 0 is the lowest.
        /// </summary>
        public static uint BitsToInt(System.Collections.BitArray bits)
        {
            uint result = 0;
            for (int i = 0; i < bits.Count && i < 32; i++)
            {
                if (bits[i])
                    result |= 1u << i;
            }
            return result;
        }
    }
}
