/*
 * Reads a font collection file. Load checks the header tag, reads the font count and the table of
 * per-font offsets, and leaves the stream open for ReadFont. ReadFont seeks to one offset and
 * builds a TrueType-outline or CFF-outline font based on its sfnt version bytes. OpenFont and
 * ReadAllFonts create a reader and call Load before ReadFont, returning null or an empty list when
 * loading fails.
 */
using System.Collections.Generic;
using System.IO;

//Font data extracted from http://developer.apple.com/fonts/ttrefman/RM06/Chap6.html

namespace Dalronia.Fonts
{
    internal class FontCollectionReader
    {
        private int fontCount;
        /// <summary>
        /// Absolute byte offset of each font within the stream, checked by Load.
        /// </summary>
        private int[] fontOffsets;
        /// <summary>
        /// Opened by Load and shared by each later ReadFont call.
        /// </summary>
        private Stream stream;
        private URI uri;

        public FontCollectionReader(URI uri)
        {
            this.uri = uri;
        }

        private bool Load()
        {
            if (!URI.IsReadable(uri))
            {
                return false;
            }

            // The 12 bytes hold the collection tag, a 32-bit value at offset 4 that is read but
            // not used, and the font count at offset 8.
            byte[] header = new byte[12];
            stream = uri.OpenRead();
            stream.Read(header, 0, header.Length);
            for (int i = 0; i < StandardEncodings.CollectionTag.Length; i++)
            {
                if (header[i] != StandardEncodings.CollectionTag[i])
                {
                    return false;
                }
            }
            BigEndianReader.ReadUInt32(header, 4);
            uint count = BigEndianReader.ReadUInt32(header, 8);
            // Each offset entry takes 4 bytes, so the count must fit in the rest of the stream.
            // Example: length 100 at position 12 allows at most 22 fonts.
            if (count > (stream.Length - stream.Position) / 4)
            {
                return false;
            }
            fontCount = (int)count;

            header = new byte[4 * fontCount];
            stream.Read(header, 0, header.Length);

            fontOffsets = new int[fontCount];
            for (int i = 0; i < fontCount; i++)
            {
                // Offsets of 2^31 or more become negative in the int cast, so they are rejected
                // along with offsets past the end of the stream.
                fontOffsets[i] = (int)BigEndianReader.ReadUInt32(header, 4 * i);
                if (fontOffsets[i] < 0 || fontOffsets[i] >= stream.Length)
                {
                    return false;
                }
            }

            return true;
        }

        private Font ReadFont(int index)
        {
            stream.Seek(fontOffsets[index], System.IO.SeekOrigin.Begin);
            
            FontFile fontFile = new FontFile(stream);

            // Any byte that differs from the TrueType version marks the font as CFF-based.
            bool ttf = true;
            for (int i = 0; i < StandardEncodings.TrueTypeVersion.Length; i++)
            {
                if (fontFile.SfntVersion[i] != StandardEncodings.TrueTypeVersion[i])
                {
                    ttf = false;
                }
            }

            Font font;
            if (ttf)
            {
                font = new CIDFontType2(fontFile, uri);
            }
            else
            {
                font = new OpenTypeCffFont(fontFile, uri);
            }
            // Records the font's position within the collection.
            font.CollectionIndex = index;

            return font;
        }

        public static Font OpenFont(URI uri, int index)
        {
            FontCollectionReader reader = new FontCollectionReader(uri);
            if (!reader.Load())
            {
                return null;
            }
            // An out-of-range index returns null, the same result as an unreadable or malformed
            // file.
            if (index < 0 || index >= reader.fontCount)
            {
                return null;
            }
            return reader.ReadFont(index);
        }

        public static List<Font> ReadAllFonts(URI uri)
        {
            FontCollectionReader reader = new FontCollectionReader(uri);
            List<Font> fonts = new List<Font>();
            if (!reader.Load())
            {
                return fonts;
            }
            for (int i = 0; i < reader.fontCount; i++)
            {
                fonts.Add(reader.ReadFont(i));
            }
            return fonts;
        }
    }
}
