using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.BusinessLogic;

namespace LorroTia.SelneRel.BusinessLogic.Exceptions
{
    /// <summary>
    /// ProcessingPersistenceObjectFailedException.
    /// </summary>
    [Serializable]
    public class ProcessingPersistenceObjectFailedException : BusinessLogicException
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public ProcessingPersistenceObjectFailedException()
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="message">error message.</param>
        public ProcessingPersistenceObjectFailedException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// ProcessingPersistenceObjectFailedException.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">innerException</param>
        public ProcessingPersistenceObjectFailedException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// serialization.
        /// </summary>
        /// <param name="serializationInfo"><see cref="SerializationInfo"/></param>
        /// <param name="streamingContext"><see cref="StreamingContext"/></param>
        protected ProcessingPersistenceObjectFailedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
