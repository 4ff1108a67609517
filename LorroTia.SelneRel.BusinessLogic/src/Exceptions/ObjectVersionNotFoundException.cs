using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.BusinessLogic;

namespace LorroTia.SelneRel.BusinessLogic.Exceptions
{
    /// <summary>
    /// ObjectVersionNotFoundException.
    /// </summary>
    [Serializable]
    public class ObjectVersionNotFoundException : BusinessLogicException
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public ObjectVersionNotFoundException()
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="message">error message.</param>
        public ObjectVersionNotFoundException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// ObjectVersionNotFoundException.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">innerException</param>
        public ObjectVersionNotFoundException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// serialization.
        /// </summary>
        /// <param name="serializationInfo"><see cref="SerializationInfo"/></param>
        /// <param name="streamingContext"><see cref="StreamingContext"/></param>
        protected ObjectVersionNotFoundException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
