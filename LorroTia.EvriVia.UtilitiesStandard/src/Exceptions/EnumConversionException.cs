namespace LorroTia.EvriVia.UtilitiesStandard.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// An enum value has no counterpart in the enum it is converted to.
    /// </summary>
    [Serializable]
    public class EnumConversionException : Exception
    {
        public EnumConversionException()
        {
        }

        public EnumConversionException(string message)
            : base(message)
        {
        }

        public EnumConversionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected EnumConversionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
