/*
 * Describes the HSV pixel layout with hue up to 360, saturation and brightness up to 100, and
 * alpha up to 255, converting through HsvColorSpace.Instance.
 */
using System;

namespace Dalronia.Drawing.Conversion.ColorSpaces
{
    internal class HsvColorSpaceInfo : PixelFormatConverter
    {
        internal static readonly HsvColorSpaceInfo Instance;

        protected HsvColorSpaceInfo()
        {
            this.AlphaBits = 255;
            this.GreenBits = this.BlueBits = 100;
            this.RedBits = 360;
            this.BitsPerPixel = -1;
            this.Converter = HsvColorSpace.Instance;
        }

        /// <summary>
        /// The explicit static constructor creates Instance when the type is first used. Reading
        /// HsvColorSpace.Instance inside the instance constructor first runs that class's own
        /// initialization.
        /// </summary>
        static HsvColorSpaceInfo()
        {
            Instance = new HsvColorSpaceInfo();
        }

        public override UInt32 GetMaxComponentBits()
        {
            return this.RedBits;
        }
    }
}
