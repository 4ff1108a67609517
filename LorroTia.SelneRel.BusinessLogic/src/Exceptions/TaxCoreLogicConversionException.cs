using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.BusinessLogic;

namespace LorroTia.SelneRel.BusinessLogic.Exceptions
{
    /// <summary>
    /// TaxCoreLogicConversionException.
    /// </summary>
    [Serializable]
    public class TaxCoreLogicConversionException : BusinessLogicException
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public TaxCoreLogicConversionException()
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="message">error message.</param>
        public TaxCoreLogicConversionException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// TaxCoreLogicConversionException.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">innerException</param>
        public TaxCoreLogicConversionException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// serialization.
        /// </summary>
        /// <param name="serializationInfo"><see cref="SerializationInfo"/></param>
        /// <param name="streamingContext"><see cref="StreamingContext"/></param>
        protected TaxCoreLogicConversionException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
