/*
 * Wraps a length and returns its absolute value. GetLength takes the absolute value after
 * converting to the requested kind. GetNumberAndUnit passes the operand's unit through unchanged
 * and only drops the sign of the number.
 */
using Dalronia.Drawing;
using System;

namespace Dalronia.Xml.Attributes.Functions
	{
	internal class Abs : LengthAttribute
		{
		private readonly LengthAttribute length;

		public Abs(LengthAttribute length)
			{
			this.length = length;
			}

		public override double GetLength(AttributeKind direction, IAttributeResolver context, object arguments)
			{
			return Math.Abs(length.GetLength(direction, context, arguments));
			}

		public override double GetNumberAndUnit(out AttributeKind measure, IAttributeResolver context, object arguments)
			{
			return Math.Abs(length.GetNumberAndUnit(out measure, context, arguments));
			}

		public override void ToString(TextBuilder stream)
			{
			// Written as "abs(" followed by the operand's text and ")", using the format overload
			// of TextBuilder.
			stream.Append("abs({0})", length);
			}

		#region Equals/GetHashCode

		public bool Equals(Abs Abs)
			{
			if (object.ReferenceEquals(Abs, null))
				return false;
			if (object.ReferenceEquals(Abs, this))
				return true;

			// Equality depends only on the wrapped operand, so two wrappers of equal lengths are
			// equal.
			return length.Equals(Abs.length);
			}

		public override bool Equals(object obj)
			{
			return Equals(obj as Abs);
			}

		public override bool Equals(LengthAttribute other)
			{
			return Equals(other as Abs);
			}

		public override int GetHashCode()
			{
			return length.GetHashCode();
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
