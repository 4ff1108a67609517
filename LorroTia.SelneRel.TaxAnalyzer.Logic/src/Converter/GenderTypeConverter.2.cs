using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>
    /// Converter for gender type.
    /// </summary>
    internal class GenderTypeConverter : EnumConverterBase<GenderType, EnmGender>
    {
        #region Variables

        /// <summary>The singleton instance of the gender type converter.</summary>
        private static GenderTypeConverter instance;

        #endregion

        #region Constructor

        /// <summary>Prevents a default instance of the <see cref="GenderTypeConverter"/> class from being created.</summary>
        private GenderTypeConverter()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance of the gender type converter.
        /// </summary>
        public static GenderTypeConverter Instance => instance ?? (instance = new GenderTypeConverter());

        #endregion

        #region Logic

        /// <summary>
        /// Returns the enum converter.
        /// </summary>
        /// <returns>The enum converter.</returns>
        protected override EnumConverter<GenderType, EnmGender> GetEnumConverter()
            => LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter.GenderTypeConverter.Instance;

        /// <summary>
        /// Returns the enum localizer.
        /// </summary>
        /// <returns>The enum localizer.</returns>
        protected override EnumLocalizer<GenderType> GetEnumLocalizer()
            => new GenderTypeLocalizer();

        /// <summary>
        /// Tries to convert the given code to the actual value.
        /// </summary>
        /// <param name="code">Code that should be converted.</param>
        /// <param name="result">Value when converted successfully or <c>null</c> otherwise.</param>
        /// <returns><c>true</c> when the code could be converted successfully; <c>false</c> otherwise.</returns>
        protected override bool TryConvertFromCode(int code, out GenderType result)
        {
            GenderType? value = null;

            // Only 1 (M) and 2 (F) are accepted. Code 0 or any other number fails instead of
            // falling back to the default.
            switch (code)
            {
                case 1:
                    value = GenderType.Male;
                    break;
                case 2:
                    value = GenderType.Female;
                    break;
            }

            // On failure the out value is the enum default, which the return value shows is not a
            // real match.
            result = value ?? default;
            return value != null;
        }

        #endregion
    }
}
