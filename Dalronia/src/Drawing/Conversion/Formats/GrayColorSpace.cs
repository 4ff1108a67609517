/*
 * Provides a single shared gray color space; the private constructor blocks further instances.
 */
namespace Dalronia.Drawing.Conversion.Formats
{
    internal class GrayColorSpace : Dalronia.Drawing.Conversion.ColorSpace
    {
        internal static readonly GrayColorSpace Instance = new GrayColorSpace();

        private GrayColorSpace() { }
    }
}
