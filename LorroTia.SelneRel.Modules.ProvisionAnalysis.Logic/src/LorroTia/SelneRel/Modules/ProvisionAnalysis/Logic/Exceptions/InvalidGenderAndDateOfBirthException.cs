/*
 * Serializable exception type derived from SelneRelException with no fields of its own; its
 * constructors only forward the message, inner exception or serialization data to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Exceptions
{
    [Serializable]
    public class InvalidGenderAndDateOfBirthException : SelneRel.Exceptions.SelneRelException
    {
        public InvalidGenderAndDateOfBirthException()
        {
        }

        public InvalidGenderAndDateOfBirthException(string message)
        : base(message)
        {
        }

        public InvalidGenderAndDateOfBirthException(string message, Exception inner)
        : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor; keeping it lets the exception be rebuilt from
        /// SerializationInfo, as the Serializable attribute requires.
        /// </summary>
        protected InvalidGenderAndDateOfBirthException(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
        }
    }
}
