using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.BusinessLogic;

namespace LorroTia.SelneRel.BusinessLogic.Exceptions
{
    /// <summary>
    /// PersistenceNotZipException.
    /// </summary>
    [Serializable]
    public class PersistenceNotZipException : BusinessLogicException
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public PersistenceNotZipException()
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="message">error message.</param>
        public PersistenceNotZipException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// PersistenceNotZipException.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">innerException</param>
        public PersistenceNotZipException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// serialization.
        /// </summary>
        /// <param name="serializationInfo"><see cref="SerializationInfo"/></param>
        /// <param name="streamingContext"><see cref="StreamingContext"/></param>
        protected PersistenceNotZipException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
