using System;
namespace Dalronia.Drawing.Colors
{
	/// <summary>
	/// One shared instance with one channel from 0 to 1, created on first access to Instance.
	/// </summary>
	internal class DeviceGray : ColorModel
	{
		private static DeviceGray instance;
		public static DeviceGray Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DeviceGray();
				}
				return instance;
			}
		}
		private DeviceGray()
		: base(new Double[]
		{
			0.0,
			1.0
		})
		{
		}
		public override ColorSpaceKind Type
		{
			get
			{
				return ColorSpaceKind.DeviceGray;
			}
		}
		public override bool IsEmpty
		{
			get
			{
				return true;
			}
		}
		public override int ChannelCount
		{
			get
			{
				return 1;
			}
		}
		/// <summary>
		/// Any DeviceGray equals any other, hence the fixed hash.
		/// </summary>
		public override bool Equals(ColorModel color)
		{
			DeviceGray gray = color as DeviceGray;
			if (object.ReferenceEquals(gray, null))
			{
				return false;
			}
			return true;
		}
		public override int GetHashCode()
		{
			return 6710886;
		}
	
		/// <summary>
		/// A grey level g is the RGB colour (g, g, g).
		/// </summary>
		public override ColorValue ToRgb(ColorValue color)
		{
			double g = color.Components[0];
			return new ColorValue(color.Alpha, SRgbColorSpace.Instance, g, g, g);
		}

		/// <summary>
		/// The grey level of an RGB colour is its luma, 0.299 r + 0.587 g + 0.114 b.
		/// </summary>
		public override ColorValue FromRgb(ColorValue color)
		{
			double[] c = color.Components;
			return new ColorValue(color.Alpha, this, 0.299 * c[0] + 0.587 * c[1] + 0.114 * c[2]);
		}
	}
}
