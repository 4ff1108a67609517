/*
 * Lets a proportional-column-width(...) call act as a length by evaluating the call when a number
 * is needed. GetNumberAndUnit evaluates the stored arguments and name either through a resolver
 * or, without one, through UnitMath. GetLength then scales that number into the requested unit.
 * When LengthAttribute.ResolveWidth probes a length, its LengthContext resolver answers the call
 * with a Percent number scaled by the current flex factor.
 */
using System;
using Dalronia.Collections;

namespace Dalronia.Xml.Attributes.Functions
{
    internal class ProportionalColumnWidthAttribute : LengthAttribute
    {
        /// <summary>
        /// Shared, writable table of function names; the static constructor registers
        /// proportional-column-width in it with the value 1.
        /// </summary>
        public static TagTable Functions;
        private readonly MultipleAttribute arguments;
        private readonly Tag name;
        public ProportionalColumnWidthAttribute(MultipleAttribute arguments, Tag name)
        {
            this.arguments = arguments;
            this.name = name;
        }

        static ProportionalColumnWidthAttribute()
        {
            Functions = new TagTable(false, new NamedValue<Tag>[0]);
            Functions.RegisterTag("proportional-column-width", 1);
        }

        /// <summary>
        /// Multiplies the evaluated number by the UnitMath factor for converting its own unit into
        /// the requested one; a NaN from GetNumberAndUnit carries through the product.
        /// </summary>
        public override double GetLength(AttributeKind unit, IAttributeResolver context, object state)
        {
            AttributeKind actualUnit;
            return GetNumberAndUnit(out actualUnit, context, state)*UnitMath.Convert(actualUnit, unit, context, state);
        }

        public override double GetNumberAndUnit(out AttributeKind unit, IAttributeResolver resolver, object state)
        {
            // With a resolver the call is handed to ResolveFunction and only a LengthAttribute
            // result is used; without one, UnitMath evaluates it and only a NumberAttribute result
            // is used.
            if (resolver != null)
            {
                LengthAttribute length = resolver.ResolveFunction(arguments.Children.ToArray(), name, state) as LengthAttribute;
                if (length != null)
                {
                    return length.GetNumberAndUnit(out unit, resolver, state);
                }
            }
            else
            {
                NumberAttribute number = UnitMath.EvaluateFunction(arguments.Children.ToArray(), name, null, state) as NumberAttribute;
                if (number != null)
                {
                    unit = number.Unit;
                    return number.Number;
                }
            }

            // Any other outcome yields NaN with unit None, so callers can detect it with
            // double.IsNaN.
            unit = AttributeKind.None;
            return double.NaN;
        }

        /// <summary>
        /// Instances can be neither printed nor compared; both members throw.
        /// </summary>
        public override void ToString(TextBuilder builder)
        {
            throw new InvalidOperationException();
        }

        public override bool Equals(LengthAttribute other)
        {
            throw new InvalidOperationException();
        }
    }
}
