using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>
    /// Converter for children responsibility type.
    /// </summary>
    internal class ChildrenResponsibilityTypeConverter : EnumConverterBase<ChildrenResponsibilityType, VelbeVik.Interface.Enum.ChildrenResponsibilityType>
    {
        #region Variables

        /// <summary>The singleton instance of the children responsibility type converter.</summary>
        private static ChildrenResponsibilityTypeConverter instance;

        #endregion

        #region Constructor

        /// <summary>Prevents a default instance of the <see cref="ChildrenResponsibilityTypeConverter"/> class from being created.</summary>
        private ChildrenResponsibilityTypeConverter()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance of the children responsibility type converter.
        /// </summary>
        public static ChildrenResponsibilityTypeConverter Instance => instance ?? (instance = new ChildrenResponsibilityTypeConverter());

        #endregion

        #region Logic

        /// <summary>
        /// Returns the enum localizer.
        /// </summary>
        /// <returns>The enum localizer.</returns>
        protected override EnumLocalizer<ChildrenResponsibilityType> GetEnumLocalizer()
            => new ChildrenResponsibilityTypeLocalizer();

        /// <summary>
        /// Tries to convert the given code to the actual value.
        /// </summary>
        /// <param name="code">Code that should be converted.</param>
        /// <param name="result">Value when converted successfully or <c>null</c> otherwise.</param>
        /// <returns><c>true</c> when the code could be converted successfully; <c>false</c> otherwise.</returns>
        protected override bool TryConvertFromCode(int code, out ChildrenResponsibilityType result)
        {
            // No numeric code is accepted for this type. This always reports failure, so a value
            // can only come through the base class's other paths, not from a code.
            result = ChildrenResponsibilityType.None;
            return false;
        }

        /// <summary>
        /// Returns the enum converter.
        /// </summary>
        /// <returns>The enum converter.</returns>
        protected override EnumConverter<ChildrenResponsibilityType, VelbeVik.Interface.Enum.ChildrenResponsibilityType> GetEnumConverter() => LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter.ChildrenResponsibilityTypeConverter.Instance;


        #endregion
    }
}
