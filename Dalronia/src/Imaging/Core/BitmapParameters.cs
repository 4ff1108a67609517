// Written from its caller (BmpWriter): the size, pixel layout, palette and resolution of an image
// that a writer is given before its rows.
using Imaging.Core.Codecs;

namespace Imaging.Core
{
    internal class BitmapParameters
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int BytesPerPixel { get; set; }
        public PixelFormat2 PixelFormat { get; set; }

        /// <summary>Palette entries, each holding PaletteChannels samples; PaletteSize are used.</summary>
        public byte[][] Palette { get; set; }
        public int PaletteSize { get; set; }
        public int PaletteChannels { get; set; }

        public bool HasPalette
        {
            get { return Palette != null && PaletteSize > 0; }
        }

        public int ResolutionX { get; set; }
        public int ResolutionY { get; set; }
        public ScanlineMode ScanlineMode { get; set; }
    }
}
