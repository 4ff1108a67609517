using Dalronia.PDF.Input;
using Dalronia.PDF.Input.CosLevel;
using System.IO;

namespace Dalronia.PDF
{
    partial class TiffFilters
    {
        /// <summary>
        /// Wraps raw PDF image data into a TIFF stream
        /// </summary>
        public class TiffEncoder
        {
            private Imaging.Tiff.Codecs.Tiff tiff;
            byte[] rawBytes;
            MemoryStream outputStream = new MemoryStream();

            public TiffEncoder(System.IO.Stream stream)
            {
                tiff = Imaging.Tiff.Codecs.Tiff.ClientOpen("in-memory", "w", outputStream, new Imaging.Tiff.Codecs.TiffStream());
                // The whole input is read at once; the length is cast to int, so input over 2 GB
                // cannot be held.
                rawBytes = new byte[stream.Length];
                stream.Read(rawBytes, 0, (int)stream.Length);
            }


            /// <summary>
            /// The dictionary must contain Width, Height and BitsPerComponent; samples per pixel is
            /// fixed at one.
            /// </summary>
            public MemoryStream Encode(PDFDict imgDictionary)
            {
                tiff.SetField(Imaging.Tiff.Codecs.TiffTag.ImageWidth, imgDictionary[Name.Width].AsInteger());
                tiff.SetField(Imaging.Tiff.Codecs.TiffTag.ImageLength, imgDictionary[Name.Height].AsInteger());
                tiff.SetField(Imaging.Tiff.Codecs.TiffTag.Compression, Imaging.Tiff.Codecs.Compression.CcittFax3);
                tiff.SetField(Imaging.Tiff.Codecs.TiffTag.BitsPerSample, imgDictionary[Name.BitsPerComponent].AsInteger());
                tiff.SetField(Imaging.Tiff.Codecs.TiffTag.SamplesPerPixel, 1);
                // All bytes go into strip 0 as already-compressed data, with no re-encoding.
                tiff.WriteRawStrip(0, rawBytes, rawBytes.Length);
                // Closing finishes the TIFF, so Encode can run only once per encoder.
                tiff.Close();
                return outputStream;
            }
        }
    }
}
