/*
 * Exception for a repository found in an invalid state, with message, message-plus-inner and
 * deserialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Exceptions
{
    /// <summary>
    /// Derives from TaxViewException, unlike the dossier errors that derive directly from
    /// SelneRelException.
    /// </summary>
    [Serializable]
    public class RepositoryInvalidStateException : TaxViewException
    {
        /// <summary>
        /// Passes no message; unlike several sibling exceptions, no resource text is used here.
        /// </summary>
        public RepositoryInvalidStateException()
        {
        }

        public RepositoryInvalidStateException(string message)
            : base(message)
        {
        }

        public RepositoryInvalidStateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected RepositoryInvalidStateException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
