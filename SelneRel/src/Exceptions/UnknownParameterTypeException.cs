/*
 * Exception for a parameter type that is not recognized, part of the TaxViewException family, with
 * message, inner-exception and deserialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Exceptions
{
    [Serializable]
    public class UnknownParameterTypeException : TaxViewException
    {
        /// <summary>
        /// Without arguments the message comes from localized resource text rather than a base
        /// default.
        /// </summary>
        public UnknownParameterTypeException()
            : base(Properties.Resources.UnknownParameterTypeExceptionText)
        {
        }

        public UnknownParameterTypeException(string message)
            : base(message)
        {
        }

        public UnknownParameterTypeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected UnknownParameterTypeException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
