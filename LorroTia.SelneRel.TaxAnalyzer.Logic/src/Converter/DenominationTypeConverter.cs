using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using VelbeVik.Models;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>
    /// Converter for denomination type.
    /// </summary>
    internal class DenominationTypeConverter : EnumConverterBase<DenominationType, EnmDenomination>
    {
        #region Variables

        /// <summary>The singleton instance of the denomination type converter.</summary>
        private static DenominationTypeConverter instance;

        #endregion

        #region Constructor

        /// <summary>Prevents a default instance of the <see cref="DenominationTypeConverter"/> class from being created.</summary>
        private DenominationTypeConverter()
        {
            // This lets the base class accept null input for this type. The other enum converters
            // here do not set it.
            AllowNullInput = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance of the denomination type converter.
        /// </summary>
        public static DenominationTypeConverter Instance => instance ?? (instance = new DenominationTypeConverter());

        #endregion
        
        #region Logic

        /// <summary>
        /// Returns the enum localizer.
        /// </summary>
        /// <returns>The enum localizer.</returns>
        protected override EnumLocalizer<DenominationType> GetEnumLocalizer()
            => new DenominationTypeLocalizer();

        /// <summary>
        /// Returns the enum converter.
        /// </summary>
        /// <returns>The enum converter.</returns>
        protected override EnumConverter<DenominationType, EnmDenomination> GetEnumConverter()
            => LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter.DenominationTypeConverter.Instance;

        /// <summary>
        /// Tries to convert the given code to the actual value.
        /// </summary>
        /// <param name="code">Code that should be converted.</param>
        /// <param name="result">Value when converted successfully or <c>null</c> otherwise.</param>
        /// <returns><c>true</c> when the code could be converted successfully; <c>false</c> otherwise.</returns>
        protected override bool TryConvertFromCode(int code, out DenominationType result)
        {
            // The nullable local is needed because 0 is a real code that means None, so the
            // default value cannot signal "not found".
            DenominationType? value = null;

            // Codes 0 to 4 are the only accepted codes. Any other number reports failure.
            switch (code)
            {
                case 0:
                  value = DenominationType.Other;
                  break;
                case 1:
                  value = DenominationType.Evangelical;
                  break;
                case 2:
                  value = DenominationType.RomanCatholic;
                  break;
                case 3:
                  value = DenominationType.ChristianCatholic;
                  break;
                case 4:
                  value = DenominationType.Jewish;
                  break;
            }

            // On failure the result is the enum default, which callers must not mistake for a
            // matched code.
            result = value ?? default;
            return value != null;
        }

        #endregion
    }
}
