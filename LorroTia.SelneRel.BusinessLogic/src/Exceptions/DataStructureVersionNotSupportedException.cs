using System;
using System.Globalization;
using System.Runtime.Serialization;
using LorroTia.SelneRel.BusinessLogic.Properties;

namespace LorroTia.SelneRel.BusinessLogic.Exceptions
{
    /// <summary>
    /// DataStructureVersionNotSupportedException.
    /// </summary>
    [Serializable]
    public class DataStructureVersionNotSupportedException : BusinessLogicException
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public DataStructureVersionNotSupportedException()
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="message">error message.</param>
        public DataStructureVersionNotSupportedException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// DataStructureVersionNotSupportedException.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">innerException</param>
        public DataStructureVersionNotSupportedException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// serialization.
        /// </summary>
        /// <param name="serializationInfo"><see cref="SerializationInfo"/></param>
        /// <param name="streamingContext"><see cref="StreamingContext"/></param>
        protected DataStructureVersionNotSupportedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="dataStructureVersion">data structure version.</param>
        /// <param name="persistenceLogicType">PersistenceLogic type</param>
        public DataStructureVersionNotSupportedException(Version dataStructureVersion, Type persistenceLogicType)
            : this(
                String.Format(
                    CultureInfo.CurrentCulture,
                    Resources.ExceptionTextDataStructureVersionNotSupported,
                    dataStructureVersion ?? new Version(0, 0),
                    persistenceLogicType ?? typeof (Object)))
        {
        }
    }
}
