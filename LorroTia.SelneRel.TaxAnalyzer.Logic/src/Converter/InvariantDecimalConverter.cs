using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using System;
using System.Globalization;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for primitive classes / structures of type <see cref="decimal"/> using <see cref="CultureInfo.InvariantCulture"/>.</summary>
    internal class InvariantDecimalConverter : ConverterBase<decimal, decimal>
    {
        #region Static Fields

        /// <summary>The current instance of this converter.</summary>
        private static InvariantDecimalConverter instance;

        #endregion Static Fields

        #region Private Constructors

        /// <summary>Initializes a new instance of the <see cref="InvariantDecimalConverter"/> class.</summary>
        private InvariantDecimalConverter()
        {
        }

        #endregion Private Constructors

        #region Public Properties

        /// <summary>Gets the current instance of this converter.</summary>
        public static InvariantDecimalConverter Instance
        {
            // Created lazily without locking; a race can build a second instance, which is
            // harmless because the converter keeps no state.
            get { return instance ?? (instance = new InvariantDecimalConverter()); }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>Converts the passed enum value to a framework standart type <see cref="decimal"/> using <see cref="CultureInfo.InvariantCulture"/>.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A framework standart type of type <see cref="decimal"/> using <see cref="CultureInfo.InvariantCulture"/>.</returns>
        protected override string DoConvert(decimal value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Converts the passed string to a enum value. An empty string will be converted to the framework type with the value <see cref="decimal.Zero"/>.
        /// </summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A enum value of type <see cref="decimal"/> using <see cref="CultureInfo.InvariantCulture"/>.</returns>
        /// <exception cref="System.InvalidCastException">Is thrown when the string can not be converted to the given type.</exception>
        protected override decimal DoConvert(string value)
        {
            // Blank or whitespace-only cells become decimal.Zero rather than an error.
            if (string.IsNullOrWhiteSpace(value))
            {
                return decimal.Zero;
            }

            decimal result;
            // Invariant culture means the dot is always the decimal separator and the comma a
            // group separator, whatever the machine culture: "1,234.50" parses to 1234.50, while
            // "1234,50" is read as 123450 because NumberStyles.Number allows thousands separators.
            if (!decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result))
            {
                // Logged before throwing so the rejected text is recorded alongside the target
                // type.
                this.Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(decimal));
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value, typeof(string), typeof(decimal)));
            }

            this.Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, result);
            return result;
        }

        #endregion Protected Methods
    }
}
