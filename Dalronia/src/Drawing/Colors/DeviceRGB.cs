/*
 * Device RGB is one shared instance, created on first use, with three channels ranging from 0 to
 * 1. Every DeviceRGB equals every other and hashes to a fixed value. Conversions keep the alpha
 * and the components and change only the color space, to sRGB or back.
 */
using System;
namespace Dalronia.Drawing.Colors
{
	internal class DeviceRGB : ColorModel
	{
		private static DeviceRGB instance;
		public static DeviceRGB Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DeviceRGB();
				}
				return instance;
			}
		}
		private DeviceRGB()
		: base(new Double[]
		{
			0.0,
			1.0,
			0.0,
			1.0,
			0.0,
			1.0
		})
		{
		}
		public override ColorSpaceKind Type
		{
			get
			{
				return ColorSpaceKind.DeviceRGB;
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
		public override bool Equals(ColorModel other)
		{
			DeviceRGB rgb = other as DeviceRGB;
			if (object.ReferenceEquals(rgb, null))
			{
				return false;
			}
			return true;
		}
		public override int GetHashCode()
		{
			return 54670646;
		}
	
		/// <summary>
		/// Device RGB is taken as sRGB, so the channels carry over unchanged.
		/// </summary>
		public override ColorValue ToRgb(ColorValue color)
		{
			return new ColorValue(color.Alpha, SRgbColorSpace.Instance, color.Components);
		}

		/// <summary>
		/// Takes the components as they are, whatever space the input value belongs to.
		/// </summary>
		public override ColorValue FromRgb(ColorValue color)
		{
			return new ColorValue(color.Alpha, this, color.Components);
		}
	}
}
