using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    ///     Converter for converting the fix value type values between the SelneRel and BusinessObject enum values.
    /// </summary>
    public class FixValueTypeConverter : EnumConverter<FixValueType, VelbeVik.Interface.Enum.FixValueType>
    {
        /// <summary>
        /// Created on first access through Instance; the private constructor keeps this the only
        /// instance this class creates.
        /// </summary>
        private static FixValueTypeConverter _instance;

        /// <summary>
        ///     Constructor constraint to ensure that a new instance of the converter cannot be created using the default
        ///     constructor.
        /// </summary>
        private FixValueTypeConverter()
        {
        }

        /// <summary>
        ///     Gets the singleton instance dynamically from the Mapper.
        /// </summary>
        public static FixValueTypeConverter Instance
        {
            // Unsynchronized lazy creation; a race may build extra instances, which is harmless
            // because no state is held.
            get { return _instance ?? (_instance = new FixValueTypeConverter()); }
        }

        /// <summary>
        ///     Converts the SelneRel value to the BusinessObject value, or indicates a value cannot be converted.
        /// </summary>
        /// <param name="value">The SelneRel value.</param>
        /// <param name="convertedValue">Out parameter containing the converted BusinessObject value.</param>
        /// <returns>Returns true if the conversion is possible, false otherwise.</returns>
        protected override bool TryConvertValue(VelbeVik.Interface.Enum.FixValueType value, out FixValueType convertedValue)
        {
            // Only the six listed kinds are mapped; anything else leaves this null and fails.
            FixValueType? result = null;

            switch (value)
            {
                case VelbeVik.Interface.Enum.FixValueType.AfterTax:
                    result = FixValueType.AfterTax;
                    break;

                case VelbeVik.Interface.Enum.FixValueType.BeforeTax:
                    result = FixValueType.BeforeTax;
                    break;

                case VelbeVik.Interface.Enum.FixValueType.Bonus:
                    result = FixValueType.Bonus;
                    break;

                case VelbeVik.Interface.Enum.FixValueType.Imputed:
                    result = FixValueType.Imputed;
                    break;

                case VelbeVik.Interface.Enum.FixValueType.NetCheck:
                    result = FixValueType.NetCheck;
                    break;

                case VelbeVik.Interface.Enum.FixValueType.Tip:
                    result = FixValueType.Tip;
                    break;
            }

            // Yields the zero value on failure, which may equal a real kind; rely on the return
            // value.
            convertedValue = result ?? default(FixValueType);

            return result != null;
        }

        /// <summary>
        ///     Converts the BusinessObject value to the SelneRel value, or indicates a value cannot be converted.
        /// </summary>
        /// <param name="value">The BusinessObject value.</param>
        /// <param name="convertedValue">Out parameter containing the converted SelneRel value.</param>
        /// <returns>Returns true if the conversion is possible, false otherwise.</returns>
        protected override bool TryConvertValue(FixValueType value, out VelbeVik.Interface.Enum.FixValueType convertedValue)
        {
            // Null marks a kind with no library equivalent.
            VelbeVik.Interface.Enum.FixValueType? result = null;

            switch (value)
            {
                case FixValueType.AfterTax:
                    result = VelbeVik.Interface.Enum.FixValueType.AfterTax;
                    break;

                case FixValueType.BeforeTax:
                    result = VelbeVik.Interface.Enum.FixValueType.BeforeTax;
                    break;

                case FixValueType.Bonus:
                    result = VelbeVik.Interface.Enum.FixValueType.Bonus;
                    break;

                case FixValueType.Imputed:
                    result = VelbeVik.Interface.Enum.FixValueType.Imputed;
                    break;

                case FixValueType.NetCheck:
                    result = VelbeVik.Interface.Enum.FixValueType.NetCheck;
                    break;

                case FixValueType.Tip:
                    result = VelbeVik.Interface.Enum.FixValueType.Tip;
                    break;
            }

            // Falls back to the library enum's zero value when unmapped.
            convertedValue = result ?? default(VelbeVik.Interface.Enum.FixValueType);

            return result != null;
        }
    }
}
