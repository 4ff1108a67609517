/*
 * Turns length attributes into clamped double coordinates and supplies the unit factors used to
 * resolve them. Each Transform method asks the attribute for its length in percent units, or in
 * radians for angles, passing this converter and a ShapeAxis as helper. Convert reads that helper
 * as a ShapeAxis to choose a factor. Each value then goes through the replaceable mapper and,
 * except for angles and flags, is clamped to plus or minus 100000000. Subclasses supply percent
 * and em factors by overriding GetPercentFactor and GetRelativeFactor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalronia.Xml.Attributes;

namespace Dalronia.Drawing
{
	abstract partial class LengthConverter : PathBuilder, IValueMapper<Dalronia.Xml.Attributes.LengthAttribute, double>, IAttributeResolver
	{

		/// <summary>
		/// Bounds used by Clamp and ClampPair; a value outside them becomes the nearest bound.
		/// </summary>
		const double mPdfMaxDimension = 100000000;
		const double mPdfMinDimension = -100000000;
		/// <summary>
		/// Factor for each source unit on the non-angle axes; millimetre is 72/25.4 and centimetre
		/// ten times that, which matches the 72 given for inch.
		/// </summary>
		protected IDictionary<AttributeKind, double> unitFactors;
		/// <summary>
		/// Read by Convert only for ShapeAxis.FullTurn; this constructor does not fill it.
		/// </summary>
		protected IDictionary<AttributeKind, double> baseFactors;
		/// <summary>
		/// Applied after unit resolution and before clamping; it defaults to the pass-through
		/// Identity.
		/// </summary>
		protected IValueMapper<double, double> mapper = Identity.Instance;
		public LengthConverter()
		{
			unitFactors = new Dictionary<AttributeKind, double>();
			unitFactors.Add(AttributeKind.Millimeter, 2.834645669291339);
			unitFactors.Add(AttributeKind.Centimeter, 28.346456692913385);
			unitFactors.Add(AttributeKind.Percent, 1);
			unitFactors.Add(AttributeKind.None, 0.7443);
			unitFactors.Add(AttributeKind.Pixel, 0.7443);
			unitFactors.Add(AttributeKind.Inch, 72);
			unitFactors.Add(AttributeKind.Pica, 12);

		}
		public void SetUnitFactor(AttributeKind unit, double ratio)
		{
			// Dictionary.Add throws ArgumentException for a unit already present, including the
			// seven set in the constructor, so this can only add new units.
			unitFactors.Add(unit, ratio);
		}
		public double TransformX(Dalronia.Xml.Attributes.LengthAttribute src)
		{
			// Clamp leaves NaN as it is because both comparisons are false, so an unresolvable
			// unit reaches this check and raises ArgumentException. A value of 250000000 comes
			// back as 100000000.
			double r = Clamp(mapper.TransformX(src.GetLength(AttributeKind.Percent, this, ShapeAxis.X)));
			if (double.IsNaN(r)) throw new ArgumentException();

			return r;
		}
		public double TransformY(Dalronia.Xml.Attributes.LengthAttribute src)
		{
			double r = Clamp(mapper.TransformY(src.GetLength(AttributeKind.Percent, this, ShapeAxis.Y)));
			if (double.IsNaN(r)) throw new ArgumentException();
			return r;
		}
		public double TransformWidth(Dalronia.Xml.Attributes.LengthAttribute src)
		{
			double r = Clamp(mapper.TransformWidth(src.GetLength(AttributeKind.Percent, this, ShapeAxis.Width)));
			if (double.IsNaN(r)) throw new ArgumentException();
			return r;
		}
		public double TransformHeight(Dalronia.Xml.Attributes.LengthAttribute src)
		{
			double r = Clamp(mapper.TransformHeight(src.GetLength(AttributeKind.Percent, this, ShapeAxis.Height)));
			if (double.IsNaN(r)) throw new ArgumentException();
			return r;
		}
		public double TransformRadius(Dalronia.Xml.Attributes.LengthAttribute src)
		{
			// The radius is clamped but not checked, so a NaN radius is returned to the caller.
			return Clamp(mapper.TransformRadius(src.GetLength(AttributeKind.Percent, this, ShapeAxis.R)));
		}
		public virtual double TransformAngle(Dalronia.Xml.Attributes.LengthAttribute src)
		{
			// Angles are resolved in radians on the FullTurn axis and are neither clamped nor
			// checked for NaN.
			return mapper.TransformAngle(src.GetLength(AttributeKind.Radian, this, ShapeAxis.FullTurn));

		}
		public bool TransformFlag(bool src)
		{
			return mapper.TransformFlag(src);
		}
		protected double Clamp(double value)
		{
			if (value > mPdfMaxDimension)
			{
				value = mPdfMaxDimension;
			}

			if (value < mPdfMinDimension)
			{
				value = mPdfMinDimension;
			}
			return value;
		}
		protected void ClampPair(ref double x, ref double y)
		{
			if (x > mPdfMaxDimension)
			{
				x = mPdfMaxDimension;
			}

			if (x < mPdfMinDimension)
			{
				x = mPdfMinDimension;
			}
			if (y > mPdfMaxDimension)
			{
				y = mPdfMaxDimension;
			}

			if (y < mPdfMinDimension)
			{
				y = mPdfMinDimension;
			}
		}
		/// <summary>
		/// Returns a factor, not a converted value; equal source and destination units give 1 on
		/// any axis, and unknown source units give NaN. With a helper the boxed value is unboxed as
		/// ShapeAxis, which throws InvalidCastException for anything else. For example, Percent2 on
		/// the X axis with a GetPercentFactor of 400 gives 4.
		/// </summary>
		public virtual double Convert(AttributeKind srcUnitType, AttributeKind dstUnitType, object helper)
		{

			double v = 1;
			if (helper != null)
			{
				ShapeAxis h = (ShapeAxis)helper;
				if (h == ShapeAxis.FullTurn)
				{
					if (srcUnitType != dstUnitType)
					{
						if (baseFactors.TryGetValue(srcUnitType, out v) == false)
						{
							v = double.NaN;
						}
					}
					return v;

				}
				else
				{
					if (srcUnitType != dstUnitType)
					{
						// Percent2 and Em are checked before the table, so they never read
						// unitFactors.
						if (srcUnitType == AttributeKind.Percent2)
						{
							v = GetPercentFactor((ShapeAxis)helper) / 100.0d;
						}
						else if (srcUnitType == AttributeKind.Em)
						{
							v = GetRelativeFactor();
						}
						else if (unitFactors.TryGetValue(srcUnitType, out v) == false)
						{
							v = double.NaN;
						}

					}

					return v;
				}
			}
			else
			{
				// With no helper, UnitMath.GetConversion decides the factor from the two units
				// alone.
				return Dalronia.Xml.UnitMath.GetConversion(srcUnitType, dstUnitType);
			}


		}

		/// <summary>
		/// Returning NaN by default makes percent lengths throw ArgumentException in TransformX
		/// through TransformHeight, unless a subclass supplies a reference size for the axis.
		/// </summary>
		protected virtual double GetPercentFactor(ShapeAxis helper)
		{
			return double.NaN;
		}

		/// <summary>
		/// Returns NaN unless overridden, so relative (em) lengths cannot be resolved by default.
		/// </summary>
		protected virtual double GetRelativeFactor()
		{
			return double.NaN;
		}

		public double ResolveLengthWithFallback(AttributeKind srcUnitType, AttributeKind dstUnitType, Dalronia.Xml.ArithmeticOperator visual, out AttributeKind unit, object helper)
		{
			return Dalronia.Xml.UnitMath.Convert(srcUnitType, dstUnitType, visual, out unit, null, helper);
		}

		/// <summary>
		/// Forwards to UnitMath.EvaluateFunction, passing this converter and the helper along.
		/// </summary>
		public IAttributeValue ResolveFunction(IAttributeValue[] arguments, Dalronia.Tag name, object helper)
		{
			return Dalronia.Xml.UnitMath.EvaluateFunction(arguments, name, this, helper);
		}


		/// <summary>
		/// Helper values passed to GetLength; FullTurn sends Convert to baseFactors, and every
		/// other value takes the Percent2/Em/unitFactors path, reaching GetPercentFactor as the
		/// axis.
		/// </summary>
		public enum ShapeAxis
		{
			X = 0,
			Y = 1,
			Width = 2,
			Height = 3,
			R = 4,
			FullTurn = 5
		}


	}
}
