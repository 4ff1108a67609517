using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Exceptions
{
    /// <summary>
    /// Signals an invalid date of birth in the provision analysis. All four standard exception
    /// constructors are forwarded to SelneRelException.
    /// </summary>
    [Serializable]
    public class InvalidDateOfBirthException : SelneRel.Exceptions.SelneRelException
    {

        public InvalidDateOfBirthException()
        {
        }

        public InvalidDateOfBirthException(string message)
        : base(message)
        {
        }

        public InvalidDateOfBirthException(string message, Exception inner)
        : base(message, inner)
        {
        }

        protected InvalidDateOfBirthException(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
        }
    }
}
