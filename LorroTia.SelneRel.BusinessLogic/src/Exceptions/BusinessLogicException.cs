using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.BusinessLogic.Exceptions
{
    /// <summary>
    /// BusinessLogicException.
    /// </summary>
    [Serializable]
    public class BusinessLogicException : SelneRelException
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public BusinessLogicException()
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="message">error message.</param>
        public BusinessLogicException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// BusinessLogicException.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">innerException</param>
        public BusinessLogicException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// serialization.
        /// </summary>
        /// <param name="serializationInfo"><see cref="SerializationInfo"/></param>
        /// <param name="streamingContext"><see cref="StreamingContext"/></param>
        protected BusinessLogicException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
