using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.BusinessLogic;

namespace LorroTia.SelneRel.BusinessLogic.Exceptions
{
    /// <summary>
    /// InvalidPersistenceArgumentException.
    /// </summary>
    [Serializable]
    public class InvalidPersistenceArgumentException : BusinessLogicException
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public InvalidPersistenceArgumentException()
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="message">error message.</param>
        public InvalidPersistenceArgumentException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// InvalidPersistenceArgumentException.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">innerException</param>
        public InvalidPersistenceArgumentException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// serialization.
        /// </summary>
        /// <param name="serializationInfo"><see cref="SerializationInfo"/></param>
        /// <param name="streamingContext"><see cref="StreamingContext"/></param>
        protected InvalidPersistenceArgumentException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
