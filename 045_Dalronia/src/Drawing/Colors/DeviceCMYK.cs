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
	}
}
