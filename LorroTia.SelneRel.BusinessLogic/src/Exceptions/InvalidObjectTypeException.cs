using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.BusinessLogic;

namespace LorroTia.SelneRel.BusinessLogic.Exceptions
{
    /// <summary>
    ///InvalidObjectTypeException.
    /// </summary>
    [Serializable]
    public class InvalidObjectTypeException : BusinessLogicException
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public InvalidObjectTypeException()
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="message">error message.</param>
        public InvalidObjectTypeException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// InvalidObjectTypeException.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">innerException</param>
        public InvalidObjectTypeException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// serialization.
        /// </summary>
        /// <param name="serializationInfo"><see cref="SerializationInfo"/></param>
        /// <param name="streamingContext"><see cref="StreamingContext"/></param>
        protected InvalidObjectTypeException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
