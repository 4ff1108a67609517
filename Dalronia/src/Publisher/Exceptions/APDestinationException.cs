namespace Dalronia.Publisher.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the exception which is thrown when there is an error with the output
    /// destination.
    /// </summary>
    public class APDestinationException
        : APException
    {
        /// <summary>
        /// Constructs a new instance of the APDestinationException class.
        /// </summary>
        public APDestinationException()
        {
        }

        /// <summary>
        /// Constructs a new instance of the APDestinationException class.
        /// </summary>
        /// <param name="message">
        /// The message that describes the error.
        /// </param>
        public APDestinationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructs a new instance of the APDestinationException class.
        /// </summary>
        /// <param name="message">
        /// The error message that explains the reason for the exception.
        /// </param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception.
        /// </param>
        public APDestinationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructs a new instance of the APDestinationException class.
        /// </summary>
        /// <param name="info">
        /// Serialization info.
        /// </param>
        /// <param name="context">
        /// Serialization info.
        /// </param>
        public APDestinationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
