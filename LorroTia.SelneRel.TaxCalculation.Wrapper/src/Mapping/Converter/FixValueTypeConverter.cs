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
        /// Only the two pillar 3a maxima have an application counterpart; any other fixed value returns false.
        /// </summary>
        protected override bool TryConvertValue(VelbeVik.Interface.Enum.FixValueType value, out FixValueType convertedValue)
        {
            FixValueType? result = null;

            switch (value)
            {
                case VelbeVik.Interface.Enum.FixValueType.DeductionSmall3A:
                    result = FixValueType.MaxThirdPillarWithSecondPillar;
                    break;
                case VelbeVik.Interface.Enum.FixValueType.DeductionLarge3A:
                    result = FixValueType.MaxThirdPillarWithoutSecondPillar;
                    break;
            }

            convertedValue = result ?? default(FixValueType);

            return result.HasValue;
        }

        protected override bool TryConvertValue(FixValueType value, out VelbeVik.Interface.Enum.FixValueType convertedValue)
        {
            VelbeVik.Interface.Enum.FixValueType? result = null;

            switch (value)
            {
                case FixValueType.MaxThirdPillarWithSecondPillar:
                    result = VelbeVik.Interface.Enum.FixValueType.DeductionSmall3A;
                    break;
                case FixValueType.MaxThirdPillarWithoutSecondPillar:
                    result = VelbeVik.Interface.Enum.FixValueType.DeductionLarge3A;
                    break;
            }

            convertedValue = result ?? default(VelbeVik.Interface.Enum.FixValueType);

            return result.HasValue;
        }
    }
}
