/*
 * Describes the HSL pixel layout: hue runs to 360, saturation and lightness to 100, and alpha to
 * 255, with conversions going through HslColorSpace.Instance.
 */
using System;

namespace Dalronia.Drawing.Conversion.ColorSpaces
{
    internal class HslColorSpaceInfo : PixelFormatConverter
    {
        protected HslColorSpaceInfo()
        {
            this.AlphaBits = 255;
            this.GreenBits = this.BlueBits = 100;
            this.RedBits = 360;
            this.BitsPerPixel = -1;
            this.Converter = HslColorSpace.Instance;
        }

        /// <summary>
        /// Reports the hue maximum of 360, the largest of the channel maxima.
        /// </summary>
        public override UInt32 GetMaxComponentBits()
        {
            return this.RedBits;
        }

        public static readonly HslColorSpaceInfo Instance = new HslColorSpaceInfo();
    }
}
