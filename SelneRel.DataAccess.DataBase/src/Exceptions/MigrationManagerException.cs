/*
 * Base type for the migration exceptions, derived from DataBaseException; its four constructors
 * only forward a message, an inner exception or serialization data.
 */
using System;
using System.Runtime.Serialization;

namespace SelneRel.DataAccess.DataBase.Exceptions
{
    [Serializable]
    public class MigrationManagerException : DataBaseException
    {
        public MigrationManagerException()
        {
        }

        public MigrationManagerException(string message) : base(message)
        {
        }

        public MigrationManagerException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Paired with [Serializable], this constructor lets subclasses chain their own
        /// serialization constructors through it.
        /// </summary>
        protected MigrationManagerException(SerializationInfo serializationInfo, StreamingContext streamingContext) : 
            base(serializationInfo, streamingContext)
        {
        }
    }
}
