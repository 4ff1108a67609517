/*
 * Maps palette entries through a flat palette array onto a base colour model, which Complement
 * exposes; equality and hashing combine the base model and the palette through CommonUtilities.
 */
using System;

namespace Dalronia.Drawing.Colors
{
	/// <summary>
	/// Indexed color space
	/// </summary>
	internal class IndexedColorSpace : ColorModel
	{
		private readonly ColorModel baseSpace;
		private readonly double[] palette;


		/// <summary>
		/// Sizes the base component array at two slots per palette value and fills it with 0,1
		/// pairs, e.g. a 6-value palette gives twelve slots 0,1,0,1 and so on.
		/// </summary>
		public IndexedColorSpace(double[] palette, ColorModel baseSpace)
			: base(new double[palette.Length * 2])
		{
			this.palette = palette;
			this.baseSpace = baseSpace;
			for (int i = 0; i < Components.Length; i += 2)
			{
				Components[i] = 0;
				Components[i + 1] = 1;
			}
		}

		public override ColorSpaceKind Type
		{
			get
			{
				return ColorSpaceKind.CalGray2;
			}
		}

		public override int ChannelCount
		{
			get
			{
				// Divides the palette length by the base model's channel count; 12 palette values
				// over a 3-channel base give 4.
				return palette.Length / baseSpace.ChannelCount;
			}
		}

		public override ColorModel Complement
		{
			get
			{
				return baseSpace;
			}
		}

		public double[] Palette
		{
			get
			{
				return palette;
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
			var instance = other as IndexedColorSpace;
			if (ReferenceEquals(instance, null))
			{
				return false;
			}
			if (ReferenceEquals(instance, this))
			{
				return true;
			}
			return CommonUtilities.Equals<ColorModel>(baseSpace, instance.baseSpace) &&
				CommonUtilities.Equals<double>(palette, instance.palette);
		}

		public override int GetHashCode()
		{
			return baseSpace.GetHashCode() ^ CommonUtilities.GetHashCode<double>(palette);
		}
	}
}
