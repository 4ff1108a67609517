/*
 * Signals an invalid tax archive: a file that is not a zip, a missing content or version entry, an
 * unsupported version, or a bad entry path. Only this assembly can create it.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.Utilities.Exceptions
{
    [Serializable]
    public class TaxArchivException : ArchiveException
    {
        internal TaxArchivException(string message)
            : base(message)
        {
        }

        internal TaxArchivException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        internal TaxArchivException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
