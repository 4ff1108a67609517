using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.Modules.DataImport.Exceptions
{
    /// <summary>
    /// Marked serializable with the protected serialization constructor so the exception can be
    /// carried across serialization boundaries together with its message and inner exception.
    /// </summary>
    [Serializable]
    public class MigrationLoadException : SelneRelException
    {
        #region Constructors

        /// <summary>
        /// Creates a new exception instance. 
        /// </summary>
        public MigrationLoadException()
        {
        }

        /// <summary>
        /// Creates a new exception instance.
        /// </summary>
        /// <param name="message">The message describing the error.</param>
        public MigrationLoadException(string message) : base(message)
        {
        }

        /// <summary>
        /// Creates a new exception instance. 
        /// </summary>
        /// <param name="message">The message describing the error.</param>
        /// <param name="innerException">The inner exception causing the error.</param>
        public MigrationLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Required for deserialization; it passes the stored state on to the base exception
        /// unchanged.
        /// </summary>
        protected MigrationLoadException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }

        #endregion
    }
}
