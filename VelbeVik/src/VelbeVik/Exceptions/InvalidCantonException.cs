/*
 * Exception for an unrecognised canton. Its main constructor builds a localized message from a
 * resource template and keeps the canton name.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using VelbeVik.Properties;

namespace VelbeVik.Exceptions
{
    [Serializable]
    public class InvalidCantonException : VelbeVikException
    {
        /// <summary>
        /// Set only by the single-string constructor; every other constructor leaves it null.
        /// </summary>
        private string _cantonName;

        public InvalidCantonException()
        {
        }

        /// <summary>
        /// Formats with the current culture, and the template receives the canton as argument 0.
        /// </summary>
        public InvalidCantonException(string canton) : base(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextCantonInvalid, canton))
        {
            this.CantonName = canton;
        }

        public InvalidCantonException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidCantonException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
		}

        public string CantonName
        {
            get
            {
                return this._cantonName;
            }
            private set
            {
                this._cantonName = value;
            }
        }
    }
}
