/*
 * Base for length values that are evaluated lazily against a resolver, which supplies unit
 * conversions and function results. The arithmetic operators combine lengths into
 * BinaryOperationAttribute trees instead of computing numbers. ResolveWidth evaluates the same
 * length repeatedly under a private LengthContext, changing only the Percent2 and F conversion
 * factors between passes. From the differences between the passes it splits the length into fixed,
 * Percent2 and F parts, then rebuilds it as a sum of plain numbers.
 */
using System;

namespace Dalronia.Xml.Attributes
{
    internal abstract class LengthAttribute : IAttributeValue, IEquatable<IAttributeValue>, IEquatable<LengthAttribute>
    {
        public abstract double GetLength(AttributeKind unit, IAttributeResolver context, object state);
        public abstract double GetNumberAndUnit(out AttributeKind unit, IAttributeResolver resolver, object state);
        public abstract void ToString(TextBuilder builder);
        public abstract bool Equals(LengthAttribute other);
        /// <summary>
        /// Because the probe makes Percent2 and F conversions linear in Percentage and FlexFactor,
        /// differences between passes isolate each part. Example: for proportional-column-width(3)
        /// whose argument evaluates to 3, the passes give fixedPart 0 and percentPart 0, and
        /// proportionalPart 3 when FlexFactor is 1. With FlexFactor set to NaN the call yields NaN,
        /// so the result is a single F term of 3.
        /// </summary>
        public LengthAttribute ResolveWidth(IAttributeResolver context, object state, bool includeProportional)
        {
            LengthContext probe = new LengthContext(context);
            // Percentage and FlexFactor both start at 0, so this first pass keeps only the fixed
            // part.
            double fixedPart = GetLength(AttributeKind.Percent, probe, state);
            probe.Percentage = 100;
            // Percent2 now converts at a factor of 1, so subtracting the fixed part leaves the
            // Percent2 coefficient.
            double percentPart = GetLength(AttributeKind.Percent, probe, state) - fixedPart;
            double proportionalPart = double.NaN;
            if (includeProportional)
            {
                probe.FlexFactor = 1;
                // FlexFactor is still 1 when the Percentage NaN probe runs later; that probe still
                // tests only for a Percent2 term, because F terms stay finite.
                proportionalPart = GetLength(AttributeKind.Percent, probe, state) - percentPart - fixedPart;
            }

            LengthAttribute result = null;
            // A zero fixed part adds no term.
            if (fixedPart != 0)
            {
                result = new NumberAttribute(fixedPart, AttributeKind.Percent);
            }

            // Setting Percentage to NaN turns only Percent2 terms into NaN, so a Percent2 term is
            // added exactly when the length contains one, even if its coefficient is 0.
            probe.Percentage = double.NaN;
            if (double.IsNaN(GetLength(AttributeKind.Percent, probe, state)))
            {
                if (result == null)
                {
                    result = new NumberAttribute(percentPart, AttributeKind.Percent2);
                }
                else
                {
                    result += new NumberAttribute(percentPart, AttributeKind.Percent2);
                }
            }

            // Percentage goes back to 0 so only F terms or proportional-column-width calls can
            // make this pass NaN.
            probe.Percentage = 0;
            probe.FlexFactor = double.NaN;
            if (includeProportional && double.IsNaN(GetLength(AttributeKind.Percent, probe, state)))
            {
                if (result == null)
                {
                    result = new NumberAttribute(proportionalPart, AttributeKind.F);
                }
                else
                {
                    result += new NumberAttribute(proportionalPart, AttributeKind.F);
                }
            }

            // Null when the length has none of the three parts.
            return result;
        }

        public virtual double GetUnitLength(AttributeKind unit)
        {
            throw new InvalidOperationException();
        }

        public bool Equals(IAttributeValue other)
        {
            return Equals(other as LengthAttribute);
        }

        public int Type
        {
            get { return -1; }
        }

        /// <summary>
        /// The operators do not compute a value; they return an expression node that holds both
        /// operands.
        /// </summary>
        public static LengthAttribute operator +(LengthAttribute left, LengthAttribute right)
        {
            return new BinaryOperationAttribute(left, ArithmeticOperator.Add, right);
        }

        public static LengthAttribute operator -(LengthAttribute left, LengthAttribute right)
        {
            return new BinaryOperationAttribute(left, ArithmeticOperator.Subtract, right);
        }

        public static LengthAttribute operator *(LengthAttribute left, LengthAttribute right)
        {
            return new BinaryOperationAttribute(left, ArithmeticOperator.Multiply2, right);
        }

        public static LengthAttribute operator /(LengthAttribute left, LengthAttribute right)
        {
            return new BinaryOperationAttribute(left, ArithmeticOperator.Divide, right);
        }

        /// <summary>
        /// The scalar factor is wrapped in a NumberAttribute so the product is an ordinary binary
        /// node.
        /// </summary>
        public static LengthAttribute operator *(double factor, LengthAttribute right)
        {
            return new BinaryOperationAttribute(new NumberAttribute(factor), ArithmeticOperator.Multiply2, right);
        }

        public override string ToString()
        {
            TextBuilder builder = new TextBuilder();
            ToString(builder);
            return builder.ToString();
        }

        /// <summary>
        /// Probe resolver for ResolveWidth. It replaces only the Percent2-to-Percent and
        /// F-to-Percent conversions and the proportional-column-width function; every other request
        /// goes to the wrapped resolver.
        /// </summary>
        private class LengthContext : IAttributeResolver
        {
            private readonly IAttributeResolver context;
            public double FlexFactor;
            public double Percentage;
            public LengthContext(IAttributeResolver context)
            {
                this.context = context;
            }

            public double Convert(AttributeKind src, AttributeKind target, object state)
            {
                if (src == AttributeKind.Percent2 && target == AttributeKind.Percent)
                {
                    // Percentage 100 gives a factor of 1, so a Percent2 term contributes its own
                    // coefficient in Percent.
                    return Percentage / 100;
                }

                if (src == AttributeKind.F && target == AttributeKind.Percent)
                {
                    return FlexFactor;
                }

                return context.Convert(src, target, state);
            }

            public double ResolveLengthWithFallback(AttributeKind left, AttributeKind right, ArithmeticOperator op, out AttributeKind target, object state)
            {
                return context.ResolveLengthWithFallback(left, right, op, out target, state);
            }

            public IAttributeValue ResolveFunction(IAttributeValue[] arguments, Tag name, object state)
            {
                // Example: proportional-column-width(2) with FlexFactor 1 returns 2 Percent; with
                // FlexFactor 0 it returns 0, so the function behaves like an F term.
                if (name.Name == "proportional-column-width" && arguments.Length == 1)
                {
                    LengthAttribute length = arguments[0] as LengthAttribute;
                    if (length != null)
                    {
                        return new NumberAttribute(length.GetLength(AttributeKind.None, this, state) * FlexFactor, AttributeKind.Percent);
                    }
                }

                return context.ResolveFunction(arguments, name, state);
            }
        }
    }
}
