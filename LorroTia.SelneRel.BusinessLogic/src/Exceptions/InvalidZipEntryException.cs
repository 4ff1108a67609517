using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.BusinessLogic;

namespace LorroTia.SelneRel.BusinessLogic.Exceptions
{
    /// <summary>
    /// InvalidZipEntryException.
    /// </summary>
    [Serializable]
    public class InvalidZipEntryException : BusinessLogicException
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public InvalidZipEntryException()
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="message">error message.</param>
        public InvalidZipEntryException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// InvalidZipEntryException.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">innerException</param>
        public InvalidZipEntryException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// serialization.
        /// </summary>
        /// <param name="serializationInfo"><see cref="SerializationInfo"/></param>
        /// <param name="streamingContext"><see cref="StreamingContext"/></param>
        protected InvalidZipEntryException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
