using System;
namespace Dalronia.Drawing.Colors
{
	/// <summary>
	/// One shared instance with four channels, each 0 to 1, created on first access to Instance.
	/// </summary>
	internal class DeviceCMYK : ColorModel
	{
		private static DeviceCMYK instance;
		public static DeviceCMYK Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DeviceCMYK();
				}
				return instance;
			}
		}
		private DeviceCMYK()
		: base(new Double[]
		{
			0.0,
			1.0,
			0.0,
			1.0,
			0.0,
			1.0,
			0.0,
			1.0
		})
		{
		}
		public override int ChannelCount
		{
			get
			{
				return 4;
			}
		}
		public override bool IsEmpty
		{
			get
			{
				return false;
			}
		}
		public override ColorSpaceKind Type
		{
			get
			{
				return ColorSpaceKind.DeviceCMYK;
			}
		}
		/// <summary>
		/// Any DeviceCMYK equals any other, so GetHashCode returns a constant.
		/// </summary>
		public override bool Equals(ColorModel other)
		{
			DeviceCMYK cmyk = other as DeviceCMYK;
			if (object.ReferenceEquals(cmyk, null))
			{
				return false;
			}
			return true;
		}
		public override int GetHashCode()
		{
			return 5456451;
		}
	
		/// <summary>
		/// Each RGB channel is what its ink and black leave: r = (1 - c)(1 - k).
		/// </summary>
		public override ColorValue ToRgb(ColorValue color)
		{
			double[] c = color.Components;
			double white = 1 - c[3];
			return new ColorValue(color.Alpha, SRgbColorSpace.Instance, (1 - c[0]) * white, (1 - c[1]) * white, (1 - c[2]) * white);
		}

		/// <summary>
		/// Black takes the common part of the three channels, k = 1 - max(r, g, b); pure black
		/// gives (0, 0, 0, 1).
		/// </summary>
		public override ColorValue FromRgb(ColorValue color)
		{
			double[] c = color.Components;
			double white = Math.Max(c[0], Math.Max(c[1], c[2]));
			if (white <= 0)
				return new ColorValue(color.Alpha, this, 0, 0, 0, 1);
			return new ColorValue(color.Alpha, this, (white - c[0]) / white, (white - c[1]) / white, (white - c[2]) / white, 1 - white);
		}
	}
}
