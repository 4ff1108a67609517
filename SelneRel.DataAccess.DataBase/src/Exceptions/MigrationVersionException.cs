/*
 * Reports a migration version failure; it derives from MigrationManagerException, so handlers
 * catching that type also catch it.
 */
using System;
using System.Runtime.Serialization;

namespace SelneRel.DataAccess.DataBase.Exceptions
{
    [Serializable]
    public class MigrationVersionException : MigrationManagerException
    {
        public MigrationVersionException()
        {
        }

        public MigrationVersionException(string message) : base(message)
        {
        }

        public MigrationVersionException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Paired with [Serializable], this constructor rebuilds the exception from serialized data
        /// by passing it to the base.
        /// </summary>
        protected MigrationVersionException(SerializationInfo serializationInfo, StreamingContext streamingContext) : 
            base(serializationInfo, streamingContext)
        {
        }
    }
}
