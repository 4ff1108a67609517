namespace LorroTia.EvriVia.UtilitiesStandard.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class SerializeException : Exception
    {
        public SerializeException()
        {
        }

        public SerializeException(string message)
            : base(message)
        {
        }

        public SerializeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, as [Serializable] requires.
        /// </summary>
        protected SerializeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
