using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.BusinessLogic;

namespace LorroTia.SelneRel.BusinessLogic.Exceptions
{
    /// <summary>
    /// FileManagerException.
    /// </summary>
    [Serializable]
    public class FileManagerException : BusinessLogicException
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public FileManagerException()
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="message">error message.</param>
        public FileManagerException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// FileManagerException.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">innerException</param>
        public FileManagerException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// serialization.
        /// </summary>
        /// <param name="serializationInfo"><see cref="SerializationInfo"/></param>
        /// <param name="streamingContext"><see cref="StreamingContext"/></param>
        protected FileManagerException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
