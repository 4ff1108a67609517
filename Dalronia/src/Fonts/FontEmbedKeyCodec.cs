/*
 * Copies a font stream to a target stream, XORing its first 32 bytes with bytes of a Guid key. The
 * two public methods differ only in the order array they pass to the shared helper, which picks
 * the key byte used at each of the 32 positions. Every byte after the first 32 is copied unchanged
 * in chunks of up to 2048 bytes.
 */
using System;
using System.IO;

namespace Dalronia.Fonts
{
    internal static class FontEmbedKeyCodec {

        private static void Deobfuscate(Stream source, Stream target, Guid key, int[] order) {
            byte[] bytes = new byte[32];
            // Guid.ToByteArray yields 16 bytes, so every entry in an order array must lie between
            // 0 and 15; each array has 32 entries, one per header byte.
            byte[] array = key.ToByteArray();
            // A first read that returns fewer than 32 bytes throws before anything is written.
            if (source.Read(bytes, 0, 32) == 32) {
                int i = 0;
                foreach (int index in order) {
                    bytes[i] = (byte)(bytes[i] ^ array[index]);
                    i++;
                }
                target.Write(bytes, 0, 32);

                byte[] buffer = new byte[2048];
                int count;
                while ((count = source.Read(buffer, 0, buffer.Length)) != 0) {
                    target.Write(buffer, 0, count);
                }
            } else {
                throw new Exception("Incorrect Font File");
            }
        }

        public static void DeobfuscateFontStream(Stream source, Stream target, Guid key) {
            Deobfuscate(source, target, key, pairedOrder);
        }

        public static void DeobfuscateFontStreamAlt(Stream source, Stream target, Guid key) {
            Deobfuscate(source, target, key, reversedOrder);
        }

        private static int[] pairedOrder = new int[]{15, 14, 13, 12, 11, 10, 9, 8, 
                                              6, 7, 4, 5, 0, 1, 2, 3, 
                                              15, 14, 13, 12, 11, 10, 9, 8, 
                                              6, 7, 4, 5, 0, 1, 2, 3};
        private static int[] reversedOrder = new int[]{15, 14, 13, 12, 11, 10, 9, 8, 
                                                    7, 6, 5, 4, 3, 2, 1, 0, 
                                                    15, 14, 13, 12, 11, 10, 9, 8, 
                                                    7, 6, 5, 4, 3, 2, 1, 0};

    }
}
