using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using VelbeVik;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    ///     Converter for handling the translation of gender types between the SelneRel and BusinessObject values.
    /// </summary>
    public class GenderTypeConverter : EnumConverter<GenderType, EnmGender>
    {
        /// <summary>
        /// Created on first access through Instance; the private constructor keeps this the only
        /// instance this class creates.
        /// </summary>
        private static GenderTypeConverter _instance;

        /// <summary>
        ///     Constructor constraint to ensure that a new instance of the converter cannot be created using the default
        ///     constructor.
        /// </summary>
        private GenderTypeConverter()
        {
        }

        /// <summary>
        ///     Gets the singleton instance dynamically from the Mapper.
        /// </summary>
        public static GenderTypeConverter Instance
        {
            // Unsynchronized lazy creation; a second instance from a race is harmless because no
            // state is held.
            get { return _instance ?? (_instance = new GenderTypeConverter()); }
        }

        /// <summary>
        ///     Converts the SelneRel value to the BusinessObject value, or indicates a value cannot be converted.
        /// </summary>
        /// <param name="value">The SelneRel value.</param>
        /// <param name="convertedValue">Out parameter containing the converted BusinessObject value.</param>
        /// <returns>Returns true if the conversion is possible, false otherwise.</returns>
        protected override bool TryConvertValue(EnmGender value, out GenderType convertedValue)
        {
            // Only Male and Female are mapped; any other value, including an unset one, fails.
            GenderType? result = null;

            switch (value)
            {
                case EnmGender.Male:
                    result = GenderType.Male;
                    break;

                case EnmGender.Female:
                    result = GenderType.Female;
                    break;
            }

            // Returns the zero value on failure, so check the return value to tell it from a real
            // mapping.
            convertedValue = result ?? default(GenderType);

            return result != null;
        }

        /// <summary>
        ///     Converts the BusinessObject value to the SelneRel value, or indicates a value cannot be converted.
        /// </summary>
        /// <param name="value">The BusinessObject value.</param>
        /// <param name="convertedValue">Out parameter containing the converted SelneRel value.</param>
        /// <returns>Returns true if the conversion is possible, false otherwise.</returns>
        protected override bool TryConvertValue(GenderType value, out EnmGender convertedValue)
        {
            // Null means the gender has no library equivalent.
            EnmGender? result = null;

            switch (value)
            {
                case GenderType.Male:
                    result = EnmGender.Male;
                    break;

                case GenderType.Female:
                    result = EnmGender.Female;
                    break;
            }

            // The literal 0 converts implicitly to the enum, giving its zero value on failure.
            convertedValue = result ?? 0;

            return result != null;
        }
    }
}
