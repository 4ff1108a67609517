/*
 * Wraps image bytes taken from a PDF stream into an in-memory TIFF file without re-encoding them.
 * The constructor copies the source bytes and opens a LibTiff writer over an internal
 * MemoryStream. Encode then sets the header tags from the PDF image dictionary, writes the bytes
 * as strip 0 and closes the writer, so each instance can encode only once.
 */
using Dalronia.PDF.Input;
using Dalronia.PDF.Input.CosLevel;
using System.IO;
using Name = Dalronia.PDF.Input.CosLevel.PDFTags;

namespace Dalronia.PDF
{
    partial class TiffFilters
    {
        /// <summary>
        /// Wraps raw PDF image data into a TIFF stream
        /// </summary>
        public class TiffEncoder
        {
            private BitMiracle.LibTiff.Classic.Tiff tiff;
            byte[] rawBytes;
            MemoryStream outputStream = new MemoryStream();

            public TiffEncoder(System.IO.Stream stream)
            {
                tiff = BitMiracle.LibTiff.Classic.Tiff.ClientOpen("in-memory", "w", outputStream, new BitMiracle.LibTiff.Classic.TiffStream());
                // The buffer is sized from stream.Length, so the source must report its length,
                // and it is read from its current position.
                rawBytes = new byte[stream.Length];
                stream.Read(rawBytes, 0, (int)stream.Length);
            }


            public MemoryStream Encode(PDFDict imgDictionary)
            {
                tiff.SetField(BitMiracle.LibTiff.Classic.TiffTag.IMAGEWIDTH, imgDictionary[Name.Width].AsInteger());
                tiff.SetField(BitMiracle.LibTiff.Classic.TiffTag.IMAGELENGTH, imgDictionary[Name.Height].AsInteger());
                // The tag only labels the strip; WriteRawStrip passes the bytes through unchanged,
                // so they must already be CCITT Group 3 data.
                tiff.SetField(BitMiracle.LibTiff.Classic.TiffTag.COMPRESSION, BitMiracle.LibTiff.Classic.Compression.CCITTFAX3);
                tiff.SetField(BitMiracle.LibTiff.Classic.TiffTag.BITSPERSAMPLE, imgDictionary[Name.BitsPerComponent].AsInteger());
                tiff.SetField(BitMiracle.LibTiff.Classic.TiffTag.SAMPLESPERPIXEL, 1);
                tiff.WriteRawStrip(0, rawBytes, rawBytes.Length);
                // Close writes out the TIFF directory, so outputStream holds a complete file only
                // after this call.
                tiff.Close();
                return outputStream;
            }
        }
    }
}
