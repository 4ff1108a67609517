/*
 * Serializable exception type derived from SelneRelException that carries no extra data; its four
 * constructors each hand their arguments unchanged to the corresponding base constructor.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Exceptions
{
    [Serializable]
    public class InvalidPartnershipSinceException : SelneRel.Exceptions.SelneRelException
    {

        public InvalidPartnershipSinceException()
        {
        }

        public InvalidPartnershipSinceException(string message)
        : base(message)
        {
        }

        public InvalidPartnershipSinceException(string message, Exception inner)
        : base(message, inner)
        {
        }

        /// <summary>
        /// Restores the exception from SerializationInfo during deserialization through the base
        /// implementation.
        /// </summary>
        protected InvalidPartnershipSinceException(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
        }
    }
}
