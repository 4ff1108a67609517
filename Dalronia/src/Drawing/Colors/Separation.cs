/*
 * Describes a single-channel separation colour space named by a string, with an alternate model
 * and an opaque tint transform object; all three decide equality and hashing.
 */
using System;

namespace Dalronia.Drawing.Colors
{
	internal class Separation : ColorModel
	{
		private readonly string name;
		private readonly ColorModel alternate;
		private readonly object tintTransform;

		/// <summary>
		/// The one channel gets the component range 0 to 1.
		/// </summary>
		public Separation(string name, ColorModel alternate, object tintTransform)
			: base(new double[] { 0, 1 })
		{
			this.name = name;
			this.alternate = alternate;
			this.tintTransform = tintTransform;
		}

		public override ColorSpaceKind Type
		{
			get
			{
				return ColorSpaceKind.Separation;
			}
		}

		public override int ChannelCount
		{
			get
			{
				return 1;
			}
		}
		public override bool IsEmpty
		{
			get
			{
				return false;
			}
		}

		public override bool Equals(ColorModel other)
		{
			var instance = other as Separation;
			if (ReferenceEquals(instance, null))
			{
				return false;
			}
			if (ReferenceEquals(instance, this))
			{
				return true;
			}
			// The tint transform is compared with its own Equals, so equality follows whatever
			// that object's type defines.
			return name.Equals(instance.name) &&
				alternate.Equals(instance.alternate) &&
				tintTransform.Equals(instance.tintTransform);
		}

		public override int GetHashCode()
		{
			return name.GetHashCode() ^ alternate.GetHashCode() ^
				tintTransform.GetHashCode();
		}
	}
}
