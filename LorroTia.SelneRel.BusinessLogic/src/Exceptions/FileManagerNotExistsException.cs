using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.BusinessLogic;

namespace LorroTia.SelneRel.BusinessLogic.Exceptions
{
    /// <summary>
    /// FileManagerNotExistsException.
    /// </summary>
    [Serializable]
    public class FileManagerNotExistsException : FileManagerException
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public FileManagerNotExistsException()
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="message">error message.</param>
        public FileManagerNotExistsException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// FileManagerNotExistsException.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">innerException</param>
        public FileManagerNotExistsException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// serialization.
        /// </summary>
        /// <param name="serializationInfo"><see cref="SerializationInfo"/></param>
        /// <param name="streamingContext"><see cref="StreamingContext"/></param>
        protected FileManagerNotExistsException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
