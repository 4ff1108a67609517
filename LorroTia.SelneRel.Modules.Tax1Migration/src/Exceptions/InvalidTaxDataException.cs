using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Exceptions
{
    /// <summary>
    /// invalid data found on tax1 file
    /// </summary>
    [Serializable]
    public class InvalidTaxDataException : SelneRelException
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public InvalidTaxDataException()
        {
        }

        /// <summary>
        /// message constructor
        /// </summary>
        public InvalidTaxDataException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// message and innerexception constructor
        /// </summary>
        public InvalidTaxDataException(string msg, Exception innerException)
            : base(msg, innerException)
        {
        }

        /// <summary>
        /// deserialize constructor
        /// </summary>
        protected InvalidTaxDataException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
