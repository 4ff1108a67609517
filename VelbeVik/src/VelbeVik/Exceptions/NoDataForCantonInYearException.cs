using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using VelbeVik.Properties;
using System.Globalization;

namespace VelbeVik.Exceptions
{
	/// <summary>
	/// No data, date related to a canton in a specific year, was available.
	/// </summary>
    [Serializable]
    public class NoDataForCantonInYearException : VelbeVikException
	{
        #region Private Members
        /// <summary>
        /// The canton and year fields are set only by the (canton, year) constructor; the other
        /// constructors leave Canton null and Year zero.
        /// </summary>
        private readonly string canton;
        private readonly int year;
        #endregion



        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public NoDataForCantonInYearException()
		{
		}

		/// <summary>
		/// Constructor. Take the specific canton and year that resulted in the exception.
		/// </summary>
        public NoDataForCantonInYearException(string canton, int year)
            : base(
            String.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextNoDataForCantonInYear, canton,
                          year))
        {
            // These are kept apart from the formatted message so callers can read the canton and
            // year without parsing text.
            this.canton = canton;
            this.year = year;
        }

		/// <summary>
		/// Constructor that takes a message and inner exception.
		/// </summary>
		public NoDataForCantonInYearException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
		/// <summary>
		/// This deserialization constructor restores only base exception state, because canton and
		/// year are not written to SerializationInfo. After a round trip, Canton is null and Year
		/// is zero.
		/// </summary>
		protected NoDataForCantonInYearException(SerializationInfo serializationInfo,
			StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{

		}
		#endregion



        #region Public Properties
        /// <summary>
        /// Get the canton that caused the exception.
        /// </summary>
        public string Canton
        {
            // This returns null when the instance was built without a canton, including after
            // deserialization.
            get { return canton; }
        }

        /// <summary>
        /// Get the year that caused the exception.
        /// </summary>
        public int Year
        {
            get { return year; }
        }
        #endregion
    }
}
