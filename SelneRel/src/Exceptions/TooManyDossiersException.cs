/*
 * Exception for more dossiers than allowed, with message, inner-exception and deserialization
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Exceptions
{
    [Serializable]
    public class TooManyDossiersException : SelneRelException
    {
        /// <summary>
        /// Without arguments the message comes from localized resource text rather than a base
        /// default.
        /// </summary>
        public TooManyDossiersException()
            : base(Properties.Resources.MoreDossiersText)
        {
        }

        public TooManyDossiersException(string message)
            : base(message)
        {
        }

        public TooManyDossiersException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected TooManyDossiersException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
