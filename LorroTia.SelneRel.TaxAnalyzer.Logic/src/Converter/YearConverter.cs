using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using System;
using System.Globalization;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for primitive classes / structures of type <see cref="System.Int32"/> representing a valid year.</summary>
    internal class YearConverter : ConverterBase<int, int>
    {
        #region Static Fields

        /// <summary>The current instance of this converter.</summary>
        private static YearConverter instance;

        #endregion Static Fields

        #region Private Constructors

        /// <summary>Initializes a new instance of the <see cref="YearConverter"/> class.</summary>
        private YearConverter()
        {
        }

        #endregion Private Constructors

        #region Public Properties

        /// <summary>Gets the current instance of this converter.</summary>
        public static YearConverter Instance
        {
            // Lazily created without locking; any duplicate instance from a race is harmless.
            get { return instance ?? (instance = new YearConverter()); }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>Converts the passed enum value to a framework standart type <see cref="System.Int32"/>.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A framework standart type of type <see cref="System.Int32"/>.</returns>
        /// <exception cref="System.NotImplementedException">As this converter is only used for a <see cref="System.Int32"/> the conversion to <see cref="System.Int32" /> is not needed.</exception>
        protected override string DoConvert(int value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Converts the passed string to a year. An empty string will be converted to the current year.
        /// </summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>An interger representing the year.</returns>
        /// <exception cref="System.InvalidCastException">Is thrown when the string can not be converted to the given type.</exception>
        protected override int DoConvert(string value)
        {
            // A blank cell means the current year on the local clock, so the same sheet converts
            // differently when processed in another year.
            if (string.IsNullOrWhiteSpace(value))
            {
                return DateTime.Now.Year;
            }

            int year;
            // Any Int32 is accepted, including 0 or negative numbers; no range check is applied to
            // the year.
            if (!int.TryParse(value, out year))
            {
                this.Logger.DebugFormat("Can not convert value from '{0}' to a year", value);
                // The target type is named "Year" in the message rather than Int32.
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value, typeof(string), "Year"));
            }

            this.Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, year);
            return year;
        }

        #endregion Protected Methods
    }
}
