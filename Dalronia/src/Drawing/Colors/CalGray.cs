/*
 * Describes a calibrated one-channel grey space by its white point, black point and gamma, and
 * passes the base a component range of 0 to 1. Two instances are equal when all three parameters
 * match. The hash combines the same three values, so equal spaces hash alike.
 */
using System;
namespace Dalronia.Drawing.Colors
{
	internal class CalGray : ColorSpaceBase
	{
		private readonly double[] whitePoint;
		private readonly double[] blackPoint;
		private readonly double gamma;
		public CalGray(double[] whitePoint, double[] blackPoint, double gamma)
		: base(new double[]
		{
			0.0,
			1.0
		})
		{
			// The arrays are stored as given, not copied, so a caller that later changes them also
			// changes this space's equality and hash.
			this.whitePoint = whitePoint;
			this.blackPoint = blackPoint;
			this.gamma = gamma;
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
				return true;
			}
		}
		public override ColorSpaceKind Type
		{
			get
			{
				return ColorSpaceKind.CalGray;
			}
		}
		public override bool Equals(ColorModel other)
		{
			CalGray gray = other as CalGray;
			if (object.ReferenceEquals(gray, null))
			{
				return false;
			}
			if (object.ReferenceEquals(gray, this))
			{
				return true;
			}
			return CommonUtilities.Equals<double>(whitePoint, gray.whitePoint) && CommonUtilities.Equals<double>(blackPoint, gray.blackPoint) && CommonUtilities.Equals<double>(gamma, gray.gamma);
		}
		public override int GetHashCode()
		{
			return CommonUtilities.GetHashCode<double>(whitePoint) ^ CommonUtilities.GetHashCode<double>(blackPoint) ^ CommonUtilities.GetHashCode(gamma);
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
		public double Gamma
		{
			get
			{
				return gamma;
			}
		}
	}
}
