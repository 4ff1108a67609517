/*
 * Describes a calibrated three-channel RGB space by its white point, black point, gamma and matrix
 * arrays. The base receives a range of 0 to 1 for each channel, as min/max pairs. Equality and
 * hashing use all four arrays.
 */
using System;
namespace Dalronia.Drawing.Colors
{
	internal class CalRGB : ColorSpaceBase
	{
		private readonly double[] whitePoint;
		private readonly double[] blackPoint;
		private readonly double[] gamma;
		private readonly double[] matrix;
		public CalRGB(double[] whitePoint, double[] blackPoint, double[] gamma, double[] matrix)
		: base(new double[]
		{
			0.0,
			1.0,
			0.0,
			1.0,
			0.0,
			1.0
		})
		{
			// The four arrays are kept by reference, so later changes to them show up in Equals
			// and GetHashCode.
			this.whitePoint = whitePoint;
			this.blackPoint = blackPoint;
			this.gamma = gamma;
			this.matrix = matrix;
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
				return 3;
			}
		}
		public override ColorSpaceKind Type
		{
			get
			{
				return ColorSpaceKind.CalRGB;
			}
		}
		public override bool Equals(ColorModel other)
		{
			CalRGB rgb = other as CalRGB;
			if (object.ReferenceEquals(rgb, null))
			{
				return false;
			}
			if (object.ReferenceEquals(rgb, this))
			{
				return true;
			}
			// Equality needs the same type and element-wise equal arrays. The same reference
			// returns true without comparing them.
			return CommonUtilities.Equals<double>(whitePoint, rgb.whitePoint) && CommonUtilities.Equals<double>(blackPoint, rgb.blackPoint) && CommonUtilities.Equals<double>(gamma, rgb.gamma) && CommonUtilities.Equals<double>(matrix, rgb.matrix);
		}
		public override int GetHashCode()
		{
			return CommonUtilities.GetHashCode<double>(whitePoint) ^ CommonUtilities.GetHashCode<double>(blackPoint) ^ CommonUtilities.GetHashCode<double>(gamma) ^ CommonUtilities.GetHashCode<double>(matrix);
		}
		public double[] WhitePoint
		{
			get
			{
				return whitePoint;
			}
		}
		public double[] BlackPoint
		{
			get
			{
				return blackPoint;
			}
		}
		public double[] Gamma
		{
			get
			{
				return gamma;
			}
		}
		public double[] Matrix
		{
			get
			{
				return matrix;
			}
		}
	}
}
