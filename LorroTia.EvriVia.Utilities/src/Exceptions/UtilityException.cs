/*
 * Serves as the root of this library's exception types. Its constructors are protected, so it is
 * never created on its own, only through a derived type, and catching it covers all of them.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.Utilities.Exceptions
{
    [Serializable]
    public class UtilityException : Exception
    {
        protected UtilityException()
        {
        }

        protected UtilityException(string message)
            : base(message)
        {
        }

        protected UtilityException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected UtilityException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
