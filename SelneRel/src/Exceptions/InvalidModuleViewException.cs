/*
 * Exception for an invalid module view; deriving from TaxViewException, it is caught by handlers
 * for that family.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Exceptions
{
    [Serializable]
    public class InvalidModuleViewException : TaxViewException
    {
        public InvalidModuleViewException()
        {
        }

        public InvalidModuleViewException(string message)
            : base(message)
        {
        }

        public InvalidModuleViewException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, as the Serializable type requires.
        /// </summary>
        protected InvalidModuleViewException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
