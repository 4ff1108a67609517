/*
 * Serializable exception type derived from SelneRelException that adds no state; each of its four
 * constructors passes its arguments straight to the matching base constructor.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Exceptions
{
    [Serializable]
    public class InvalidAgeForMarriageException : SelneRel.Exceptions.SelneRelException
    {
        public InvalidAgeForMarriageException()
        {
        }

        public InvalidAgeForMarriageException(string message)
        : base(message)
        {
        }

        public InvalidAgeForMarriageException(string message, Exception inner)
        : base(message, inner)
        {
        }

        /// <summary>
        /// Used by binary serialization to rebuild the exception from SerializationInfo; the base
        /// constructor restores the message and inner exception.
        /// </summary>
        protected InvalidAgeForMarriageException(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
        }
    }
}
