namespace Dalronia.Publishing.Expressions.Operators
{
    using System.Collections.Generic;

    /// <summary>
    /// Contains the info about the function parameters.
    /// </summary>
    internal class FunctionArguments
    {
        /// <summary>
        /// List of the expression which are arguments of the functions.
        /// </summary>
        private List<IExpressionNode> args;

        /// <summary>
        /// List of the expression which contains only collected argument values.
        /// </summary>
        private List<IExpressionNode> onlyCollectingExpression;

        /// <summary>
        /// Indicates status of the check.
        /// </summary>
        private ExpressionKind checkingCondition;

        /// <summary>
        /// Function name.
        /// </summary>
        private string funcName;

        /// <summary>
        /// Evaluation context.
        /// </summary>
        private EvaluationContext context;

        /// <summary>
        /// Argument count.
        /// </summary>
        private int argCount;

        /// <summary>
        /// Initializes a new instance of the FunctionArguments class.
        /// </summary>
        /// <param name="args">List of the expression which are 
        /// arguments of the functions.</param>
        /// <param name="funcName">Function name.</param>
        /// <param name="context">Evaluation context.</param>
        /// <param name="argCount">Indicates expected argument count.</param>
        /// <param name="checkingCondition">Indicates status of the check.</param>
        public FunctionArguments(List<IExpressionNode> args, string funcName, 
            EvaluationContext context, int argCount, 
            ExpressionKind checkingCondition)
        {
            // The values must be collected before Check runs, because Count reads the collected
            // list.
            this.onlyCollectingExpression = this.CollectValues(args);
            this.checkingCondition = checkingCondition;
            this.context = context;
            this.funcName = funcName;
            this.argCount = argCount;
            this.args = args;

            if (!this.Check(true))
            {
                throw new System.ArgumentException("Invalid argument count for the function.");
            }
        }

        /// <summary>
        /// Gets the list of the expression which are arguments of the functions.
        /// </summary>
        public List<IExpressionNode> RawArguments
        {
            get
            {
                return this.args;
            }
        }

        /// <summary>
        /// Gets the list of the expression, which contains only 
        /// collected argument values.
        /// </summary>
        public List<IExpressionNode> Arguments
        {
            get
            {
                return this.onlyCollectingExpression;
            }
        }

        /// <summary>
        /// Gets the number of arguments.
        /// </summary>
        public int Count
        {
            get
            {
                return this.onlyCollectingExpression.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the argument count is valid.
        /// </summary>
        public bool ArgumentCountValid
        {
            get
            {
                return this.Check(false);
            }
        }

        /// <summary>
        /// Collects argument values.
        /// </summary>
        /// <param name="args">List of the expressions.</param>
        /// <returns>List of the expression which contains only 
        /// collected argument values.</returns>
        private List<IExpressionNode> CollectValues(List<IExpressionNode> args)
        {
            List<IExpressionNode> result = new List<IExpressionNode>();
            foreach (IExpressionNode expr in args)
            {
                // A range is replaced by its inner values, which keeps one level only. A range
                // with no inner values adds nothing, and the RangeReference node itself is never
                // added.
                if (expr is RangeReference)
                {
                    if (expr.Arguments != null && expr.Arguments.Count != 0)
                    {
                        foreach (IExpressionNode innerExpr in expr.Arguments)
                        {
                            result.Add(innerExpr);
                        }
                    }
                }
                else
                {
                    result.Add(expr);
                }
            }

            return result;
        }

        /// <summary>
        /// Checks status of the check.
        /// </summary>
        /// <param name="justConstructed">Indicates that the check is made
        /// while constructing the object.</param>
        /// <returns>True if status is valid, false otherwise.</returns>
        private bool Check(bool justConstructed)
        {
            // NoArguments disables the count check entirely, so argCount is ignored.
            if (this.checkingCondition == ExpressionKind.NoArguments)
            {
                return true;
            }

            // Greater, Less and LessOrEquals are not used by FunctionLibrary, but they follow the
            // same comparison against Count.
            bool res = false;
            switch (this.checkingCondition)
            {
                case ExpressionKind.Exactly:
                    res = this.Count == this.argCount;
                    break;

                case ExpressionKind.Greater:
                    res = this.Count > this.argCount;
                    break;

                case ExpressionKind.AtLeast:
                    res = this.Count >= this.argCount;
                    break;

                case ExpressionKind.Less:
                    res = this.Count < this.argCount;
                    break;

                case ExpressionKind.LessOrEquals:
                    res = this.Count <= this.argCount;
                    break;
            }

            // The warning is logged whenever the context is volatile during construction, even
            // when the count is valid.
            if (justConstructed && this.context.IsVolatile)
            {
                this.context.LogWarning(string.Format("Unsupported parameter count {0} for function {1}.", 
                    this.Count, this.funcName));
            }

            return res;
        }
    } // end of class
}
