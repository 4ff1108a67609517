/*
 * Serves as the leaf of length expressions: a number paired with a unit. GetLength converts the
 * number to the requested kind through UnitMath. GetNumberAndUnit reports the number in its own
 * unit, except that Relative is first resolved to pixels, because it needs the context.
 * GetUnitLength returns the number only when the unit matches exactly, and NaN otherwise.
 */
using Dalronia.Drawing;
using Dalronia.Xml.Collections;
using System;
using System.Text;

namespace Dalronia.Xml.Attributes
	{
	/// <summary>
	/// A number together with its unit. AttributeKind.None is used for plain numbers.
	/// </summary>
	internal class NumberAttribute : LengthAttribute, System.IEquatable<NumberAttribute>
		{
		private readonly double number;
		private readonly AttributeKind measure;

		public NumberAttribute(double number, AttributeKind measure)
			{
			this.number = number;
			this.measure = measure;
			}

		public NumberAttribute(double number)
			{
			this.number = number;
			this.measure = AttributeKind.None;
			}

		public double Number
			{
			get { return number; }
			}

		public AttributeKind Unit
			{
			get { return measure; }
			}

		public double ConvertedNumber
			{
			// Uses UnitMath.GetConversion, which takes no context or arguments, to express the
			// number in pixels.
			get { return number * UnitMath.GetConversion(measure, AttributeKind.Pixel); }
			}

		public override double GetLength(AttributeKind direction, IAttributeResolver context, object arguments)
			{
			return number * UnitMath.Convert(measure, direction, context, arguments);
			}

		public override double GetNumberAndUnit(out AttributeKind measure, IAttributeResolver context, object arguments)
			{
			// A Relative value is resolved against the context here, so callers never receive
			// Relative as a unit.
			if (this.measure == AttributeKind.Relative)
				{
				measure = AttributeKind.Pixel;
				return number * UnitMath.Convert(this.measure, measure, context, arguments);
				}

			measure = this.measure;
			return number;
			}

		public override double GetUnitLength(AttributeKind measure)
			{
			// No conversion is done here. A number in one unit asked for in another gives NaN,
			// which BinaryOperationAttribute.GetUnitLength treats as "not present".
			if (this.measure == measure)
				return number;

			return double.NaN;
			}

		public override void ToString(TextBuilder stream)
			{
			// The number is written first, then the text that UnitMath gives for the unit.
			stream.Append(number);
			stream.Append(UnitMath.ToString(measure));
			}

		#region Equals/GetHashCode

		public bool Equals(NumberAttribute length)
			{
			if (object.ReferenceEquals(length, null))
				return false;

			// Equality is exact on both the number and the unit. The same length written in two
			// different units is therefore unequal.
			return number.Equals(length.number) && measure.Equals(length.measure);
			}

		public override bool Equals(LengthAttribute other)
			{
			return Equals(other as NumberAttribute);
			}

		public override bool Equals(object obj)
			{
			return Equals(obj as NumberAttribute);
			}

		public override int GetHashCode()
			{
			return number.GetHashCode() ^ measure.GetHashCode();
			}

		#endregion

		public override string ToString()
			{
			TextBuilder builder = new TextBuilder();
			ToString(builder);
			return builder.ToString();
			}
		}
	}
