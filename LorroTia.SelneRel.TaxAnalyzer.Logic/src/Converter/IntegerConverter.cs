using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using System;
using System.Globalization;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for primitive classes / structures of type <see cref="System.Int32"/>.</summary>
    internal class IntegerConverter : ConverterBase<int, int>
    {
        #region Static Fields

        /// <summary>The current instance of this converter.</summary>
        private static IntegerConverter instance;

        #endregion Static Fields

        #region Private Constructors

        /// <summary>Initializes a new instance of the <see cref="IntegerConverter"/> class.</summary>
        private IntegerConverter()
        {
        }

        #endregion Private Constructors

        #region Public Properties

        /// <summary>Gets the current instance of this converter.</summary>
        public static IntegerConverter Instance
        {
            // The instance is created lazily on first access without locking, so two threads
            // reaching this at once may each build one; the converter holds no state of its own,
            // so either instance gives the same results.
            get { return instance ?? (instance = new IntegerConverter()); }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>Converts the passed enum value to a framework standart type <see cref="System.Int32"/>.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A framework standart type of type <see cref="System.Int32"/>.</returns>
        protected override string DoConvert(int value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Converts the passed string to a enum value. An empty string will be converted to the framework type with the value 0.
        /// </summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A enum value of type <see cref="System.Int32"/>.</returns>
        /// <exception cref="System.InvalidCastException">Is thrown when the string can not be converted to the given type.</exception>
        protected override int DoConvert(string value)
        {
            // Blank or whitespace-only cells are read as 0, so an empty cell and an explicit "0"
            // cannot be told apart after conversion.
            if (string.IsNullOrWhiteSpace(value))
            {
                return 0;
            }

            int result;
            // Parsing uses the current culture and integer number style, so group separators and
            // decimals are rejected; a value such as "12.5" or one beyond Int32 range fails here.
            if (!int.TryParse(value, out result))
            {
                // The failure is logged before throwing so the offending cell text appears in the
                // debug log even if the caller swallows the exception.
                this.Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(int));
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value, typeof(string), typeof(int)));
            }

            this.Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, result);
            return result;
        }

        #endregion Protected Methods
    }
}
