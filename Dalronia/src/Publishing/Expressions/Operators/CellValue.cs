namespace Dalronia.Publishing.Expressions.Operators
{
    using System;
    using System.Globalization;

    /// <summary>
    /// CellValue class.
    /// </summary>
    internal class CellValue
    {
        /// <summary>
        /// Represents data type.
        /// </summary>
        private CellType dataType;

        /// <summary>
        /// Represents value.
        /// </summary>
        private object data;

        /// <summary>
        /// Initializes a new instance of the CellValue class.
        /// </summary>
        /// <param name="type">Represents data type.</param>
        /// <param name="value">Represents value.</param>
        public CellValue(CellType type, object value)
        {
            this.dataType = type;
            this.data = value;
        }

        /// <summary>
        /// Initializes a new instance of the CellValue class.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        public CellValue(string errorCode)
        {
            // The code is upper-cased first, so "#div/0!" maps the same as "#DIV/0!". Any unlisted
            // text becomes NotApplicabeError, which ToString renders as "#ERROR!" because it has
            // no case of its own there.
            this.dataType = CellType.Error;
            switch (errorCode.ToUpper())
            {
                case "#DIV/0!":
                    this.data = OperandKind.DevizionByZeroError;
                    break;
                case "#NUM!":
                    this.data = OperandKind.NumericDataError;
                    break;
                case "#REF!":
                    this.data = OperandKind.ReferenceError;
                    break;
                case "#VALUE!":
                    this.data = OperandKind.ValueError;
                    break;
                default:
                    this.data = OperandKind.NotApplicabeError;
                    break;
            }
        }

        /// <summary>
        /// Gets data type.
        /// </summary>
        public CellType Type
        {
            get
            {
                return this.dataType;
            }
        }

        /// <summary>
        /// Gets value.
        /// </summary>
        public object Value
        {
            get
            {
                return this.data;
            }
        }

        /// <summary>
        /// Gets the value indicating data type is numeric or boolean.
        /// </summary>
        private bool DataTypeIsAccepted
        {
            get
            {
                // Only these two types take part in arithmetic, so a String or Empty operand
                // yields ValueError in +, -, *, / and ^ even when the text looks numeric, as in
                // "2" + 3.
                return this.dataType == CellType.Boolean || 
                    this.dataType == CellType.Number;
            }
        }

        private int Power
        {
            get
            {
                // Rank used by < and > when the operand types differ: Boolean (16) ranks above
                // String (8), which ranks above every other type (0). So TRUE > 5 and "a" > 5 are
                // both true, while a Number compared with Empty is false both ways because both
                // rank 0.
                switch (this.dataType)
                {
                    case CellType.Boolean:
                        return 16;
                    case CellType.String:
                        return 8;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Returns one of arguments if some of them represents error code.
        /// </summary>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right value.</param>
        /// <returns>If some of the values represents error code, 
        /// one of this values will be returned, null otherwise.</returns>
        private static CellValue DetermineResultByTwoArg(CellValue left, CellValue right)
        {
            // Left is checked first, so when both operands are errors the left one wins: #REF! +
            // #DIV/0! yields #REF!.
            if (left.Type == CellType.Error)
            {
                return left;
            }

            if (right.Type == CellType.Error)
            {
                return right;
            }

            return null;
        }

        /// <summary>
        /// Addition operator.
        /// </summary>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right value.</param>
        /// <returns>Sum of the two arguments.</returns>
        public static CellValue operator +(CellValue left, CellValue right)
        {
            CellValue result = CellValue.DetermineResultByTwoArg(left, right);
            // Comparing with == here would call the overloaded operator, which returns a CellValue
            // and reads right.Type on the null argument; object.Equals avoids both. Every operator
            // below uses the same guard.
            if (!object.Equals(result, null))
            {
                return result;
            }

            // Once neither side is an error, a Formula side keeps the result symbolic: Formula
            // "A1" + Number 2 gives Formula "A1+2", built from each side's ToString.
            if (left.Type == CellType.Formula
                || right.Type == CellType.Formula)
            {
                return new CellValue(CellType.Formula, 
                    left.ToString() + "+" + right.ToString());
            }

            if (left.DataTypeIsAccepted
                && right.DataTypeIsAccepted)
            {
                // Booleans count as 1 and 0 here, so TRUE + 2 gives Number 3.
                return new CellValue(CellType.Number, 
                    left.ToDouble() + right.ToDouble());
            }

            return new CellValue(CellType.Error, OperandKind.ValueError);
        }

        /// <summary>
        /// Subtraction operator.
        /// </summary>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right value.</param>
        /// <returns>Difference of the two arguments.</returns>
        public static CellValue operator -(CellValue left, CellValue right)
        {
            CellValue result = CellValue.DetermineResultByTwoArg(left, right);
            if (!object.Equals(result, null))
            {
                return result;
            }

            if (left.Type == CellType.Formula
                || right.Type == CellType.Formula)
            {
                return new CellValue(CellType.Formula, 
                    left.ToString() + "-" + right.ToString());
            }

            if (left.DataTypeIsAccepted
                && right.DataTypeIsAccepted)
            {
                // The result is always a Number, even for two Booleans: TRUE - TRUE gives 0.
                return new CellValue(CellType.Number, 
                    left.ToDouble() - right.ToDouble());
            }

            return new CellValue(CellType.Error, OperandKind.ValueError);
        }

        /// <summary>
        /// Multiplication operator.
        /// </summary>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right value.</param>
        /// <returns>Product of the two values.</returns>
        public static CellValue operator *(CellValue left, CellValue right)
        {
            CellValue result = CellValue.DetermineResultByTwoArg(left, right);
            if (!object.Equals(result, null))
            {
                return result;
            }

            // As in + and -, errors are tested before formulas, so an Error multiplied by a
            // Formula still returns the Error unchanged.
            if (left.Type == CellType.Formula
                || right.Type == CellType.Formula)
            {
                return new CellValue(CellType.Formula, 
                    left.ToString() + "*" + right.ToString());
            }

            if (left.DataTypeIsAccepted
                && right.DataTypeIsAccepted)
            {
                return new CellValue(CellType.Number, 
                    left.ToDouble() * right.ToDouble());
            }

            return new CellValue(CellType.Error, OperandKind.ValueError);
        }

        /// <summary>
        /// Power operator.
        /// </summary>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right value.</param>
        /// <returns>Value.</returns>
        public static CellValue operator ^(CellValue left, CellValue right)
        {
            CellValue result = CellValue.DetermineResultByTwoArg(left, right);
            if (!object.Equals(result, null))
            {
                return result;
            }

            if (left.Type == CellType.Formula
                || right.Type == CellType.Formula)
            {
                return new CellValue(CellType.Formula, 
                    left.ToString() + "^" + right.ToString());
            }

            if (left.DataTypeIsAccepted
                && right.DataTypeIsAccepted)
            {
                // Math.Pow follows IEEE rules, so (-8) ^ 0.5 gives NaN as a Number rather than an
                // Error value, and 2 ^ -1 gives 0.5.
                return new CellValue(CellType.Number, 
                    Math.Pow(left.ToDouble(), right.ToDouble()));
            }

            return new CellValue(CellType.Error, OperandKind.ValueError);
        }

        /// <summary>
        /// Division operator.
        /// </summary>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right value.</param>
        /// <returns>Quotient of the two values.</returns>
        public static CellValue operator /(CellValue left, CellValue right)
        {
            CellValue result = CellValue.DetermineResultByTwoArg(left, right);
            if (!object.Equals(result, null))
            {
                return result;
            }

            if (left.Type == CellType.Formula
                || right.Type == CellType.Formula)
            {
                return new CellValue(CellType.Formula, 
                    left.ToString() + "/" + right.ToString());
            }

            if (left.DataTypeIsAccepted
                && right.DataTypeIsAccepted)
            {
                // The zero test runs only after both sides are known to be Number or Boolean. A
                // FALSE divisor therefore also gives DevizionByZeroError, while a String divisor
                // still falls through to ValueError.
                if (right.ToDouble() == 0.0)
                {
                    return new CellValue(CellType.Error, OperandKind.DevizionByZeroError);
                }

                return new CellValue(CellType.Number, 
                    left.ToDouble() / right.ToDouble());
            }

            return new CellValue(CellType.Error, OperandKind.ValueError);
        }

        /// <summary>
        /// Greater than operator.
        /// </summary>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right value.</param>
        /// <returns>Value.</returns>
        public static CellValue operator >(CellValue left, CellValue right)
        {
            CellValue result = CellValue.DetermineResultByTwoArg(left, right);
            if (!object.Equals(result, null))
            {
                return result;
            }

            if (left.Type == CellType.Formula
                || right.Type == CellType.Formula)
            {
                return new CellValue(CellType.Formula, 
                    left.ToString() + ">" + right.ToString());
            }

            // Same-typed Numbers and Booleans compare numerically. Any other shared type, such as
            // String or Empty, compares the ToString texts with string.Compare, which is
            // culture-sensitive.
            if (left.Type == right.Type)
            {
                if (left.Type == CellType.Number
                    || left.Type == CellType.Boolean)
                {
                    return new CellValue(CellType.Boolean,
                        left.ToDouble() > right.ToDouble());
                }

                return new CellValue(CellType.Boolean,
                    string.Compare(
                        left.ToString(),
                        right.ToString()) > 0);
            }

            // Values of different types are ordered only by Power, never by content: Number 100 >
            // String "1" is false because 0 > 8 is false.
            return new CellValue(CellType.Boolean, left.Power > right.Power);
        }

        /// <summary>
        /// Less than operator.
        /// </summary>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right value.</param>
        /// <returns>Value.</returns>
        public static CellValue operator <(CellValue left, CellValue right)
        {
            CellValue result = CellValue.DetermineResultByTwoArg(left, right);
            if (!object.Equals(result, null))
            {
                return result;
            }

            if (left.Type == CellType.Formula
                || right.Type == CellType.Formula)
            {
                return new CellValue(CellType.Formula, 
                    left.ToString() + "<" + right.ToString());
            }

            if (left.Type == right.Type)
            {
                if (left.Type == CellType.Number
                    || left.Type == CellType.Boolean)
                {
                    return new CellValue(CellType.Boolean,
                        left.ToDouble() < right.ToDouble());
                }

                return new CellValue(CellType.Boolean,
                    string.Compare(
                        left.ToString(),
                        right.ToString()) < 0);
            }
           
            return new CellValue(CellType.Boolean, left.Power < right.Power);
        }

        /// <summary>
        /// Greater than or equal operator.
        /// </summary>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right val</param>
        /// <returns>Value.</returns>
        public static CellValue operator >=(CellValue left, CellValue right)
        {
            CellValue result = CellValue.DetermineResultByTwoArg(left, right);
            if (!object.Equals(result, null))
            {
                return result;
            }

            if (left.Type == CellType.Formula
                || right.Type == CellType.Formula)
            {
                return new CellValue(CellType.Formula,
                    left.ToString() + ">=" + right.ToString());
            }

            // The result is assembled from > and ==, so it inherits their mixed-type rules. 3 >= 3
            // has a false greater-than part and a true equality part, giving true. Number 5 >=
            // TRUE gives false, since 0 > 16 fails and values of differing types are never equal.
            bool gtRes = (left > right).IsTrue();
            bool eqRes = (left == right).IsTrue();
            return new CellValue(CellType.Boolean, gtRes || eqRes);
        }

        /// <summary>
        /// Less than or equal operator.
        /// </summary>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right value.</param>
        /// <returns>Value.</returns>
        public static CellValue operator <=(CellValue left, CellValue right)
        {
            CellValue result = CellValue.DetermineResultByTwoArg(left, right);
            if (!object.Equals(result, null))
            {
                return result;
            }

            if (left.Type == CellType.Formula
                || right.Type == CellType.Formula)
            {
                return new CellValue(CellType.Formula,
                    left.ToString() + "<=" + right.ToString());
            }

            // The first flag holds the < result: 2 <= 3 is true through it, and 3 <= 3 is true
            // through the equality half.
            bool gtRes = (left < right).IsTrue();
            bool eqRes = (left == right).IsTrue();
            return new CellValue(CellType.Boolean, gtRes || eqRes);
        }

        /// <summary>
        /// Equal operator.
        /// </summary>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right value.</param>
        /// <returns>Value.</returns>
        public static CellValue operator ==(CellValue left, CellValue right)
        {
            CellValue result = CellValue.DetermineResultByTwoArg(left, right);
            if (!object.Equals(result, null))
            {
                return result;
            }

            // Equality writes "=" into Formula text, while != below writes "<>".
            if (left.Type == CellType.Formula
                || right.Type == CellType.Formula)
            {
                return new CellValue(CellType.Formula,
                    left.ToString() + "=" + right.ToString());
            }

            if (left.Type != right.Type)
            {
                return new CellValue(CellType.Boolean, false);
            }
            else
            {
                if (left.Type != CellType.String)
                {
                    return new CellValue(CellType.Boolean, 
                        left.ToDouble() == right.ToDouble());
                }

                return new CellValue(
                    CellType.Boolean, 
                    (string)left.Value == (string)right.Value);
            }
        }

        /// <summary>
        /// Not equal operator.
        /// </summary>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right value.</param>
        /// <returns>Value</returns>
        public static CellValue operator !=(CellValue left, CellValue right)
        {
            CellValue result = CellValue.DetermineResultByTwoArg(left, right);
            if (!object.Equals(result, null))
            {
                return result;
            }

            if (left.Type == CellType.Formula
                || right.Type == CellType.Formula)
            {
                return new CellValue(CellType.Formula,
                    left.ToString() + "<>" + right.ToString());
            }

            // Built on ==, so <> is true for any pair of differing types, such as 1 <> TRUE.
            return new CellValue(CellType.Boolean, !(left == right).IsTrue());
        }

        /// <summary>
        /// Checks the value.
        /// </summary>
        /// <returns>True if value not equal to 0.0 or value is true value, 
        /// false otherwise.</returns>
        public bool IsTrue()
        {
            // Only Boolean and Number carry truth. String, Empty, Formula and Error values are all
            // false, so an IF whose condition is an error takes its else branch.
            switch (this.dataType)
            {
                case CellType.Boolean:
                    return (bool)this.data;
                case CellType.Number:
                    return (double)this.data != 0.0;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Converts value to double number.
        /// </summary>
        /// <returns>Double number which represents the value.</returns>
        public double ToDouble()
        {
            // Strings are not parsed here: a String "5" converts to 0.0, so numeric text must go
            // through Create to become a Number. Error and Formula values also give 0.0.
            switch (this.dataType)
            {
                case CellType.Number:
                    return (double)this.data;
                case CellType.Boolean:
                    return (bool)this.data ? 1.0 : 0.0;
                case CellType.Empty:
                    return 0.0;
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Converts value to DateTime.
        /// </summary>
        /// <returns>DateTime which represents the value.</returns>
        public DateTime ToDateTime()
        {
            // The number is read as a day serial plus a fraction of a day: 61.5 gives wholepart 61
            // and fractional 43200 seconds.
            double dtSerialValue = this.ToDouble();
            int wholepart = (int)dtSerialValue;
            int fractional = (int)((dtSerialValue - wholepart) * 24 * 60 * 60);

            DateTime result = new DateTime(1900, 1, 1);
            // Serials above 60 lose one day before the offset is applied, so serials 61 and 60
            // land on the same day: 61 becomes 60, and both then use AddDays(59).
            if (wholepart > 60)
            {
                wholepart--;
            }

            // Values outside the accepted range, including zero and negatives, return the base
            // date unchanged.
            if (dtSerialValue > 0.0 && dtSerialValue < 2958464)
            {
                // Serial 1 maps to the base date itself, because one is subtracted before AddDays.
                result = result.AddDays(wholepart - 1);
                result = result.AddSeconds(fractional);
            }

            return result;
        }

        /// <summary>
        /// Converts value to string.
        /// </summary>
        /// <returns>String representation of the value.</returns>
        public override string ToString()
        {
            // Error values print as their code text, the inverse of the string constructor for the
            // four listed codes; every other OperandKind prints "#ERROR!".
            if (this.dataType == CellType.Error)
            {
                OperandKind error = (OperandKind)this.data;
                switch (error)
                {
                    case OperandKind.DevizionByZeroError:
                        return "#DIV/0!";
                    case OperandKind.NumericDataError:
                        return "#NUM!";
                    case OperandKind.ReferenceError:
                        return "#REF!";
                    case OperandKind.ValueError:
                        return "#VALUE!";
                    default:
                        return "#ERROR!";
                }
            }

            // Other types print their payload's own ToString. A Number uses double formatting
            // under the current culture, not the en-GB culture that Create parses with.
            return this.data.ToString();
        }
        
        /// <summary>
        /// Gets represents zero value.
        /// </summary>
        public static CellValue Zero
        {
            get 
            { 
                // A new instance is built on each read, so callers never share one Zero object.
                return new CellValue(CellType.Number, 0.0); 
            }
        }
        
        /// <summary>
        /// Creates new value.
        /// </summary>
        /// <param name="value">String representation of the value to add.</param>
        /// <returns>Created CellValue object.</returns>
        public static CellValue Create(string value)
        {
            double number;
            // Parses with the en-GB culture and the NumberStyle flags: " 1,234.5 " becomes Number
            // 1234.5, and "12-" becomes -12 through the trailing sign. Text that fails, such as
            // "abc", stays a String holding the original text, spaces included.
            if (double.TryParse(value, NumberStyle, Culture, out number))
            {
                return new CellValue(CellType.Number, number);
            }

            return new CellValue(CellType.String, value);
        }

        /// <summary>
        /// Represents culture.
        /// </summary>
        private static IFormatProvider Culture = new CultureInfo("en-GB");

        /// <summary>
        /// Represents numeric style.
        /// </summary>
        private static NumberStyles NumberStyle = NumberStyles.AllowLeadingWhite |
            NumberStyles.AllowTrailingWhite |
            NumberStyles.AllowLeadingSign |
            NumberStyles.AllowTrailingSign |
            NumberStyles.AllowDecimalPoint |
            NumberStyles.AllowThousands |
            NumberStyles.AllowExponent;
    }
}
