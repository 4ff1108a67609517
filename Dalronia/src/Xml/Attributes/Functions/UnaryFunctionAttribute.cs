/*
 * Applies a numeric delegate, supplied by the caller, to a length measured as a plain number with
 * AttributeKind.None, and treats the result as unitless. The name is used for output and for
 * equality. The delegate itself is never compared.
 */
using Dalronia.Drawing;
using System;
using System.Text;

namespace Dalronia.Xml.Attributes.Functions
	{
	internal class UnaryFunctionAttribute : LengthAttribute
		{
		private readonly LengthAttribute argument;
		private readonly NumericFunction fun;
		private readonly string name;
		/// <summary>
		/// Arguments captured at construction. GetLength evaluates the operand with these, while
		/// the final conversion and GetNumberAndUnit use the arguments passed in the call.
		/// </summary>
		private readonly object arguments;

		public UnaryFunctionAttribute(LengthAttribute argument, NumericFunction fun, string name, object arguments)
			{
			this.argument = argument;
			this.fun = fun;
			this.name = name;
			this.arguments = arguments;
			}

		public override double GetLength(AttributeKind direction, IAttributeResolver context, object arguments)
			{
			// The function runs on the unitless operand value. Its result is then converted from
			// None to the requested kind.
			return fun(argument.GetLength(AttributeKind.None, context, this.arguments)) * UnitMath.Convert(AttributeKind.None, direction, context, arguments);
			}

		public override double GetNumberAndUnit(out AttributeKind measure, IAttributeResolver context, object arguments)
			{
			measure = AttributeKind.None;
			// The reported unit is None, and the operand is measured in that same unit before the
			// function is applied.
			return fun(argument.GetLength(measure, context, arguments));
			}

		public override void ToString(TextBuilder stream)
			{
			stream.Append(name);
			stream.Append("(");
			argument.ToString(stream);
			stream.Append(")");
			}

		#region Equals/GetHashCode

		public bool Equals(UnaryFunctionAttribute other)
			{
			if (object.ReferenceEquals(other, null))
				return false;
			if (object.ReferenceEquals(other, this))
				return true;

			// Two calls are equal when their names and operands match. The delegate and the
			// captured arguments are ignored.
			return name.Equals(other.name) && argument.Equals(other.argument);
			}

		public override bool Equals(object obj)
			{
			return Equals(obj as UnaryFunctionAttribute);
			}

		public override bool Equals(LengthAttribute other)
			{
			return Equals(other as UnaryFunctionAttribute);
			}

		public override int GetHashCode()
			{
			return name.GetHashCode() ^ argument.GetHashCode();
			}

		#endregion

		/// <summary>
		/// Returns only the function name, unlike the TextBuilder overload, which also writes the
		/// operand in parentheses.
		/// </summary>
		public override string ToString()
			{
			return name;
			}

		/// <summary>
		/// The signature every numeric function must match: one double in, one double out.
		/// </summary>
		public delegate double NumericFunction(double argument);
		}
	}
