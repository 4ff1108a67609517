namespace Dalronia.Publishing.Expressions.Operators
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// BinaryOperation class.
    /// </summary>
    internal class BinaryOperation : IExpressionNode
    {
        /// <summary>
        /// Left value.
        /// </summary>
        private readonly IExpressionNode left;

        /// <summary>
        /// Right value.
        /// </summary>
        private readonly IExpressionNode right;

        /// <summary>
        /// Arithmetic operation.
        /// </summary>
        private readonly BinaryOperator operation;

        /// <summary>
        /// Associated context.
        /// </summary>
        private EvaluationContext context;

        /// <summary>
        /// Initializes a new instance of the BinaryOperation class.
        /// </summary>
        /// <param name="left">Left value.</param>
        /// <param name="operation">Arithmetic operation.</param>
        /// <param name="right">Right value.</param>
        /// <param name="context">Current context.</param>
        public BinaryOperation(IExpressionNode left, 
            BinaryOperator operation, IExpressionNode right, 
            EvaluationContext context)
        {
            this.context = context;
            // A null left is allowed only for Subtract and Add, so that unary minus and plus can be
            // built. Result still reads left.Result, though, so evaluating such a node throws
            // NullReferenceException.
            if (ReferenceEquals(left, null)
                && operation != BinaryOperator.Subtract
                && operation != BinaryOperator.Add)
            {
                throw new ArgumentNullException("left");
            }

            if (ReferenceEquals(right, null))
            {
                throw new ArgumentNullException("right");
            }

            this.left = left;
            this.operation = operation;
            this.right = right;
        }

        /// <summary>
        /// Gets the list of arguments for the function.
        /// </summary>
        public IList<IExpressionNode> Arguments
        {
            get
            {
                return null;
            }
        }
        
        /// <summary>
        /// Gets expression result.
        /// </summary>
        public CellValue Result
        {
            get
            {
                // The result is recomputed on every read, and the operands are evaluated again
                // each time.
                switch (this.operation)
                {
                    case BinaryOperator.Subtract:
                        return this.left.Result - this.right.Result;

                    case BinaryOperator.Add:
                        return this.left.Result + this.right.Result;

                    case BinaryOperator.Divide:
                        return this.left.Result / this.right.Result;

                    case BinaryOperator.Multiply:
                        return this.left.Result * this.right.Result;

                    case BinaryOperator.Pow:
                        // In this class ^ means power: CellValue overloads the operator, so it is
                        // not XOR.
                        return this.left.Result ^ this.right.Result;

                    case BinaryOperator.Less:
                        return this.left.Result < this.right.Result;
                       
                    case BinaryOperator.LessOrEqual:
                        return this.left.Result <= this.right.Result;
                        
                    case BinaryOperator.Greater:
                        return this.left.Result > this.right.Result;
                        
                    case BinaryOperator.GreaterOrEqual:
                        return this.left.Result >= this.right.Result;

                    // This is CellValue's overloaded ==, which returns a CellValue rather than a
                    // bool.
                    case BinaryOperator.Equal:
                        return this.left.Result == this.right.Result;
                        
                    case BinaryOperator.NotEqual:
                        return this.left.Result != this.right.Result;

                    // Concatenation uses ToString, so error operands join as text codes such as
                    // "#DIV/0!" instead of spreading as errors.
                    case BinaryOperator.Concat:
                        return new CellValue(CellType.String, 
                            this.left.Result.ToString() + 
                            this.right.Result.ToString());
                    default:
                        throw new ArgumentException(
                            "Unsupported arithmetic operation.");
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
