/*
 * Exception for an Fso value that is not valid in a given tax year; it carries both values beside
 * a localized message.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using VelbeVik.Properties;

namespace VelbeVik.Exceptions
{
    [Serializable]
    public class InvalidFsoException : VelbeVikException
    {
        /// <summary>
        /// TaxYear and Fso stay 0 unless the (taxYear, fso) constructor ran.
        /// </summary>
        private int _taxYear;

        private int _fso;

        public InvalidFsoException()
        {
        }

        /// <summary>
        /// The template gets fso as argument 0 and taxYear as argument 1, the reverse of the
        /// parameter order; formatting follows the current culture.
        /// </summary>
        public InvalidFsoException(int taxYear, int fso) : base(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidFso, fso, taxYear))
        {
            this.TaxYear = taxYear;
            this.Fso = fso;
        }

        public InvalidFsoException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidFsoException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
		}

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

        public int Fso
        {
            get
            {
                return this._fso;
            }
            private set
            {
                this._fso = value;
            }
        }
    }
}
