namespace Dalronia.Publishing.Expressions.Operators
{
    using System.Collections.Generic;

    /// <summary>
    /// FunctionCall class.
    /// </summary>
    internal class FunctionCall : IExpressionNode
    {
        /// <summary>
        /// List of the arguments.
        /// </summary>
        private List<IExpressionNode> args;

        /// <summary>
        /// Function name.
        /// </summary>
        private string functionName;

        /// <summary>
        /// Indicates that function just should collect arguments 
        /// without evaluating their values.
        /// </summary>
        private bool justCollectArguments;
        
        /// <summary>
        /// Associated context.
        /// </summary>
        private EvaluationContext context;

        /// <summary>
        /// Initializes a new instance of the FunctionCall class.
        /// </summary>
        /// <param name="arguments">List of the arguments.</param>
        /// <param name="functionName">Function name.</param>
        /// <param name="justCollectArguments">Indicates that function just 
        /// should collect arguments without evaluating their values.</param>
        /// <param name="context">Current context.</param>
        public FunctionCall(
            List<IExpressionNode> arguments,
            string functionName,
            bool justCollectArguments,
            EvaluationContext context)
        {
            this.context = context;
            this.args = arguments;
            this.functionName = functionName;
            this.justCollectArguments = justCollectArguments;
        }

        /// <summary>
        /// Gets the list of the arguments for the function.
        /// </summary>
        public IList<IExpressionNode> Arguments
        {
            get
            {
                return this.args;
            }
        }

        /// <summary>
        /// Gets expression result.
        /// </summary>
        public CellValue Result
        {
            get
            {
                // Only FormulaException is turned into an error value. Other exceptions, such as a
                // failed argument count check, still propagate.
                try
                {
                    // The call is evaluated again on each read, with no caching. A null return for
                    // an unknown function passes through unchanged.
                    return FunctionLibrary.Evaluate(
                        this.args,
                        this.functionName,
                        this.justCollectArguments,
                        this.context);
                }
                catch (FormulaException express)
                {
                    return new CellValue(CellType.Error, express.ErrorCode);
                }
            }
        }
        
        /// <summary>
        /// Gets string representation of the expression.
        /// </summary>
        public string Value
        {
            get
            {
                return this.Result.ToString();
            }
        }

        /// <summary>
        /// Gets the number of arguments.
        /// </summary>
        public int Count
        {
            get
            {
                return 1; // Result is single value.
            }
        }
    }
}
