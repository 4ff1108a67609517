namespace Dalronia.Publisher.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the exception which is thrown when there is an error on input
    /// side.
    /// </summary>
    public class APSourceException
        : APException
    {
        /// <summary>
        /// Constructs a new instance of the APSourceException class.
        /// </summary>
        public APSourceException()
        {
        }

        /// <summary>
        /// Constructs a new instance of the APSourceException class.
        /// </summary>
        /// <param name="message">
        /// The message that describes the error.
        /// </param>
        public APSourceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructs a new instance of the APSourceException class.
        /// </summary>
        /// <param name="message">
        /// The error message that explains the reason for the exception.
        /// </param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception.
        /// </param>
        public APSourceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructs a new instance of the APSourceException class.
        /// </summary>
        /// <param name="info">
        /// Serialization info.
        /// </param>
        /// <param name="context">
        /// Serialization info.
        /// </param>
        public APSourceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
