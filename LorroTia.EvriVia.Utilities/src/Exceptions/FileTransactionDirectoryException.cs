/*
 * Reports that the folder of a transaction file could not be found. BeginTransaction throws it
 * before any backup is written, so nothing on disk has changed when it is caught.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.Utilities.Exceptions
{
    [Serializable]
    public class FileTransactionDirectoryException : FileTransactionException
    {
        public FileTransactionDirectoryException()
        {
        }

        public FileTransactionDirectoryException(string message)
            : base(message)
        {
        }

        public FileTransactionDirectoryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public FileTransactionDirectoryException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
