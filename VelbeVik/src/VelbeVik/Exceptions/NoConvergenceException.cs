/*
 * Exception reporting that a computation did not converge, with the usual VelbeVikException
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace VelbeVik.Exceptions
{
    /// <summary>
    /// Serializable; state goes to the base class through the protected constructor.
    /// </summary>
    [Serializable]
    public class NoConvergenceException : VelbeVikException
    {
        public NoConvergenceException()
        {
        }

        public NoConvergenceException(string message) : base(message)
        {
        }

        public NoConvergenceException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected NoConvergenceException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
