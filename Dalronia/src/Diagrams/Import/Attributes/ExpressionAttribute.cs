/*
 * Evaluates a formula node with up to three operands, each itself a LengthAttribute, so nested
 * formulas and variables evaluate recursively. The parser builds instances from text such as "+- a
 * b c" and stores them as attribute values. GetLength dispatches on the operator code and combines
 * the operands' lengths, passing the same request kind, resolver and parameters down to each
 * operand. StringMapping turns codes back into operator text for ToString. An unrecognised code
 * evaluates to NaN.
 */
using System;
using Dalronia.Xml;
using Dalronia.Collections;
using Dalronia.Xml.Attributes;

namespace Dalronia.Diagrams.Import.Attributes
{
    class ExpressionAttribute : LengthAttribute
    {
        
        #region Consts

        /// <summary>
        /// Operator codes; they match the numbers registered in CreateStringMapping and the cases
        /// in GetLength.
        /// </summary>
        public const int Val = 2;
        public const int Plus = 3;
        public const int Mult = 4;
        public const int PlusDiv = 5;
        public const int Abs = 6;
        public const int Min = 7;
        public const int Max = 8;
        public const int IfThenElse = 9;
        public const int Mod = 10;
        public const int Atan2 = 11;
        public const int Sin = 12;
        public const int Cos = 13;
        public const int Cat2 = 14;
        public const int Sat2 = 15;
        public const int Sqrt = 16;
        public const int Pin = 17;
        public const int Tan = 18;
        
        #endregion

        #region Сonstructors

        //---------------------------------------------------------------------
        public ExpressionAttribute(LengthAttribute function, LengthAttribute x, LengthAttribute y, int type)
        {
            // Operands the parser did not read stay null; GetLength touches only the operands its
            // operator uses.
            this.function = function;
            this.x = x;
            this.y = y;
            this.type = type;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Shared code-to-text table, built once when the type is initialised and public so other
        /// code can look up operator names.
        /// </summary>
        public static TagTable StringMapping = CreateStringMapping();
        /// <summary>
        /// First operand for every operator, despite its name.
        /// </summary>
        private readonly LengthAttribute function;
        private readonly LengthAttribute x;
        private readonly LengthAttribute y;
        private readonly int type;

        #endregion

        #region Functions

        private static TagTable CreateStringMapping()
        {
            TagTable merge = new TagTable(Tan, false);
            merge.RegisterTag("val", 2);
            merge.RegisterTag("+-", 3);
            merge.RegisterTag("*/", 4);
            merge.RegisterTag("+/", 5);
            merge.RegisterTag("abs", 6);
            merge.RegisterTag("min", 7);
            merge.RegisterTag("max", 8);
            merge.RegisterTag("?:", 9);
            merge.RegisterTag("mod", 10);
            merge.RegisterTag("at2", 11);
            merge.RegisterTag("sin", 12);
            merge.RegisterTag("cos", 13);
            merge.RegisterTag("cat2", 14);
            merge.RegisterTag("sat2", 15);
            merge.RegisterTag("sqrt", 16);
            merge.RegisterTag("pin", 17);
            merge.RegisterTag("tan", 18);
            return merge;
        }
        //---------------------------------------------------------------------
        public override double GetLength(AttributeKind requestType, IAttributeResolver context, object parameters)
        {
            switch(type)
            {
                case 2:
                    return function.GetLength(requestType, context, parameters);
                case 3:
                    return function.GetLength(requestType, context, parameters) 
                        + x.GetLength(requestType, context, parameters) 
                        - y.GetLength(requestType, context, parameters);
                case 4:
                    return function.GetLength(requestType, context, parameters) 
                        * x.GetLength(requestType, context, parameters) 
                        / y.GetLength(requestType, context, parameters);
                case 5:
                    return (function.GetLength(requestType, context, parameters) 
                        + x.GetLength(requestType, context, parameters)) 
                        / y.GetLength(requestType, context, parameters);
                case 6:
                    return Math.Abs(function.GetLength(requestType, context, parameters));
                case 7:
                    return Math.Min(function.GetLength(requestType, context, parameters), x.GetLength(requestType, context, parameters));
                case 8:
                    return Math.Max(function.GetLength(requestType, context, parameters), x.GetLength(requestType, context, parameters));
                // Only the chosen branch is evaluated; a condition of exactly 0 selects y.
                case 9:
                    if (function.GetLength(requestType, context, parameters) > 0.0)
                        return x.GetLength(requestType, context, parameters);
                    else
                        return y.GetLength(requestType, context, parameters);
                // "mod" is the length of the vector (f, x, y): "mod 3 4 0" gives 5.
                case 10:
                    return Math.Sqrt(Math.Pow(function.GetLength(requestType, context, parameters), 2) 
                        + Math.Pow(x.GetLength(requestType, context, parameters), 2) 
                        + Math.Pow(y.GetLength(requestType, context, parameters), 2));
                // at2 passes x as the first argument of Math.Atan2 and f as the second, then
                // divides by PresetShapeInput.Tolerance; sin, cos and tan multiply their angle by
                // the same factor, so an at2 result can be fed straight into them.
                case 11:
                    return Math.Atan2(x.GetLength(requestType, context, parameters), function.GetLength(requestType, context, parameters)) 
                        / PresetShapeInput.Tolerance;
                case 12:
                    return function.GetLength(requestType, context, parameters) 
                        * Math.Sin(PresetShapeInput.Tolerance * x.GetLength(requestType, context, parameters));
                case 13:
                    return function.GetLength(requestType, context, parameters) 
                        * Math.Cos(PresetShapeInput.Tolerance * x.GetLength(requestType, context, parameters));
                // cat2 and sat2 scale f by the cosine or sine of the angle of the point (x, y):
                // "cat2 10 3 4" gives 10 × 0.6 = 6, and "sat2 10 3 4" gives 8.
                case 14:
                    {
                        double b = y.GetLength(requestType, context, parameters);
                        double a = x.GetLength(requestType, context, parameters);
                        return function.GetLength(requestType, context, parameters) 
                            * Math.Cos(Math.Atan2(b, a));
                    }
                case 15:
                    {
                        double b = y.GetLength(requestType, context, parameters);
                        double a = x.GetLength(requestType, context, parameters);
                        return function.GetLength(requestType, context, parameters) 
                            * Math.Sin(Math.Atan2(b, a));
                    }
                // Listed out of numeric order; the order of switch cases has no effect.
                case 18:
                    return function.GetLength(requestType, context, parameters) 
                        * Math.Tan(PresetShapeInput.Tolerance * x.GetLength(requestType, context, parameters));
                // A negative operand gives NaN from Math.Sqrt.
                case 16:
                    return Math.Sqrt(function.GetLength(requestType, context, parameters));
                // pin clamps x into [f, y]: "pin 0 5 10" gives 5, "pin 0 -3 10" gives 0 and "pin 0
                // 12 10" gives 10; y is read only when x is not below f.
                case 17:
                {
                    double min = function.GetLength(requestType, context, parameters);
                    double val = x.GetLength(requestType, context, parameters);
                    if (val < min)
                        return min;
                    double max = y.GetLength(requestType, context, parameters);
                    if (val > max)
                        return max;
                    return val;
                }
                default:
                    return double.NaN;
            }
        }
        //---------------------------------------------------------------------
        public override double GetNumberAndUnit(out AttributeKind currentType, IAttributeResolver context, object parameters)
        {
            // Formulas carry no unit, so the reported kind is None and evaluation uses that kind.
            currentType = AttributeKind.None;
            return GetLength(currentType, context, parameters);
        }
        //---------------------------------------------------------------------
        public override bool Equals(LengthAttribute obj)
        {
            // Equal only to another ExpressionAttribute with the same operator and operands that
            // compare equal pair by pair.
            ExpressionAttribute other = obj as ExpressionAttribute;
            if (other == null)
            {
                return false;
            }
            return CommonUtilities.Equals(type, other.type) 
                && CommonUtilities.Equals(function, other.function) 
                && CommonUtilities.Equals(x, other.x) 
                && CommonUtilities.Equals(y, other.y);
        }
        //---------------------------------------------------------------------
        /// <summary>Writes the formula as its operator name followed by the operands it has.</summary>
        public override void ToString(TextBuilder builder)
        {
            builder.Append(StringMapping.LookupTag(type).Name);
            foreach (LengthAttribute operand in new[] { function, x, y })
            {
                if (operand != null)
                {
                    builder.Append(' ');
                    operand.ToString(builder);
                }
            }
        }
        //---------------------------------------------------------------------
        #endregion

    }
}
