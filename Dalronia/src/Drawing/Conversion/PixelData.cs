/*
 * A mutable pixel record: Hue, Saturation and Brightness carry HSV or HSL values, or red, green
 * and blue, or gray in Hue alone.
 */
using System;

namespace Dalronia.Drawing.Conversion
{
	internal class PixelData
	{
        public UInt32 Alpha;
		public UInt32 Hue;
		public UInt32 Saturation;
		public UInt32 Brightness;
		public UInt32 Auxiliary;
	}
}
