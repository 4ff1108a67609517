/*
 * Evaluates spreadsheet-style function calls for FunctionCall nodes. Evaluate lower-cases the
 * name, wraps the argument nodes in FunctionArguments with that function's argument-count rule,
 * and hands them to one private static implementation. FunctionArguments flattens range
 * references, so implementations read Arguments for the flattened values and RawArguments to tell
 * values written directly in the call from values that came out of a range. Implementations report
 * bad input by throwing FormulaException, which FunctionCall.Result turns into an Error CellValue;
 * a failed count check instead throws ArgumentException from the FunctionArguments constructor,
 * which FunctionCall.Result does not catch. Argument nodes are evaluated lazily through Result,
 * and BinaryOperation and FunctionCall nodes recompute it on each read.
 */
namespace Dalronia.Publishing.Expressions.Operators
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Contains declaration of supported functions. 
    /// </summary>
    internal class FunctionLibrary
    {
        /// <summary>
        /// Evaluates the function.
        /// </summary>
        /// <param name="args">Arguments.</param>
        /// <param name="functionName">Function name.</param>
        /// <param name="justCollecting">Indicates that function just 
        /// should collect arguments without evaluating their values.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value.</returns>
        public static CellValue Evaluate(List<IExpressionNode> args,
            string functionName, bool justCollecting, EvaluationContext context)
        {            
            // Tracing only logs the requested name. It runs before the collecting branch, so
            // collected calls are logged too.
            if (context.IsTracing)
            {
                context.Info("Requested function: " + functionName);
            }

            // In collecting mode nothing is computed: the call is rebuilt as Formula text from
            // each argument's result. SUM over arguments giving 1 and "x" yields Formula
            // "SUM(1,x)", and no arguments yield "SUM()". The name keeps its original casing, and
            // the count rules below are not applied.
            if (justCollecting)
            {
                StringBuilder values = new StringBuilder(functionName);
                values.Append('(');
                // All but the last argument get a trailing comma; the last is appended on its own
                // so the text never ends in a separator.
                for (int i = 0; i < args.Count - 1; i++)
                {
                    values.Append(args[i].Result.ToString());
                    values.Append(',');
                }

                // This guard keeps args[args.Count - 1] from indexing -1 when the call has no
                // arguments.
                if (args.Count > 0)
                {
                    values.Append(args[args.Count - 1].Result.ToString());
                }

                values.Append(')');
                return new CellValue(CellType.Formula, values.ToString());
            }

            // Names match case-insensitively. Each branch builds FunctionArguments before calling
            // the implementation, so counts are checked against the flattened argument list. IF
            // and MID need exactly 3, TRUE and FALSE exactly 0, NOT, LEN and UPPER exactly 1, FIND
            // at least 2, and CONCATENATE, LEFT and RIGHT at least 1. NoArguments accepts any
            // count.
            switch (functionName.ToLower())
            {
                case "if":
                    FunctionArguments ifParam = new FunctionArguments(
                        args, "IF", context, 3, ExpressionKind.Exactly);
                    
                    return IF(ifParam, context);

                case "true":
                    FunctionArguments trueParam = new FunctionArguments(
                        args, "TRUE", context, 0, ExpressionKind.Exactly);
                    
                    return TRUE(trueParam, context);

                case "false":
                    FunctionArguments falseParam = new FunctionArguments(
                        args, "FALSE", context, 0, ExpressionKind.Exactly);
                    
                    return FALSE(falseParam, context);

                case "or":
                    FunctionArguments orParam = new FunctionArguments(
                        args, "OR", context, -1, ExpressionKind.NoArguments);
                    
                    return OR(orParam, context);

                case "and":
                    FunctionArguments andParam = new FunctionArguments(
                        args, "AND", context, -1, ExpressionKind.NoArguments);
                    
                    return AND(andParam, context);

                case "not":
                    FunctionArguments notParam = new FunctionArguments(
                        args, "NOT", context, 1, ExpressionKind.Exactly);
                    
                    return NOT(notParam, context);

                case "concatenate":
                    FunctionArguments conParam = new FunctionArguments(
                        args, "CONCATENATE", context, 1, ExpressionKind.AtLeast);
                    
                    return CONCATENATE(conParam, context);

                case "left":
                    FunctionArguments leftParam = new FunctionArguments(
                        args, "LEFT", context, 1, ExpressionKind.AtLeast);
                    
                    return LEFT(leftParam, context);

                case "right":
                    FunctionArguments rightParam = new FunctionArguments(
                        args, "RIGHT", context, 1, ExpressionKind.AtLeast);
                    
                    return RIGHT(rightParam, context);

                case "mid":
                    FunctionArguments midParam = new FunctionArguments(
                        args, "MID", context, 3, ExpressionKind.Exactly);
                    
                    return MID(midParam, context);

                case "find":
                    FunctionArguments findParam = new FunctionArguments(
                        args, "FIND", context, 2, ExpressionKind.AtLeast);
                    
                    return FIND(findParam, context);

                case "len":
                    FunctionArguments lenParam = new FunctionArguments(
                        args, "LEN", context, 1, ExpressionKind.Exactly);
                    
                    return LEN(lenParam, context);

                case "upper":
                    FunctionArguments upperParam = new FunctionArguments(
                        args, "UPPER", context, 1, ExpressionKind.Exactly);
                    
                    return UPPER(upperParam, context);

                case "average":
                    FunctionArguments avgParam = new FunctionArguments(
                        args, "AVERAGE", context, -1, ExpressionKind.NoArguments);

                    return AVERAGE(avgParam, context);

                case "count":
                    FunctionArguments countParam = new FunctionArguments(
                        args, "COUNT", context, -1, ExpressionKind.NoArguments);

                    return COUNT(countParam, context);

                case "counta":
                    FunctionArguments countaParam = new FunctionArguments(
                        args, "COUNTA", context, -1, ExpressionKind.NoArguments);

                    return COUNTA(countaParam, context);

                case "large":
                    FunctionArguments largeParam = new FunctionArguments(
                        args, "LARGE", context, -1, ExpressionKind.NoArguments);

                    return LARGE(largeParam, context);

                case "sum":
                    FunctionArguments sumParam = new FunctionArguments(
                        args, "SUM", context, -1, ExpressionKind.NoArguments);

                    return SUM(sumParam, context);

                default:
                    // An unknown name is logged only while calculating, and it gives null rather
                    // than an Error value, so the caller receives no CellValue at all.
                    if (context.IsCalculating)
                    {
                        context.Error("Unsupported function: " + functionName);
                    }

                    return null;
            }
        }

        /// <summary>
        /// Evaluates AVERAGE function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue AVERAGE(
            FunctionArguments param, EvaluationContext context)
        {
            // The sum is built with CellValue +, so a String or Empty argument turns it into
            // ValueError. An Error argument is carried through all later additions, because +
            // returns an Error left side unchanged. AVERAGE(2,TRUE,4) gives 7 / 3.
            CellValue sum = new CellValue(CellType.Number, 0.0);
            CellValue count = new CellValue(CellType.Number, (double)param.Arguments.Count);
            foreach (IExpressionNode exp in param.Arguments)
            {
                sum += exp.Result;
            }

            // With no arguments the count is 0, so the division returns DevizionByZeroError
            // instead of throwing.
            return sum / count;
        }

        /// <summary>
        /// Evaluates COUNT function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue COUNT(
            FunctionArguments param, EvaluationContext context)
        {
            // Numbers always count. Booleans and numeric Strings count only when the node is
            // itself one of RawArguments, so those inside a range are skipped.
            // COUNT(1,"2","a",TRUE) gives 3. The Double.TryParse here uses the current culture,
            // unlike CellValue.Create.
            int result = 0;
            foreach (IExpressionNode exp in param.Arguments)
            {
                // Result is read up to three times per argument, and a BinaryOperation or
                // FunctionCall node recomputes it on every read.
                if (exp.Result.Type == CellType.Number)
                {
                    result++;
                }

                if (exp.Result.Type == CellType.Boolean &&
                    param.RawArguments.Contains(exp))
                {
                    result++;
                }

                if (exp.Result.Type == CellType.String &&
                    param.RawArguments.Contains(exp))
                {
                    double value;
                    if(Double.TryParse(exp.Result.ToString(), out value))
                    {
                        result++;
                    }
                }
            }

            return new CellValue(CellType.Number, (double) result);
        }

        /// <summary>
        /// Evaluates COUNTA function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue COUNTA(
            FunctionArguments param, EvaluationContext context)
        {
            // Counts every entry of the flattened list, whatever its value type, Error values
            // included.
            int result = param.Arguments.Count;
            return new CellValue(CellType.Number, (double)result);
        }

        /// <summary>
        /// Evaluates LARGE function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue LARGE(
            FunctionArguments param, EvaluationContext context)
        {
            List<double> nums = new List<double>();

            // The last argument as written is the rank k. It must evaluate to a Number, so TRUE or
            // a numeric String is refused with NumericDataError.
            CellValue pos = param.RawArguments[param.RawArguments.Count - 1].Result;
            if (pos.Type != CellType.Number)
            {
                throw new FormulaException("Invalid argument for LARGE function.", OperandKind.NumericDataError);
            }

            // The rank is truncated toward zero and then made zero-based, so 2.9 becomes index 1.
            int posVal = (int)pos.ToDouble() - 1;
            // The rank argument is also in Arguments and is skipped, so only the values are
            // ranked. For example, LARGE(5,9,2) ranks over {5,9} and returns 5.
            foreach (IExpressionNode exp in param.Arguments)
            {
                CellValue temp = exp.Result;
                // Only Number values are ranked; Booleans, Strings and Errors are ignored rather
                // than refused. The check against the rank node compares object references,
                // because the operands are IExpressionNode.
                if (temp.Type == CellType.Number && exp != param.RawArguments[param.RawArguments.Count - 1])
                {
                    nums.Add(temp.ToDouble());
                }
            }

            // A rank of 0, a negative rank, or one beyond the number of collected values is
            // refused with NumericDataError.
            if (posVal < 0 || posVal >= nums.Count)
            {
                throw new FormulaException("Invalid argument for LARGE function.", OperandKind.NumericDataError);
            }

            // Sorted ascending, so the k-th largest sits k-1 places from the end: values {3,7,5}
            // with rank 2 give index 3-1-1 = 1 of {3,5,7}, which is 5.
            nums.Sort();
            return new CellValue(CellType.Number, nums[nums.Count - 1 - posVal]);
        }

        /// <summary>
        /// Evaluates SUM function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue SUM(
            FunctionArguments param, EvaluationContext context)
        {
            // Numbers always add. Booleans and numeric Strings add only when written directly, so
            // SUM(1,TRUE,"2") gives 4, while the same values inside a range give 1. Error values
            // and Strings from ranges are skipped without effect.
            double sum = 0;
            foreach (IExpressionNode exp in param.Arguments)
            {
                CellValue temp = exp.Result;
                if (temp.Type == CellType.Number)
                {
                    sum += temp.ToDouble();
                }
                else if (temp.Type == CellType.Boolean)
                {
                    if (param.RawArguments.Contains(exp))
                    {
                        sum += temp.ToDouble();
                    }
                }
                else if (temp.Type == CellType.String)
                {
                    if (param.RawArguments.Contains(exp))
                    {
                        double add;
                        if (Double.TryParse(exp.Result.ToString(), out add))
                        {
                            sum += add;
                        }
                        else
                        {
                            // A directly written String that does not parse under the current
                            // culture aborts the whole SUM with ValueError rather than being
                            // skipped.
                            throw new FormulaException("Invalid argument for SUM function.", OperandKind.ValueError);
                        }
                    }
                }
            }

            return new CellValue(CellType.Number, sum);
        }

        /// <summary>
        /// Evaluates IF function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue IF(
            FunctionArguments param, EvaluationContext context)
        {
            // Only the chosen branch is evaluated, so an error in the other branch does not reach
            // the result. The indexes refer to the flattened list, so a range argument shifts the
            // positions of the arguments after it.
            return param.Arguments[0].Result.IsTrue()
                ? param.Arguments[1].Result
                : param.Arguments[2].Result;
        }

        /// <summary>
        /// Evaluates TRUE function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue TRUE(
            FunctionArguments param, EvaluationContext context)
        {
            // TRUE and FALSE ignore their parameters; the rule of exactly zero arguments is
            // enforced when param is built.
            return new CellValue(CellType.Boolean, true);
        }

        /// <summary>
        /// Evaluates FALSE function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue FALSE(
            FunctionArguments param, EvaluationContext context)
        {
            return new CellValue(CellType.Boolean, false);
        }

        /// <summary>
        /// Evaluates AND function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue AND(
            FunctionArguments param, EvaluationContext context)
        {
            // Starts true, so AND with no arguments is true. The loop stops at the first false
            // value, leaving later arguments unevaluated. A String, Empty or Error argument counts
            // as false through IsTrue.
            bool result = true;
            foreach (IExpressionNode argument in param.Arguments)
            {
                result &= argument.Result.IsTrue();
                if (!result)
                {
                    break;
                }
            }

            return new CellValue(CellType.Boolean, result);
        }

        /// <summary>
        /// Evaluates OR function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue OR(
            FunctionArguments param, EvaluationContext context)
        {
            // Starts false, so OR with no arguments is false, and evaluation stops at the first
            // true value.
            bool result = false;
            foreach (IExpressionNode argument in param.Arguments)
            {
                result |= argument.Result.IsTrue();
                if (result)
                {
                    break;
                }
            }

            return new CellValue(CellType.Boolean, result);
        }

        /// <summary>
        /// Evaluates NOT function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue NOT(
            FunctionArguments param, EvaluationContext context)
        {
            // NOT of a String or Error value is TRUE, because IsTrue treats both as false.
            return new CellValue(
                CellType.Boolean, !param.Arguments[0].Result.IsTrue());
        }

        #region String functions

        /// <summary>
        /// Evaluates CONCATENATE function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue CONCATENATE(
            FunctionArguments param, EvaluationContext context)
        {
            // Appends each payload's own ToString rather than CellValue.ToString, so an Error
            // value contributes its OperandKind member name instead of its code text, and Numbers
            // use current-culture double formatting.
            StringBuilder result = new StringBuilder();
            foreach (IExpressionNode exp in param.Arguments)
            {
                result.Append(exp.Result.Value.ToString());
            }

            return new CellValue(
                CellType.String, result.ToString());
        }

        /// <summary>
        /// Evaluates FIND function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue FIND(
            FunctionArguments param, EvaluationContext context)
        {
            // The first argument is the text to look for and the second is the text searched; an
            // optional third gives a 1-based start position.
            string compareString = param.Arguments[1].Result.Value.ToString();
            string findString = param.Arguments[0].Result.Value.ToString();

            int startString = 0;
            // The start is read only when exactly three arguments are present; with four or more
            // it stays 0.
            if(param.Count == 3)
            {
                startString = (int) param.Arguments[2].Result.ToDouble() - 1;
            }

            // The start must fall inside the searched text, so searching in an empty text always
            // fails with ValueError, even for an empty search text.
            if (startString < 0 || startString >= compareString.Length)
            {
                throw new FormulaException("Invalid argument for FIND function.",
                    OperandKind.ValueError);
            }

            // An empty search text matches at the start position itself: FIND("","abc",2) gives 2.
            if (string.IsNullOrEmpty(findString))
            {
                return new CellValue(CellType.Number, startString + 1.0);
            }

            double result = 0;
            try
            {
                // IndexOf returns -1 when nothing is found, which becomes 0 after the shift to
                // 1-based, so 0 marks no match below. FIND("b","abcb",3) searches from index 2,
                // finds index 3 and gives 4.
                result = (double)(compareString.IndexOf(findString, startString) + 1);
            }
            catch (Exception)
            {
                throw new FormulaException("Invalid argument for FIND function.", OperandKind.ValueError);
            }
           
            if (result == 0)
            {
                throw new FormulaException("Unable to FIND matching text.", OperandKind.ValueError);
            }

            return new CellValue(CellType.Number, result);
        }

        /// <summary>
        /// Evaluates LEN function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue LEN(
            FunctionArguments param, EvaluationContext context)
        {
            // Gives the length of the payload's text form: Number 12.5 gives 4 under a culture
            // with a one-character decimal separator, and TRUE gives 4 from "True".
            string value = param.Arguments[0].Result.Value.ToString();
            try
            {
                return new CellValue(CellType.Number, (double)value.Length);
            }
            catch (Exception)
            {
                throw new FormulaException("Invalid argument for the LEN function", OperandKind.ValueError);
            }                        
        }

        /// <summary>
        /// Evaluates LEFT function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue LEFT(
            FunctionArguments param, EvaluationContext context)
        {
            string value = param.Arguments[0].Result.Value.ToString();

            // Without a second argument one character is taken. A second argument that is not a
            // Number, even TRUE, is refused with ValueError, and fractions are truncated toward
            // zero.
            int charNum = 1;
            if(param.Count == 2)
            {
                CellValue charNumArgument = param.Arguments[1].Result;
                if (charNumArgument.Type == CellType.Number)
                {
                    charNum = (int)charNumArgument.ToDouble();
                }
                else
                {
                    throw new FormulaException("Invalid argument for the LEFT function", OperandKind.ValueError);
                }
            }

            // Counts beyond the text are clamped, so LEFT("abc",10) returns "abc".
            if(charNum > value.Length)
            {
                charNum = value.Length;
            }

            return new CellValue(CellType.String, value.Substring(0, charNum));
        }

        /// <summary>
        /// Evaluates MID function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue MID(
            FunctionArguments param, EvaluationContext context)
        {
            string value = param.Arguments[0].Result.Value.ToString();

            int start = 0;
            int cnt = 0;

            // Both numbers are truncated and the start becomes zero-based, so MID("hello",4,10)
            // has start 3 and count 10.
            start = (int)param.Arguments[1].Result.ToDouble() - 1;
            cnt = (int)param.Arguments[2].Result.ToDouble();

            // A start past the end gives an empty String rather than an error.
            if (start >= value.Length)
            {
                return new CellValue(CellType.String, string.Empty);
            }

            // Clamps the count to what remains: in the example 3 + 10 - 5 = 8 is removed, leaving
            // 2 and the result "lo".
            if (start < value.Length && start + cnt >= value.Length)
            {
                cnt -= start + cnt - value.Length;
            }

            // A negative start or count still reaches Substring, and its
            // ArgumentOutOfRangeException becomes ValueError here.
            try
            {
                return new CellValue(CellType.String, value.Substring(start, cnt));
            }
            catch (Exception)
            {
                throw new FormulaException("Invalid argument for the MID function", OperandKind.ValueError);
            }
        }

        /// <summary>
        /// Evaluates RIGHT function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue RIGHT(
            FunctionArguments param, EvaluationContext context)
        {
            string value = param.Arguments[0].Result.Value.ToString();

            // Same defaults and checks as LEFT: one character unless a Number second argument is
            // given.
            int charNum = 1;
            if (param.Count == 2)
            {
                CellValue charNumArgument = param.Arguments[1].Result;
                if (charNumArgument.Type == CellType.Number)
                {
                    charNum = (int)charNumArgument.ToDouble();
                }
                else
                {
                    throw new FormulaException("Invalid argument for the RIGHT function", OperandKind.ValueError);
                }
            }

            if (charNum > value.Length)
            {
                charNum = value.Length;
            }

            // Takes charNum characters ending at the end of the text: RIGHT("hello",2) starts at
            // index 3 and returns "lo".
            return new CellValue(CellType.String, 
                value.Substring(value.Length - charNum, charNum));
        }

        /// <summary>
        /// Evaluates UPPER function.
        /// </summary>
        /// <param name="param">Function parameters.</param>
        /// <param name="context">Evaluation context.</param>
        /// <returns>Result value of the function.</returns>
        private static CellValue UPPER(
            FunctionArguments param, EvaluationContext context)
        {
            // Upper-cases the payload's text form with the current culture, so a Number argument
            // comes back as a String.
            string value = param.Arguments[0].Result.Value.ToString().ToUpper();
            return new CellValue(CellType.String, value);
        }
        #endregion

    } // end of class
}
