/*
 * Exception for an invalid parameter, part of the TaxViewException family, with message,
 * inner-exception and deserialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Exceptions
{
    [Serializable]
    public class InvalidParameterException : TaxViewException
    {
        /// <summary>
        /// Without arguments the message comes from localized resource text rather than a base
        /// default.
        /// </summary>
        public InvalidParameterException()
            : base(Properties.Resources.InvalidParameterExceptionText)
        {
        }

        public InvalidParameterException(string message)
            : base(message)
        {
        }

        public InvalidParameterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InvalidParameterException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
