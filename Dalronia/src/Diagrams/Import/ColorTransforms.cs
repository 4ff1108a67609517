using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Conversion;
using Dalronia.Drawing.Conversion.ColorSpaces;
using Dalronia.Publishing;

namespace Dalronia.Diagrams.Import
{
internal class ColorTransforms
{
	/// <summary>
	/// Apply DrawingML color modifications on a color.
	/// </summary>
	/// <param name="parentNode">Parent node containing the color modifiers.</param>
	/// <param name="color">Color to be modified.</param>
	/// <returns>The modified color.</returns>
	public static ColorValue ApplyColorEffects(DocumentElement2 parentNode, ColorValue color)
	{
	if (color == null)
	{
		return null;
	}

	// The input is cloned so that offsets written into Components below never change the caller's
	// color.
	ColorValue newColor = color.Clone();

	// The order of modifications is significant. We will apply the ones that appear
	// first.
	foreach (DocumentElement2 child in parentNode.Children3)
	{
		IAttributeValue attribute;
		switch (child.NameId)
		{
			// Tint
			case 0x15D7:
				// Every modifier reads its amount from the same attribute; a missing or non-length
				// attribute skips that modifier without error.
				attribute = child.Attributes[0x16E0];
				if (attribute != null && attribute.Type == AttributeSizes.Length)
				{
					// Percentages are stored in thousandths of a percent, so 50000 becomes 0.5
					// after dividing by 100000.
					double tint = (double)((LengthAttribute)attribute).GetLength(AttributeKind.None,
						null, null) / 100000;
					newColor = ModulateColor(newColor, tint, 0);
				}

				break;

			// Shade
			case 0x1276:
				attribute = child.Attributes[0x16E0];
				if (attribute != null && attribute.Type == AttributeSizes.Length)
				{
					double shade = (double)((LengthAttribute)attribute).GetLength(AttributeKind.None,
						null, null) / 100000;
					newColor = ModulateColor(newColor, shade, 1);
				}

				break;

			// Hue modulation
			case 0x0A1A:
				attribute = child.Attributes[0x16E0];
				// HSL-based modifiers run only on sRGB colors; colors in other spaces pass through
				// these cases unchanged.
				if (attribute != null && attribute.Type == AttributeSizes.Length &&
					newColor.ColorSpace.Equals(SRgbColorSpace.Instance))
				{
					double m = (double)((LengthAttribute)attribute).GetLength(AttributeKind.None,
						null, null) / 100000;
					newColor = ModifyHslColorLum(newColor, m, 0);
				}

				break;

			// Saturation modulation
			case 0x11D2:
				attribute = child.Attributes[0x16E0];
				if (attribute != null && attribute.Type == AttributeSizes.Length &&
					newColor.ColorSpace.Equals(SRgbColorSpace.Instance))
				{
					double m = (double)((LengthAttribute)attribute).GetLength(AttributeKind.None,
						null, null) / 100000;
					newColor = ModifyHslColorLum(newColor, m, 1);
				}

				break;

			// Hue offset
			case 0x0A1B:
				attribute = child.Attributes[0x16E0];
				if (attribute != null && attribute.Type == AttributeSizes.Length &&
					newColor.ColorSpace.Equals(SRgbColorSpace.Instance))
				{
					// Angles are divided by 60000, so 5400000 becomes 90 degrees, the unit of the
					// hue below.
					double off = (double)((LengthAttribute)attribute).GetLength(AttributeKind.None,
						null, null) / 60000;

					if (double.IsNaN(off))
					{
						break;
					}

					PixelData aRgbOut = new PixelData();
					PixelData aRgbIn = new PixelData();
					aRgbOut.Hue = (uint)(255 * newColor.Components[0]);
					aRgbOut.Saturation = (uint)(255 * newColor.Components[1]);
					aRgbOut.Brightness = (uint)(255 * newColor.Components[2]);
					HslColorSpace.Instance.FromArgb(
						new PixelData[] { aRgbOut }, 0,
						Dalronia.Drawing.Conversion.Formats.Format32bppArgb.Instance,
						new PixelData[] { aRgbIn }, 0,
						HslColorSpaceInfo.Instance, 1);
					// The offset wraps around the hue circle in either direction.
					long hueRange = HslColorSpaceInfo.Instance.RedBits;
					long hue = ((long)aRgbIn.Hue + (long)System.Math.Round(off)) % hueRange;
					aRgbIn.Hue = (uint)(hue < 0 ? hue + hueRange : hue);
					HslColorSpace.Instance.ConvertToArgb(
						new PixelData[] { aRgbIn }, 0,
						HslColorSpaceInfo.Instance,
						new PixelData[] { aRgbOut }, 0,
						Dalronia.Drawing.Conversion.Formats.Format32bppArgb.Instance, 1);
					// The HSL round trip works in 0..255 steps, so each component is quantized to
					// a multiple of 1/255 here.
					newColor.Components[0] = aRgbOut.Hue / 255.0;
					newColor.Components[1] = aRgbOut.Saturation / 255.0;
					newColor.Components[2] = aRgbOut.Brightness / 255.0;
				}

				break;

			// Alpha
			case 0x007B:
				attribute = child.Attributes[0x16E0];
				if (attribute != null && attribute.Type == AttributeSizes.Length)
				{
					double alpha = (double)((LengthAttribute)attribute).GetLength(AttributeKind.None,
						null, null) / 100000;

					// Alpha outside 0..1 or NaN is ignored, leaving the previous alpha in place
					// rather than clamping it.
					if (double.IsNaN(alpha) || alpha < 0 || alpha > 1)
					{
						break;
					}

					newColor.Alpha = alpha;
				}

				break;

			// Luminance modulation
			case 0x0C76:
				attribute = child.Attributes[0x16E0];
				if (attribute != null && attribute.Type == AttributeSizes.Length &&
					newColor.ColorSpace.Equals(SRgbColorSpace.Instance))
				{
					double lumMod = (double)((LengthAttribute)attribute).GetLength(AttributeKind.None,
						null, null) / 100000;
					newColor = ModifyHslColorLum(newColor, lumMod, 2);
				}

				break;

			// Saturation Offset
			case 0x11D3:
				attribute = child.Attributes[0x16E0];
				if (attribute != null && attribute.Type == AttributeSizes.Length &&
					newColor.ColorSpace.Equals(SRgbColorSpace.Instance))
				{
					// Offsets are divided by 1000, not 100000, so 10000 becomes 10 units on the
					// 0..255 scale before the clamp.
					double satOff = (double)((LengthAttribute)attribute).GetLength(AttributeKind.None,
						null, null) / 1000;

					if (double.IsNaN(satOff))
					{
						break;
					}

					PixelData aRgbOut = new PixelData();
					PixelData aRgbIn = new PixelData();
					aRgbOut.Hue = (uint)(255 * newColor.Components[0]);
					aRgbOut.Saturation = (uint)(255 * newColor.Components[1]);
					aRgbOut.Brightness = (uint)(255 * newColor.Components[2]);
					HslColorSpace.Instance.FromArgb(
						new PixelData[] { aRgbOut }, 0,
						Dalronia.Drawing.Conversion.Formats.Format32bppArgb.Instance,
						new PixelData[] { aRgbIn }, 0,
						HslColorSpaceInfo.Instance, 1);
					aRgbIn.Saturation = (uint)System.Math.Max(0.0, System.Math.Min(
						aRgbIn.Saturation + System.Math.Round(satOff),
						HslColorSpaceInfo.Instance.GreenBits));
					HslColorSpace.Instance.ConvertToArgb(
						new PixelData[] { aRgbIn }, 0,
						HslColorSpaceInfo.Instance,
						new PixelData[] { aRgbOut }, 0,
						Dalronia.Drawing.Conversion.Formats.Format32bppArgb.Instance, 1);
					newColor.Components[0] = aRgbOut.Hue / 255.0;
					newColor.Components[1] = aRgbOut.Saturation / 255.0;
					newColor.Components[2] = aRgbOut.Brightness / 255.0;
				}

				break;

			// Luminance offset
			case 0x0C77:
				attribute = child.Attributes[0x16E0];
				if (attribute != null && attribute.Type == AttributeSizes.Length &&
					newColor.ColorSpace.Equals(SRgbColorSpace.Instance))
				{
					double lumOff = (double)((LengthAttribute)attribute).GetLength(AttributeKind.None,
						null, null) / 1000;

					if (double.IsNaN(lumOff))
					{
						break;
					}

					PixelData aRgbOut = new PixelData();
					PixelData aRgbIn = new PixelData();
					aRgbOut.Hue = (uint)(255 * newColor.Components[0]);
					aRgbOut.Saturation = (uint)(255 * newColor.Components[1]);
					aRgbOut.Brightness = (uint)(255 * newColor.Components[2]);
					HslColorSpace.Instance.FromArgb(
						new PixelData[] { aRgbOut }, 0,
						Dalronia.Drawing.Conversion.Formats.Format32bppArgb.Instance,
						new PixelData[] { aRgbIn }, 0,
						HslColorSpaceInfo.Instance, 1);
					aRgbIn.Brightness = (uint)System.Math.Max(0.0, System.Math.Min(
						aRgbIn.Brightness + System.Math.Round(lumOff),
						HslColorSpaceInfo.Instance.BlueBits));
					HslColorSpace.Instance.ConvertToArgb(
						new PixelData[] { aRgbIn }, 0,
						HslColorSpaceInfo.Instance,
						new PixelData[] { aRgbOut }, 0,
						Dalronia.Drawing.Conversion.Formats.Format32bppArgb.Instance, 1);
					newColor.Components[0] = aRgbOut.Hue / 255.0;
					newColor.Components[1] = aRgbOut.Saturation / 255.0;
					newColor.Components[2] = aRgbOut.Brightness / 255.0;
				}

				break;
		}
	}

	// Modifiers take effect in document order, so a tint followed by an alpha differs from the
	// reverse only when they touch the same channel.
	return newColor;
	}

	/// <summary>
	/// Modulates an RGB value in linear RGB space.
	/// </summary>
	/// <param name="color">Color to modulate.</param>
	/// <param name="modulation">Amount by which we will modulate.</param>
	/// <param name="component">Formula to apply (0=blend towards white or black,
	/// 1=scale).</param>
	/// <returns>The modulated color.</returns>
	public static ColorValue ModulateColor(ColorValue color, double modulation,
		int component)
	{
	// Only the first three components are read, so the color must have at least three components.
	double r = color.Components[0];
	double g = color.Components[1];
	double b = color.Components[2];
	// Blending is done on linearized values; doing it on gamma-encoded values would give visibly
	// darker tints.
	r = ModifyHslColorPrimaryRgb(r);
	g = ModifyHslColorPrimaryRgb(g);
	b = ModifyHslColorPrimaryRgb(b);

	// Any component value other than 0 or 1 just round-trips the color through linear space
	// unchanged.
	switch (component)
	{
		case 0:
		r = ModifyHslColorLumMod(r, modulation);
		g = ModifyHslColorLumMod(g, modulation);
		b = ModifyHslColorLumMod(b, modulation);
		break;

		case 1:
		r = ModifyHslColorHueMod(r, modulation);
		g = ModifyHslColorHueMod(g, modulation);
		b = ModifyHslColorHueMod(b, modulation);
		break;
	}

	r = ModifyHslColorComponentRgb(r);
	g = ModifyHslColorComponentRgb(g);
	b = ModifyHslColorComponentRgb(b);

	// Alpha and color space are copied from the input; only the three channels change.
	return new ColorValue(color.Alpha, color.ColorSpace, new double[] { r, g, b });
	}

	/// <summary>
	/// Convert a color component from sRGB to linear RGB.
	/// </summary>
	/// <param name="c">Component to convert.</param>
	/// <returns>The converted component.</returns>
	private static double ModifyHslColorPrimaryRgb(double c)
	{
	// Out-of-range inputs are clamped to 0 or 1 before conversion.
	if (c < 0.0)
	{
		return 0.0;
	}
	else if (c < 0.04045)
	{
		// Linear segment of the sRGB curve; for example 0.02 maps to about 0.00155.
		return c / 12.92;
	}
	else if (c <= 1.0)
	{
		return System.Math.Pow((c + 0.055) / 1.055, 2.4);
	}
	return 1.0;
	}

	/// <summary>
	/// Convert a color component from linear RGB to sRGB.
	/// </summary>
	/// <param name="c">Component to convert.</param>
	/// <returns>The converted component.</returns>
	private static double ModifyHslColorComponentRgb(double c)
	{
	if (c < 0.0)
	{
		return 0.0;
	}
	else if (c <= 0.0031308)
	{
		return c * 12.92;
	}
	else if (c < 1.0)
	{
		return 1.055 * System.Math.Pow(c, 1 / 2.4) - 0.055;
	}
	return 1.0;
	}

	/// <summary>
	/// Blends a color component towards white (positive modulation) or black.
	/// </summary>
	/// <param name="color">The color component to modulate.</param>
	/// <param name="modulation">Amount by which we modulate.</param>
	/// <returns>The modulated color.</returns>
	private static double ModifyHslColorLumMod(double color, double modulation)
	{
	// Positive modulation blends toward white: with 0.4, a channel of 0 becomes 0.6 and 1 stays 1.
	if (modulation > 0)
	{
		return color * modulation + (1 - modulation);
	}

	// Zero or negative modulation scales toward black: -0.25 turns 0.8 into 0.6.
	return color * (1.0 + modulation);
	}

	/// <summary>
	/// Scales a color component and clamps it to [0, 1].
	/// </summary>
	/// <param name="color">The color component to modulate.</param>
	/// <param name="modulation">Amount by which we modulate.</param>
	/// <returns>The modulated color.</returns>
	private static double ModifyHslColorHueMod(double color, double modulation)
	{
	return System.Math.Max(0.0, System.Math.Min(color * modulation, 1.0));
	}

	/// <summary>
	/// Modulates an RGB value in HSL space.
	/// </summary>
	/// <param name="color">Color to modulate.</param>
	/// <param name="modulation">Amount by which we will modulate.</param>
	/// <param name="component">Component to modulate (0=hue,1=saturation,2=luminosity).</param>
	/// <returns>The modulated color.</returns>
	private static ColorValue ModifyHslColorLum(ColorValue color,
		double modulation, int component)
	{
	PixelData aRgbOut = new PixelData();
	PixelData aRgbIn = new PixelData();
	// Components are truncated rather than rounded, so 0.999 maps to 254.
	aRgbOut.Hue = (uint)(255 * color.Components[0]);
	aRgbOut.Saturation = (uint)(255 * color.Components[1]);
	aRgbOut.Brightness = (uint)(255 * color.Components[2]);
	HslColorSpace.Instance.FromArgb(
		new PixelData[] { aRgbOut }, 0,
		Dalronia.Drawing.Conversion.Formats.Format32bppArgb.Instance,
		new PixelData[] { aRgbIn }, 0,
		HslColorSpaceInfo.Instance, 1);

	switch (component)
	{
		case 0: // hue
		// The product is truncated to uint before clamping, so a negative modulation gives an
		// unspecified large or zero value rather than a clean 0.
		aRgbIn.Hue = System.Math.Max(0u, System.Math.Min((uint)(aRgbIn.Hue *
			modulation), HslColorSpaceInfo.Instance.RedBits));
		break;

		case 1: // saturation
		aRgbIn.Saturation = System.Math.Max(0u, System.Math.Min((uint)(aRgbIn.Saturation *
			modulation), HslColorSpaceInfo.Instance.GreenBits));
		break;

		case 2: // luminosity
		aRgbIn.Brightness = System.Math.Max(0u, System.Math.Min((uint)(aRgbIn.Brightness *
			modulation), HslColorSpaceInfo.Instance.BlueBits));
		break;
	}

	HslColorSpace.Instance.ConvertToArgb(
		new PixelData[] { aRgbIn }, 0,
		HslColorSpaceInfo.Instance,
		new PixelData[] { aRgbOut }, 0,
		Dalronia.Drawing.Conversion.Formats.Format32bppArgb.Instance, 1);

	return new ColorValue(color.Alpha, color.ColorSpace,
		new double[] { aRgbOut.Hue / 255.0, aRgbOut.Saturation / 255.0, aRgbOut.Brightness / 255.0 });
	}
}
}
