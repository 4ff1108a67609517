using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.BusinessLogic;

namespace LorroTia.SelneRel.BusinessLogic.Exceptions
{
    /// <summary>
    /// InvalidDeserializedObjectException.
    /// </summary>
    [Serializable]
    public class InvalidDeserializedObjectException : BusinessLogicException
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public InvalidDeserializedObjectException()
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="message">error message.</param>
        public InvalidDeserializedObjectException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// InvalidDeserializedObjectException.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">innerException</param>
        public InvalidDeserializedObjectException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// serialization.
        /// </summary>
        /// <param name="serializationInfo"><see cref="SerializationInfo"/></param>
        /// <param name="streamingContext"><see cref="StreamingContext"/></param>
        protected InvalidDeserializedObjectException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
