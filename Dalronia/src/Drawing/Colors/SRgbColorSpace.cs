/*
 * Provides one shared sRGB model and converts its RGB components to and from hue, saturation and a
 * luminance that is the 0.3/0.59/0.11 weighted sum of red, green and blue. ToRgb and FromRgb pass
 * a colour through ToHsl and FromHsl, darkening or lightening it by changing only that luminance.
 */
using System;

namespace Dalronia.Drawing.Colors
{
	internal class SRgbColorSpace : ColorModel
	{
		private static readonly SRgbColorSpace instance = new SRgbColorSpace();

		public static SRgbColorSpace Instance
		{
			get
			{
				return instance;
			}
		}

		public SRgbColorSpace()
			: base(new double[0])
		{
		}

		/// <summary>
		/// Reports IccBased, which is the kind ToSRgbConverter returns unchanged.
		/// </summary>
		public override ColorSpaceKind Type
		{
			get
			{
				return ColorSpaceKind.IccBased;
			}
		}

		public override int ChannelCount
		{
			get
			{
				return 3;
			}
		}

		public override bool IsEmpty
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Builds the fully saturated colour for the hue's sixth of the 0-1 range, mixes it toward
		/// white by 1 - saturation, then scales it to the requested luminance: toward black when
		/// the factor is at most 1, otherwise toward white. E.g. hue 0, saturation 1, luminance
		/// 0.65: red weighs only 0.3, so it blends toward white with factor (1-0.65)/(1-0.3) = 0.5,
		/// giving (1, 0.5, 0.5).
		/// </summary>
		public ColorValue FromHsl(double hue, double saturation, double luminance, double alpha)
		{
			double r;
			double g;
			double b;
			if (hue < (1.0 / 6))
			{
				r = 1.0;
				g = 6 * hue;
				b = 0.0;
				g = g * saturation + 1.0 - saturation;
				b = b * saturation + 1.0 - saturation;
			}
			else if (hue < (2.0 / 6))
			{
				r = 1.0 - 6 * (hue - 1.0 / 6);
				g = 1.0;
				b = 0.0;
				r = r * saturation + 1.0 - saturation;
				b = b * saturation + 1.0 - saturation;
			}
			else if (hue < (3.0 / 6))
			{
				r = 0.0;
				g = 1.0;
				b = 6 * (hue - 2.0 / 6);
				r = r * saturation + 1.0 - saturation;
				b = b * saturation + 1.0 - saturation;
			}
			else if (hue < (4.0 / 6))
			{
				r = 0.0;
				g = 1.0 - 6 * (hue - 3.0 / 6);
				b = 1.0;
				r = r * saturation + 1.0 - saturation;
				g = g * saturation + 1.0 - saturation;
			}
			else if (hue < (5.0 / 6))
			{
				r = 6 * (hue - 4.0 / 6);
				g = 0.0;
				b = 1.0;
				r = r * saturation + 1.0 - saturation;
				g = g * saturation + 1.0 - saturation;
			}
			else
			{
				r = 1.0;
				g = 0.0;
				b = 1.0 - 6 * (hue - 5.0 / 6);
				g = g * saturation + 1.0 - saturation;
				b = b * saturation + 1.0 - saturation;
			}
			double lum = 0.3 * r + 0.59 * g + 0.11 * b;
			double c = luminance / lum;
			if (c <= 1)
			{
				return new ColorValue(alpha, Instance, new double[] { r * c, g * c, b * c });
			}
			if (luminance == 1)
			{
				return new ColorValue(alpha, Instance, new double[] { 1, 1, 1 });
			}
			c = (1 - luminance) / (1 - lum);
			return new ColorValue(alpha, Instance, new double[] { 1 - (c * (1 - r)), 1 - (c * (1 - g)), 1 - (c * (1 - b)) });
		}

		/// <summary>
		/// Normalises by the largest component, then rescales the complements so the smallest
		/// component becomes exactly 0 and the largest exactly 1, which lets the sector tests below
		/// use exact comparisons. E.g. (0.5, 0.25, 0) normalises to (1, 0.5, 0) with saturation 1,
		/// and hue = 0.5/6 = 1/12.
		/// </summary>
		public void ToHsl(ColorValue color, out double hue, out double saturation, out double luminance)
		{
			double r = color.Components[0];
			double g = color.Components[1];
			double b = color.Components[2];
			luminance = 0.3 * r + 0.59 * g + 0.11 * b;
			if (luminance == 0)
			{
				hue = saturation = luminance = 0;
				return;
			}
			double maxRGB = Math.Max(r, Math.Max(g, b));
			r /= maxRGB;
			g /= maxRGB;
			b /= maxRGB;
			double c = 1d - r;
			double m = 1d - g;
			double y = 1d - b;
			saturation = Math.Max(c, Math.Max(m, y));
			if (saturation == 0)
			{
				hue = 0;
				return;
			}
			c /= saturation;
			m /= saturation;
			y /= saturation;
			r = 1 - c;
			g = 1 - m;
			b = 1 - y;
			if (r == 1)
			{
				if (b == 0)
				{
					hue = g / 6;
					return;
				}
				hue = 1 - b / 6;
				return;
			}
			if (r == 0)
			{
				if (g == 1)
				{
					hue = 1 / 3d + b / 6;
					return;
				}
				hue = 2 / 3d - g / 6;
				return;
			}
			if (b == 0)
			{
				hue = 1 / 3d - r / 6;
				return;
			}
			hue = 2 / 3d + r / 6;
		}

		public override ColorValue ToRgb(ColorValue color)
		{
			double hue;
			double saturation;
			double luminance;
			ToHsl(color, out hue, out saturation, out luminance);
			// E.g. a luminance of 0.6 is rebuilt at 0.3 here and at 0.8 in FromRgb.
			return FromHsl(hue, saturation, luminance / 2, color.Alpha);
		}

		public override ColorValue FromRgb(ColorValue color)
		{
			double hue;
			double saturation;
			double luminance;
			ToHsl(color, out hue, out saturation, out luminance);
			return FromHsl(hue, saturation, 1 - ((1 - luminance) / 2), color.Alpha);
		}

		public override int GetHashCode()
		{
			return 22249988;
		}

		public override string ToString()
		{
			return "sRGB";
		}

		/// <summary>
		/// Any SRgbColorSpace equals any other, matching the constant hash code.
		/// </summary>
		public override bool Equals(ColorModel other)
		{
			return !ReferenceEquals(other as SRgbColorSpace, null);
		}
	}
}
