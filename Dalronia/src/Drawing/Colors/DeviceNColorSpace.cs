/*
 * Describes a DeviceN space whose channel count is the length of its default components, and which
 * compares and hashes by those components.
 */
namespace Dalronia.Drawing.Colors
{
	internal class DeviceNColorSpace : ColorModel
	{
		public override bool IsEmpty
		{
			get
			{
				return false;
			}
		}
	
		public override ColorSpaceKind Type
		{
			get { return ColorSpaceKind.DeviceN; }
		}

		/// <summary>
		/// One channel per colorant, as given by the default components.
		/// </summary>
		public override int ChannelCount
		{
			get { return Components == null ? 0 : Components.Length; }
		}

		public override bool Equals(ColorModel other)
		{
			DeviceNColorSpace space = other as DeviceNColorSpace;
			// Any two DeviceN spaces whose component arrays are equal element by element count as
			// equal.
			return space != null && CommonUtilities.Equals<double>(Components, space.Components);
		}

		public override int GetHashCode()
		{
			return CommonUtilities.GetHashCode<double>(Components);
		}
	}
}
