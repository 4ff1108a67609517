/*
 * Derives from FileTransactionException for the case its type names. It offers the four standard
 * exception constructors, all public, so code outside this assembly may create and throw it as
 * well.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.Utilities.Exceptions
{
    [Serializable]
    public class FileTransactionNotExistsException : FileTransactionException
    {
        public FileTransactionNotExistsException()
        {
        }

        public FileTransactionNotExistsException(string message)
            : base(message)
        {
        }

        public FileTransactionNotExistsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public FileTransactionNotExistsException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
