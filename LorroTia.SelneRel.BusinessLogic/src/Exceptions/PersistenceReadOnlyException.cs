using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.BusinessLogic;

namespace LorroTia.SelneRel.BusinessLogic.Exceptions
{
    /// <summary>
    /// PersistenceReadOnlyException.
    /// </summary>
    [Serializable]
    public class PersistenceReadOnlyException : BusinessLogicException
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public PersistenceReadOnlyException()
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="message">error message.</param>
        public PersistenceReadOnlyException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// PersistenceReadOnlyException.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">innerException</param>
        public PersistenceReadOnlyException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// serialization.
        /// </summary>
        /// <param name="serializationInfo"><see cref="SerializationInfo"/></param>
        /// <param name="streamingContext"><see cref="StreamingContext"/></param>
        protected PersistenceReadOnlyException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
