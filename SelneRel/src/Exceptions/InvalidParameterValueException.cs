/*
 * Exception for a parameter whose value is not accepted, part of the TaxViewException family, with
 * message, inner-exception and deserialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Exceptions
{
    [Serializable]
    public class InvalidParameterValueException : TaxViewException
    {
        /// <summary>
        /// Without arguments the message comes from localized resource text rather than a base
        /// default.
        /// </summary>
        public InvalidParameterValueException()
            : base(Properties.Resources.InvalidParameterValueExceptionText)
        {
        }

        public InvalidParameterValueException(string message)
            : base(message)
        {
        }

        public InvalidParameterValueException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InvalidParameterValueException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
