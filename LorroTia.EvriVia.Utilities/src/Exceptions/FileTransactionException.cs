/*
 * Groups file transaction errors under UtilityException, so catching this type covers the begin,
 * directory and not-exists cases. Unlike its base, its constructors are public, so callers can
 * create it too.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.Utilities.Exceptions
{
    [Serializable]
    public class FileTransactionException : UtilityException
    {
        public FileTransactionException()
        {
        }

        public FileTransactionException(string message)
            : base(message)
        {
        }

        public FileTransactionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public FileTransactionException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
