namespace Dalronia.Publishing.Expressions.Operators
{
    using System;

    /// <summary>
    /// FormulaException class.
    /// </summary>
    internal class FormulaException : Exception
    {
        /// <summary>
        /// Represents error code;
        /// </summary>
        private OperandKind errorCode;

        /// <summary>
        /// Initializes a new instance of the FormulaException class.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="errorCode">Error code.</param>
        public FormulaException(string message, OperandKind errorCode) 
            : base(message)
        {
            // The code is kept so FunctionCall can turn the exception into an error-typed
            // CellValue.
            this.errorCode = errorCode;
        }

        /// <summary>
        /// Gets error code.
        /// </summary>
        public OperandKind ErrorCode
        {
            get
            {
                return this.errorCode;
            }
        }
    }
}
