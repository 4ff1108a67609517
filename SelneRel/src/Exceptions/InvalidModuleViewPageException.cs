/*
 * Exception for an invalid page inside a module view; deriving from TaxViewException, it is caught
 * by handlers for that family.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Exceptions
{
    [Serializable]
    public class InvalidModuleViewPageException : TaxViewException
    {
        public InvalidModuleViewPageException()
        {
        }

        public InvalidModuleViewPageException(string message)
            : base(message)
        {
        }

        public InvalidModuleViewPageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, as the Serializable type requires.
        /// </summary>
        protected InvalidModuleViewPageException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
