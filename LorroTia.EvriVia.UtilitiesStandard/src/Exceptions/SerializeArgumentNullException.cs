namespace LorroTia.EvriVia.UtilitiesStandard.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Derives from Exception, not ArgumentNullException, so catch blocks for ArgumentException
    /// miss it.
    /// </summary>
    [Serializable]
    public class SerializeArgumentNullException : Exception
    {
        public SerializeArgumentNullException()
        {
        }

        public SerializeArgumentNullException(string message)
            : base(message)
        {
        }

        public SerializeArgumentNullException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SerializeArgumentNullException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
