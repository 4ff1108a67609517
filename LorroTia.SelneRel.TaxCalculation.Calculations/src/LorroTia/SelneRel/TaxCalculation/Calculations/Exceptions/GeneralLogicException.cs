/*
 * A serializable exception derived from SelneRelException that offers the parameterless, message,
 * message-with-inner and serialization constructors.
 */
using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions
{
    [Serializable]
    public class GeneralLogicException : SelneRelException
    {
        #region Ctor

        public GeneralLogicException()
        {
        }

        public GeneralLogicException(string message) : base(message)
        {
        }

        public GeneralLogicException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds an instance from serialized data, which [Serializable] exceptions need so they
        /// can be deserialized.
        /// </summary>
        protected GeneralLogicException(SerializationInfo serializationInfo, StreamingContext streamingContext)
                           : base(serializationInfo, streamingContext)
        {
        }

        #endregion Ctor
    }
}
