/*
 * Yields the larger of two lengths. GetLength compares both operands after converting them to the
 * requested kind. GetNumberAndUnit takes its unit from the first operand and measures the second
 * in that unit, so the comparison is made between like values.
 */
using Dalronia.Drawing;
using System;

namespace Dalronia.Xml.Attributes.Functions
	{
	internal class Max : LengthAttribute
		{
		private readonly LengthAttribute first;
		private readonly LengthAttribute second;

		public Max(LengthAttribute first, LengthAttribute second)
			{
			this.first = first;
			this.second = second;
			}
	
		public override double GetLength(AttributeKind direction, IAttributeResolver context, object arguments)
			{
			return Math.Max(first.GetLength(direction, context, arguments), second.GetLength(direction, context, arguments));
			}

		public override double GetNumberAndUnit(out AttributeKind measure, IAttributeResolver context, object arguments)
			{
			// The first call assigns measure before the second operand reads it, which depends on
			// left-to-right evaluation. For example, max(1em, 20px) reports em, and 20px is
			// converted to em before the two are compared.
			return Math.Max(first.GetNumberAndUnit(out measure, context, arguments), second.GetLength(measure, context, arguments));
			}

		public override void ToString(TextBuilder stream)
			{
			stream.Append("max({0}, {1})", first, second);
			}

		#region Equals/GetHashCode

		public bool Equals(Max Max)
			{
			if (object.ReferenceEquals(Max, null))
				return false;
			if (object.ReferenceEquals(Max, this))
				return true;

			// Operands are compared position by position, so max(a, b) does not equal max(b, a).
			return first.Equals(Max.first) && second.Equals(Max.second);
			}

		public override bool Equals(LengthAttribute other)
			{
			return Equals(other as Max);
			}

		public override bool Equals(object obj)
			{
			return Equals(obj as Max);
			}

		public override int GetHashCode()
			{
			// XOR is symmetric, so max(a, b) and max(b, a) share a hash even though they are not
			// equal.
			return first.GetHashCode() ^ second.GetHashCode();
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
