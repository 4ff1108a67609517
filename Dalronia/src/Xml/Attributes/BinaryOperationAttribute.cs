/*
 * Models an arithmetic expression over two length operands and computes its value again on every
 * request, so the result follows the context and arguments passed in. Subtract and Add accept a
 * missing left operand, which makes them unary minus and plus. GetLength returns the result
 * converted to the requested kind. GetNumberAndUnit returns a number plus the unit it is expressed
 * in, so callers can combine it further without losing the unit. ToString writes the expression
 * back in parenthesised infix form.
 */
using Dalronia.Drawing;
using System;
using System.Text;

namespace Dalronia.Xml.Attributes
	{
	internal class BinaryOperationAttribute : LengthAttribute
		{
		private readonly ArithmeticOperator op;
		private readonly LengthAttribute left;
		private readonly LengthAttribute right;

		public BinaryOperationAttribute(LengthAttribute left, ArithmeticOperator op, LengthAttribute right)
			{
			// A null left operand is accepted only for Subtract and Add, which then act as unary
			// operators. Any other operator with a null left throws, so the Modulo, Multiply2 and
			// Divide branches below can dereference left without a check.
			if (object.ReferenceEquals(left, null))
				switch (op)
					{
					case ArithmeticOperator.Subtract:
					case ArithmeticOperator.Add:
						break;
					default:
						throw new ArgumentNullException("left");
					}

			if (object.ReferenceEquals(right, null))
				throw new ArgumentNullException("right");

			this.left = left;
			this.op = op;
			this.right = right;
			}

		public override double GetLength(AttributeKind direction, IAttributeResolver context, object arguments)
			{
			switch (op)
				{
				case ArithmeticOperator.Subtract:
					// With no left operand, subtraction is negation. For example, a right operand
					// that measures 5 in the requested kind yields -5.
					return object.ReferenceEquals(left, null) ? -right.GetLength(direction, context, arguments) : left.GetLength(direction, context, arguments) - right.GetLength(direction, context, arguments);

				case ArithmeticOperator.Add:
					return object.ReferenceEquals(left, null) ? right.GetLength(direction, context, arguments) : left.GetLength(direction, context, arguments) + right.GetLength(direction, context, arguments);

				case ArithmeticOperator.Modulo:
					return left.GetLength(direction, context, arguments) % right.GetLength(direction, context, arguments);

				case ArithmeticOperator.Multiply2:
					{
					AttributeKind lm, rm, rrm;
					// Both operands are taken in their own units. UnitMath.Convert, given the
					// operator, supplies a factor for combining lm and rm and reports the unit of
					// the product in rrm. A second conversion then takes that unit to the
					// requested kind.
					return left.GetNumberAndUnit(out lm, context, arguments) * right.GetNumberAndUnit(out rm, context, arguments) * UnitMath.Convert(lm, rm, op, out rrm, context, arguments) * UnitMath.Convert(rrm, direction, context, arguments);
					}

				case ArithmeticOperator.Divide:
					{
					AttributeKind lm, rm, rrm;
					return left.GetNumberAndUnit(out lm, context, arguments) / right.GetNumberAndUnit(out rm, context, arguments) * UnitMath.Convert(lm, rm, op, out rrm, context, arguments) * UnitMath.Convert(rrm, direction, context, arguments);
					}

				default:
					// An operator with no branch yields NaN rather than throwing.
					return double.NaN;
				}
			}

		public override double GetNumberAndUnit(out AttributeKind measure, IAttributeResolver context, object arguments)
			{
			switch (op)
				{
				case ArithmeticOperator.Subtract:
					// The left operand sets the unit reported through measure. Because operands
					// are evaluated left to right, measure is assigned before the right operand is
					// asked for its length in that same unit, so the two numbers can be combined
					// directly.
					return object.ReferenceEquals(left, null) ? -right.GetNumberAndUnit(out measure, context, arguments) : left.GetNumberAndUnit(out measure, context, arguments) - right.GetLength(measure, context, arguments);

				case ArithmeticOperator.Add:
					return object.ReferenceEquals(left, null) ? right.GetNumberAndUnit(out measure, context, arguments) : left.GetNumberAndUnit(out measure, context, arguments) + right.GetLength(measure, context, arguments);

				case ArithmeticOperator.Modulo:
					return left.GetNumberAndUnit(out measure, context, arguments) % right.GetLength(measure, context, arguments);

				case ArithmeticOperator.Multiply2:
					{
					AttributeKind lm, rm;
					return left.GetNumberAndUnit(out lm, context, arguments) * right.GetNumberAndUnit(out rm, context, arguments) * UnitMath.Convert(lm, rm, op, out measure, context, arguments);
					}

				case ArithmeticOperator.Divide:
					{
					AttributeKind lm, rm;
					return left.GetNumberAndUnit(out lm, context, arguments) / right.GetNumberAndUnit(out rm, context, arguments) * UnitMath.Convert(lm, rm, op, out measure, context, arguments);
					}

				default:
					// An out parameter must be assigned on every path, so the fallback reports no
					// unit alongside NaN.
					measure = AttributeKind.None;
					return double.NaN;
				}
			}

		/// <summary>
		/// Returns the number of the first operand that has one in exactly this unit, trying left
		/// before right; it does not combine them. For example, (3 + 2) with both in the asked unit
		/// gives 3. Only a value taken from the right operand of a Subtract is negated.
		/// </summary>
		public override double GetUnitLength(AttributeKind measure)
			{
			double value;

			if (left != null)
				if (!double.IsNaN(value = left.GetUnitLength(measure)))
					return value;

			if (right != null)
				if (!double.IsNaN(value = right.GetUnitLength(measure)))
					switch (op)
						{
						case ArithmeticOperator.Subtract:
							return -value;

						default:
							return value;
						}

			return double.NaN;
			}

		/// <summary>
		/// Produces "(left op right)" when there is a left operand. With no left operand it
		/// produces "(op right)" with no spaces, for example "(-" followed by the right operand and
		/// ")".
		/// </summary>
		public override void ToString(TextBuilder stream)
			{
			stream.Append("(");

			if (!object.ReferenceEquals(left, null))
				{
				left.ToString(stream);
				stream.Append(" ");
				}

			switch (op)
				{
				case ArithmeticOperator.Subtract:
					stream.Append("-");
					break;

				case ArithmeticOperator.Add:
					stream.Append("+");
					break;

				case ArithmeticOperator.Modulo:
					stream.Append("mod");
					break;

				case ArithmeticOperator.Divide:
					stream.Append("/");
					break;

				case ArithmeticOperator.Multiply2:
					stream.Append("*");
					break;
				}

			// The space after the operator is written only when a left operand was written, which
			// keeps unary forms compact.
			if (!object.ReferenceEquals(left, null))
				stream.Append(" ");

			right.ToString(stream);
			stream.Append(")");
			}

		#region Equals/GetHashCode

		public bool Equals(BinaryOperationAttribute other)
			{
			if (object.ReferenceEquals(other, null))
				return false;
			if (object.ReferenceEquals(other, this))
				return true;

			// Left can be null, so it is compared through CommonUtilities.Equals. Right is never
			// null after construction, so its own Equals is called directly.
			return CommonUtilities.Equals<IAttributeValue>(left, other.left) && op.Equals(other.op) && right.Equals(other.right);
			}

		public override bool Equals(LengthAttribute other)
			{
			return Equals(other as BinaryOperationAttribute);
			}

		public override bool Equals(object obj)
			{
			return Equals(obj as BinaryOperationAttribute);
			}

		public override int GetHashCode()
			{
			// The same null rule applies here: left is hashed through CommonUtilities, while right
			// is hashed directly.
			return CommonUtilities.GetHashCode(left) ^ op.GetHashCode() ^ right.GetHashCode();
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
