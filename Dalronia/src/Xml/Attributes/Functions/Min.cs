/*
 * Yields the smaller of two lengths. GetLength compares both operands in the requested kind.
 * GetNumberAndUnit takes its unit from the first operand and converts the second into it before
 * comparing.
 */
using Dalronia.Drawing;
using System;

namespace Dalronia.Xml.Attributes.Functions
	{
	internal class Min : LengthAttribute
		{
		private readonly LengthAttribute first;
		private readonly LengthAttribute second;

		public Min(LengthAttribute first, LengthAttribute second)
			{
			this.first = first;
			this.second = second;
			}

		public override double GetLength(AttributeKind direction, IAttributeResolver context, object arguments)
			{
			return Math.Min(first.GetLength(direction, context, arguments), second.GetLength(direction, context, arguments));
			}

		public override double GetNumberAndUnit(out AttributeKind measure, IAttributeResolver context, object arguments)
			{
			// The first call assigns measure before the second operand reads it, which depends on
			// left-to-right evaluation. For example, min(2em, 10px) reports em and compares 2 with
			// 10px expressed in em.
			return Math.Min(first.GetNumberAndUnit(out measure, context, arguments), second.GetLength(measure, context, arguments));
			}

		public override void ToString(TextBuilder stream)
			{
			stream.Append("min({0}, {1})", first, second);
			}

		#region Equals/GetHashCode

		public bool Equals(Min min)
			{
			if (object.ReferenceEquals(min, null))
				return false;
			if (object.ReferenceEquals(min, this))
				return true;

			// Operands are compared in order, so min(a, b) and min(b, a) are not equal.
			return first.Equals(min.first) && second.Equals(min.second);
			}

		public override bool Equals(LengthAttribute other)
			{
			return Equals(other as Min);
			}

		public override bool Equals(object obj)
			{
			return Equals(obj as Min);
			}

		public override int GetHashCode()
			{
			// XOR ignores operand order, so swapped operands give the same hash while still
			// comparing unequal.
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
