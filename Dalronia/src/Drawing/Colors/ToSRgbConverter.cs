/*
 * Converts colours of three kinds to the shared sRGB model and on to System.Drawing colours; any
 * other kind throws NotSupportedException.
 */
using System;
using System.Drawing;

namespace Dalronia.Drawing.Colors
{
	class ToSRgbConverter : ColorConverterBase
	{

		public override ColorValue Convert(ColorValue color)
		{
			double var;
			switch (color.ColorSpace.Type)
			{
				case ColorSpaceKind.IccBased:
					return color;
				case ColorSpaceKind.CalGray:
					return new ColorValue(SRgbColorSpace.Instance, new double[] { color.Components[0], color.Components[0], color.Components[0] });
				// Adds the fourth component to each of the first three, caps at 1 and inverts:
				// (0.2, 0, 0, 0.5) gives (0.3, 0.5, 0.5).
				case ColorSpaceKind.Lab2:
					var = color.Components[3];
					return new ColorValue(SRgbColorSpace.Instance, new double[] { 1 - Math.Min(1.0, color.Components[0] + var),
						1 - Math.Min(1.0, color.Components[1] + var),
						1 - Math.Min(1.0, color.Components[2] + var) });
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Scales each channel to 0-255 by truncation, so 0.999 becomes 254.
		/// </summary>
		public Color ToColor(ColorValue color)
		{
			var c = Convert(color);
			return Color.FromArgb(
				(int)(c.Alpha * 255),
				(int)(c.Components[0] * 255),
				(int)(c.Components[1] * 255),
				(int)(c.Components[2] * 255)
				);
		}
	}
}
