/*
 * Reports a migration failure tied to the database version; it derives from
 * MigrationManagerException, so handlers catching that type also catch it.
 */
using System;
using System.Runtime.Serialization;

namespace SelneRel.DataAccess.DataBase.Exceptions
{
    [Serializable]
    public class MigrationDbVersionException : MigrationManagerException
    {
        public MigrationDbVersionException()
        {
        }

        public MigrationDbVersionException(string message) : base(message)
        {
        }

        public MigrationDbVersionException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Paired with [Serializable], this constructor lets the exception be rebuilt from
        /// serialized data, for example across application domains.
        /// </summary>
        protected MigrationDbVersionException(SerializationInfo serializationInfo, StreamingContext streamingContext) : 
            base(serializationInfo, streamingContext)
        {
        }
    }
}
