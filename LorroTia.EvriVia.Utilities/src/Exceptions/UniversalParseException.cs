/*
 * Derives from UtilityException for parse errors. It has only internal constructors and no
 * parameterless one, so it is created inside this assembly with a message and an optional inner
 * exception.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.Utilities.Exceptions
{
    [Serializable]
    public class UniversalParseException : UtilityException
    {
        internal UniversalParseException(string message)
            : base(message)
        {
        }

        internal UniversalParseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        internal UniversalParseException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
