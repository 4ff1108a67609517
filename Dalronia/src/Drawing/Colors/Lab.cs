/*
 * Represents a Lab color space parameterised by white point, black point and range arrays, all
 * three of which take part in equality and hashing.
 */
using System;

namespace Dalronia.Drawing.Colors
{
	internal class Lab : ColorSpaceBase
	{
		private readonly double[] whitePoint;
		private readonly double[] blackPoint;
		private readonly double[] range;

		/// <summary>
		/// The base receives three min/max pairs, one per channel: 0 to 100, then -100 to 100
		/// twice; the range argument is kept separately in its own field.
		/// </summary>
		public Lab(double[] whitePoint, double[] blackPoint, double[] range)
			: base(new double[] { 0, 100, -100, 100, -100, 100 })
		{
			this.whitePoint = whitePoint;
			this.blackPoint = blackPoint;
			this.range = range;
		}

		public override ColorSpaceKind Type
		{
			get
			{
				return ColorSpaceKind.Lab;
			}
		}

		public override int ChannelCount
		{
			get
			{
				return 3;
			}
		}

		/// <summary>
		/// Reading this property throws, so code that checks IsEmpty across models must not reach a
		/// Lab instance.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				throw new Exception();
			}
		}

		public override bool Equals(ColorModel other)
		{
			var instance = other as Lab;
			if (ReferenceEquals(instance, null))
			{
				return false;
			}
			if (ReferenceEquals(instance, this))
			{
				return true;
			}
			return CommonUtilities.Equals<double>(range, instance.range) &&
				CommonUtilities.Equals<double>(whitePoint, instance.whitePoint) &&
				CommonUtilities.Equals<double>(blackPoint, instance.blackPoint);
		}

		public override int GetHashCode()
		{
			return CommonUtilities.GetHashCode<double>(whitePoint) ^
				CommonUtilities.GetHashCode<double>(blackPoint) ^
				CommonUtilities.GetHashCode<double>(range);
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
		public double[] Range
		{
			get
			{
				return range;
			}
		}
	}
}
