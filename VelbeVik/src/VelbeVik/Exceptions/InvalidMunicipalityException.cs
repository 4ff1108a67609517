/*
 * Exception for a municipality that is not valid in a canton; it holds both names and a localized
 * message.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using VelbeVik.Properties;

namespace VelbeVik.Exceptions
{
    [Serializable]
    public class InvalidMunicipalityException : VelbeVikException
    {
        /// <summary>
        /// Both fields stay null unless the (municipality, canton) constructor ran.
        /// </summary>
        private string _cantonName;

        private string _municipality;

        public InvalidMunicipalityException()
        {
        }

        /// <summary>
        /// The template receives municipality as argument 0 and canton as argument 1, formatted
        /// with the current culture; the canton is stored as CantonName.
        /// </summary>
        public InvalidMunicipalityException(string municipality, string canton) : base(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidMunicipality, municipality, canton))
        {
            this.CantonName = canton;
            this.Municipality = municipality;
        }

        public InvalidMunicipalityException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidMunicipalityException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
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

        public string Municipality
        {
            get
            {
                return this._municipality;
            }
            private set
            {
                this._municipality = value;
            }
        }
    }
}
