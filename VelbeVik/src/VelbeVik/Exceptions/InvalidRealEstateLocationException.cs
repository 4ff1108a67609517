/*
 * Exception for an invalid real-estate location; the parameterless constructor chains to the
 * message constructor with a resource text.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using VelbeVik.Properties;

namespace VelbeVik.Exceptions
{
    public class InvalidRealEstateLocationException : VelbeVikException
    {
		/// <summary>
		/// With no arguments, string.Format only copies the resource text, but any unescaped braces
		/// in that text make it throw.
		/// </summary>
		public InvalidRealEstateLocationException() : this(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidRealEstateLocationException))
		{
		}

		public InvalidRealEstateLocationException(string message) : base(message)
        {
        }

        public InvalidRealEstateLocationException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public InvalidRealEstateLocationException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
