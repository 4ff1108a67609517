/*
 * Exception for data found to be inconsistent; it derives from VelbeVikException and offers the
 * standard four constructors.
 */
using System;
using System.Runtime.Serialization;

namespace VelbeVik.Exceptions
{
    /// <summary>
    /// Serializable; the protected constructor passes serialized state to the base class.
    /// </summary>
    [Serializable]
    public class InconsistentDataException : VelbeVikException
    {
        public InconsistentDataException()
        {
        }

        public InconsistentDataException(string message) : base(message)
        {
        }

        public InconsistentDataException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InconsistentDataException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
		}
    }
}
