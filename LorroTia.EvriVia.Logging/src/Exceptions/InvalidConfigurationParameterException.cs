namespace LorroTia.EvriVia.Logging.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// A configuration parameter forbids the requested operation or holds an invalid value.
    /// </summary>
    [Serializable]
    public class InvalidConfigurationParameterException : Exception
    {
        public InvalidConfigurationParameterException()
        {
        }

        public InvalidConfigurationParameterException(string message)
            : base(message)
        {
        }

        public InvalidConfigurationParameterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The serialization constructor lets a [Serializable] exception be rebuilt from serialized
        /// data.
        /// </summary>
        protected InvalidConfigurationParameterException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
