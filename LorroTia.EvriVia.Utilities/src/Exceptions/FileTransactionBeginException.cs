/*
 * Reports that a file transaction could not start. FileTransaction throws it when BeginTransaction
 * is called while the backup from an earlier call still exists.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.Utilities.Exceptions
{
    [Serializable]
    public class FileTransactionBeginException : FileTransactionException
    {
        public FileTransactionBeginException()
        {
        }

        public FileTransactionBeginException(string message)
            : base(message)
        {
        }

        public FileTransactionBeginException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the runtime rebuild the exception from serialized data, which the Serializable
        /// attribute relies on.
        /// </summary>
        public FileTransactionBeginException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
