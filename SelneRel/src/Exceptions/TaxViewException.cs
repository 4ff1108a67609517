/*
 * Common base for the view and parameter exceptions here; it adds nothing over SelneRelException
 * but lets callers catch that family apart from other SelneRel errors.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Exceptions
{
    [Serializable]
    public class TaxViewException : SelneRelException
    {
        public TaxViewException()
        {
        }

        public TaxViewException(string message)
            : base(message)
        {
        }

        public TaxViewException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Needed so serialized subclasses can pass their data through to SelneRelException.
        /// </summary>
        protected TaxViewException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(
                serializationInfo,
                streamingContext)
        {
        }
    }
}
