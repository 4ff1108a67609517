using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using System;
using System.Globalization;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for tax logic enum value of type <see cref="ProvisionParameterType"/>.</summary>
    internal class ProvisionParameterTypeConverter : ConverterBase<int, ProvisionParameterType>
    {
        #region Static Fields

        /// <summary>The current instance of this converter.</summary>
        private static ProvisionParameterTypeConverter instance;

        #endregion Static Fields

        #region Private Constructors

        /// <summary>Initializes a new instance of the <see cref="ProvisionParameterTypeConverter"/> class.</summary>
        private ProvisionParameterTypeConverter()
        {
        }

        #endregion Private Constructors

        #region Public Properties

        /// <summary>Gets the current instance of this converter.</summary>
        public static ProvisionParameterTypeConverter Instance
        {
            // Lazily created without locking; the converter is stateless, so a duplicate instance
            // from a race is harmless.
            get { return instance ?? (instance = new ProvisionParameterTypeConverter()); }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>Converts the passed enum value to a framework standart type <see cref="T:System.String" />.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A framework standart type of type <see cref="T:System.String" />.</returns>
        /// <exception cref="System.NotImplementedException">As this converter is only used for a <see cref="ProvisionParameterType"/> the conversion to <see cref="T:System.String" /> is not needed.</exception>
        protected override string DoConvert(int value)
        {
            throw new NotImplementedException();
        }

        /// <summary>Converts the passed string to a enum value.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A enum value of type <see cref="ProvisionParameterType"/>.</returns>
        /// <exception cref="System.InvalidCastException">Is thrown when the string can not be converted to the given type.</exception>
        protected override ProvisionParameterType DoConvert(string value)
        {
            ProvisionParameterType result;
            // Enum.TryParse accepts a member name (case-sensitive) or any numeric string,
            // including numbers that match no defined member, so such values pass through
            // unchecked; null or empty input fails.
            if (!Enum.TryParse(value, out result))
            {
                this.Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(ProvisionParameterType));
                // Null is replaced by an empty string so the message formats cleanly when the cell
                // was null.
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value ?? string.Empty, typeof(string), typeof(ProvisionParameterType)));
            }

            return result;
        }

        #endregion Protected Methods
    }
}
