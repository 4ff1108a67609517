/*
 * Exception for a rejected filter, deriving directly from SelneRelException, with the usual
 * constructor set including the protected one used to deserialize.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Exceptions
{
    [Serializable]
    public class InvalidFilterException : SelneRelException
    {
        /// <summary>
        /// Passes no message; the base class supplies any default.
        /// </summary>
        public InvalidFilterException()
        {
        }

        public InvalidFilterException(string message)
            : base(message)
        {
        }

        public InvalidFilterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InvalidFilterException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
