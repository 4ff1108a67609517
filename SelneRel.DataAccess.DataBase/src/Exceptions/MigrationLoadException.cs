/*
 * Reports a failure to load migrations; it derives from MigrationManagerException, so handlers for
 * that type also catch it.
 */
using System;
using System.Runtime.Serialization;

namespace SelneRel.DataAccess.DataBase.Exceptions
{
    [Serializable]
    public class MigrationLoadException : MigrationManagerException
    {
        public MigrationLoadException()
        {
        }

        public MigrationLoadException(string message) : base(message)
        {
        }

        public MigrationLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Paired with [Serializable], this constructor rebuilds the exception from serialized data
        /// by passing it to the base.
        /// </summary>
        protected MigrationLoadException(SerializationInfo serializationInfo, StreamingContext streamingContext) : 
            base(serializationInfo, streamingContext)
        {
        }
    }
}
