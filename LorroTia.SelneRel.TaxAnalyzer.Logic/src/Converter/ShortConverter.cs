using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using System;
using System.Globalization;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for primitive classes / structures of type <see cref="System.Int16"/>.</summary>
    internal class ShortConverter : ConverterBase<short, short>
    {
        #region Static Fields

        /// <summary>The current instance of this converter.</summary>
        private static ShortConverter instance;

        #endregion Static Fields

        #region Private Constructors

        /// <summary>Initializes a new instance of the <see cref="ShortConverter"/> class.</summary>
        private ShortConverter()
        {
        }

        #endregion Private Constructors

        #region Public Properties

        /// <summary>Gets the current instance of this converter.</summary>
        public static ShortConverter Instance
        {
            // Lazily created without locking; a race can build two instances, which behave the
            // same.
            get { return instance ?? (instance = new ShortConverter()); }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>Converts the passed enum value to a framework standart type <see cref="System.Int16"/>.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A framework standart type of type <see cref="System.Int16"/>.</returns>
        protected override string DoConvert(short value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Converts the passed string to a enum value. An empty string will be converted to the framework type with the value 0.
        /// </summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A enum value of type <see cref="System.Int16"/>.</returns>
        /// <exception cref="System.InvalidCastException">Is thrown when the string can not be converted to the given type.</exception>
        protected override short DoConvert(string value)
        {
            // Blank or whitespace-only cells are read as 0.
            if (string.IsNullOrWhiteSpace(value))
            {
                return 0;
            }

            short result;
            // Values outside -32768..32767, such as "40000", fail here rather than wrapping, and
            // decimals are rejected; parsing follows the current culture.
            if (!short.TryParse(value, out result))
            {
                this.Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(short));
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value, typeof(string), typeof(short)));
            }

            this.Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, result);
            return result;
        }

        #endregion Protected Methods
    }
}
