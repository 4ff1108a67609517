using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace VelbeVik.Exceptions
{
    /// <summary>
    /// Base class for all velbevik exceptions.'
    /// </summary>
    [Serializable]
    public abstract class VelbeVikException : Exception
    {
        #region Constructors
        /// <summary>
        /// Default constructor. No message provided.
        /// </summary>
        protected VelbeVikException()
        {
        }

        /// <summary>
        /// Constructor that takes a mesage.
        /// </summary>
        protected VelbeVikException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor that takes a message and inner exception.
        /// </summary>
        protected VelbeVikException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Each derived [Serializable] exception chains its own deserialization constructor to this
        /// one. Removing it would break deserialization of every subclass in the library.
        /// </summary>
        protected VelbeVikException(SerializationInfo serializationInfo,
            StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {

        }
        #endregion
    }
}
