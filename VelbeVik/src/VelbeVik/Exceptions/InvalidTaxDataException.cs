/*
 * Exception for tax data judged invalid; it is a VelbeVikException with the standard four
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace VelbeVik.Exceptions
{
    /// <summary>
    /// Serializable; the protected constructor hands serialized state to the base class.
    /// </summary>
    [Serializable]
    public class InvalidTaxDataException : VelbeVikException
    {
        public InvalidTaxDataException()
        {
        }

        public InvalidTaxDataException(string message) : base(message)
        {
        }

        public InvalidTaxDataException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidTaxDataException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
