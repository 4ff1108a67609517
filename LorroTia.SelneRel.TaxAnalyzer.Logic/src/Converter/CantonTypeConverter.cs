using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>
    /// Converts the <see cref="CantonType"/> into an excel value.
    /// </summary>
    internal class CantonTypeConverter : ISelneRelToExcelConverter
    {
        #region Variables

        /// <summary>The singleton instance of the canton type converter.</summary>
        private static CantonTypeConverter instance;

        #endregion

        #region Constructor

        /// <summary>Prevents a default instance of the <see cref="CantonTypeConverter"/> class from being created.</summary>
        private CantonTypeConverter()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance of the canton type converter.
        /// </summary>
        public static CantonTypeConverter Instance => instance ?? (instance = new CantonTypeConverter());

        #endregion

        #region Logic

        /// <summary>
        /// Converts the given canton into an excel value.
        /// </summary>
        /// <param name="value">The canton that should be converted.</param>
        /// <returns>The Excel value for the specific canton.</returns>
        public string ConvertToExcelValue(object value)
        {
            // The unboxing cast throws InvalidCastException for null or any value whose runtime
            // type is not CantonType.
            var converted = (CantonType)value;
            // The text written back to Excel comes entirely from CantonMapper.
            return CantonMapper.Instance.Map(converted);
        }

        #endregion
    }
}
