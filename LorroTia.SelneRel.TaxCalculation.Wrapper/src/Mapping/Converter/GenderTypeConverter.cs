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

        protected override bool TryConvertValue(EnmGender value, out GenderType convertedValue)
        {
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

            convertedValue = result ?? default(GenderType);

            return result.HasValue;
        }

        protected override bool TryConvertValue(GenderType value, out EnmGender convertedValue)
        {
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

            convertedValue = result ?? default(EnmGender);

            return result.HasValue;
        }
    }
}
