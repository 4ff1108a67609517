/*
 * Groups archive-handling failures under UtilityException, so one catch clause covers every
 * archive error. Its constructors are internal, so only this assembly can create it, while any
 * caller can catch it.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.Utilities.Exceptions
{
    [Serializable]
    public class ArchiveException : UtilityException
    {
        internal ArchiveException()
        {
        }

        internal ArchiveException(string message)
            : base(message)
        {
        }

        internal ArchiveException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        internal ArchiveException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
