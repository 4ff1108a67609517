namespace Dalronia.Publisher.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Generic exception in the Publisher SDK.
    /// </summary>
    [Serializable]
    public class APException
        : ApplicationException
    {
        /// <summary>
        /// Constructs a new instance of the APException class.
        /// </summary>
        public APException()
        {
        }

        /// <summary>
        /// Constructs a new instance of the APException class.
        /// </summary>
        /// <param name="message">
        /// The message that describes the error.
        /// </param>
        public APException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructs a new instance of the APException class.
        /// </summary>
        /// <param name="message">
        /// The error message that explains the reason for the exception.
        /// </param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception.
        /// </param>
        public APException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructs a new instance of the APException class.
        /// </summary>
        /// <param name="info">
        /// Serialization info.
        /// </param>
        /// <param name="context">
        /// Serialization info.
        /// </param>
        protected APException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
