// Written from its caller (ResourceNames.GetJpegImage): decodes an image that is not a JPEG and
// encodes it again as one, so the PDF writer can store it with /DCTDecode. Decoding and encoding
// go through System.Drawing (GDI+), whose JPEG encoder writes 8-bit YCbCr samples, read back as RGB.
namespace Imaging.Core
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;

    internal class JpegDecoder
    {
        private readonly Image image;

        /// <summary>Decodes the image; a stream GDI+ cannot read throws.</summary>
        public JpegDecoder(Stream stream)
        {
            if (stream.CanSeek)
                stream.Position = 0;
            image = Image.FromStream(stream);
        }

        public int Width
        {
            get { return image.Width; }
        }

        public int Height
        {
            get { return image.Height; }
        }

        /// <summary>The colour layout of the JPEG that Save writes.</summary>
        public PixelFormat2 ColorFormat
        {
            get { return PixelFormat2.Rgb; }
        }

        public int BitsPerComponent
        {
            get { return 8; }
        }

        /// <summary>Writes the image as a baseline JPEG.</summary>
        public void Save(Stream output)
        {
            image.Save(output, ImageFormat.Jpeg);
        }
    }
}
