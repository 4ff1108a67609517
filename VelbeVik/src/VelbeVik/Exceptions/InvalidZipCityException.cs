/*
 * Exception for a zip code and city pair that is not valid in a tax year; it keeps all three
 * values and a localized message.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using VelbeVik.Properties;

namespace VelbeVik.Exceptions
{
    [Serializable]
    public class InvalidZipCityException : VelbeVikException
    {
        /// <summary>
        /// These stay at their defaults (0, 0 and null) unless the three-value constructor ran.
        /// </summary>
        private int _taxYear;

        private int _zip;

        private string _city;

        public InvalidZipCityException()
        {
        }

        /// <summary>
        /// Template order is zip as 0, city as 1 and taxYear as 2, unlike the parameter order; for
        /// example, (y, 1234, "X") puts 1234 first, X second and y last.
        /// </summary>
        public InvalidZipCityException(int taxYear, int zip, string city) : base(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextZipCityInvalid, zip, city, taxYear))
        {
            this.TaxYear = taxYear;
            this.Zip = zip;
            this.City = city;
        }

        public InvalidZipCityException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected InvalidZipCityException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// The setters are private, so the values are fixed once construction ends.
        /// </summary>
        public int TaxYear
        {
            get
            {
                return this._taxYear;
            }
            private set
            {
                this._taxYear = value;
            }
        }

        public int Zip
        {
            get
            {
                return this._zip;
            }
            private set
            {
                this._zip = value;
            }
        }

        public string City
        {
            get
            {
                return this._city;
            }
            private set
            {
                this._city = value;
            }
        }
    }
}
