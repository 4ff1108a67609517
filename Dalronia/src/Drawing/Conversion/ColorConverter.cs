namespace Dalronia.Drawing.Conversion
{
    /// <summary>
    /// Converts between a format's own pixels and 32bpp ARGB in both directions. type records the
    /// sample format it handles.
    /// </summary>
    internal abstract class ColorConverter
    {
        internal readonly SampleFormat type;

        protected ColorConverter(SampleFormat type)
        {
            this.type = type;
        }

        public virtual void ConvertPixels(PixelData[] source, int sourceIndex, PixelFormatConverter sourceFormat, PixelData[] target, int targetIndex, PixelFormatConverter targetFormat, int count)
        {
            // Each converter implements only the directions its colour model supports.
            throw new System.NotSupportedException();
        }

        public virtual void ConvertPixelsReverse(PixelData[] target, int targetIndex, PixelFormatConverter sourceFormat, PixelData[] source, int sourceIndex, PixelFormatConverter targetFormat, int count)
        {
            // Each converter implements only the directions its colour model supports.
            throw new System.NotSupportedException();
        }

        public virtual void ConvertToArgb(PixelData[] source, int sourceIndex, PixelFormatConverter sourceFormat, PixelData[] argb, int argbIndex, PixelFormatConverter argbFormat, int count)
        {
            // Each converter implements only the directions its colour model supports.
            throw new System.NotSupportedException();
        }

        public virtual void FromArgb(PixelData[] argb, int argbIndex, PixelFormatConverter argbFormat, PixelData[] source, int sourceIndex, PixelFormatConverter sourceFormat, int count)
        {
            // Each converter implements only the directions its colour model supports.
            throw new System.NotSupportedException();
        }
    }
}
