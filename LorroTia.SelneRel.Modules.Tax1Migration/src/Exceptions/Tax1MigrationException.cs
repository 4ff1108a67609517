using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Exceptions
{
    /// <summary>
    /// exception for tax1 library
    /// </summary>
    [Serializable]
    public class Tax1MigrationException : SelneRelException
    {
        /// <summary>
        /// Used as the message by the parameterless constructor and, with a note to see the inner
        /// exception, by the constructor that takes only an exception.
        /// </summary>
        private const string generalError = "General failure on tax1 migration library";

        /// <summary>
        /// initializes a new instance of the <see cref="Tax1MigrationException"/> class.
        /// </summary>
        public Tax1MigrationException()
            : base(generalError)
        {
        }

        /// <summary>
        /// initializes a new instance of the <see cref="Tax1MigrationException"/> class.
        /// </summary>
        public Tax1MigrationException(Exception ex)
            : base(generalError + ", see inner exception", ex)
        {
        }

        /// <summary>
        /// initializes a new instance of the <see cref="Tax1MigrationException"/> class.
        /// </summary>
        public Tax1MigrationException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// initializes a new instance of the <see cref="Tax1MigrationException"/> class.
        /// </summary>
        public Tax1MigrationException(string msg, Exception innerException)
            : base(msg, innerException)
        {
        }

        /// <summary>
        /// initializes a new instance of the <see cref="Tax1MigrationException"/> class.
        /// </summary>
        protected Tax1MigrationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
