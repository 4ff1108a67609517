using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using VelbeVik;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    ///     Converter for converting the values of the cumulation period type from the SelneRel values to the BusinessObject
    ///     values.
    /// </summary>
    internal class CumulationPeriodTypeConverter :
        EnumConverter<CumulationPeriodType, EnmCumulationPeriod>
    {
        /// <summary>
        /// Created on first access through Instance; the private constructor keeps this the only
        /// instance this class creates.
        /// </summary>
        private static CumulationPeriodTypeConverter _instance;

        /// <summary>
        ///     Constructor constraint to ensure that a new instance of the converter cannot be created using the default
        ///     constructor.
        /// </summary>
        private CumulationPeriodTypeConverter()
        {
        }

        /// <summary>
        ///     Gets the singleton instance dynamically from the Mapper.
        /// </summary>
        public static CumulationPeriodTypeConverter Instance
        {
            // Unsynchronized lazy creation; a race can build a second instance, which is harmless
            // because no state is kept.
            get { return _instance ?? (_instance = new CumulationPeriodTypeConverter()); }
        }

        /// <summary>
        ///     Converts the SelneRel value to the BusinessObject value, or indicates a value cannot be converted.
        /// </summary>
        /// <param name="value">The SelneRel value.</param>
        /// <param name="convertedValue">Out parameter containing the converted BusinessObject value.</param>
        /// <returns>Returns true if the conversion is possible, false otherwise.</returns>
        protected override bool TryConvertValue(EnmCumulationPeriod value, out CumulationPeriodType convertedValue)
        {
            // Only Annual, Monthly and PayPeriod are mapped; every other value leaves this null
            // and fails.
            CumulationPeriodType? result = null;

            switch (value)
            {
                case EnmCumulationPeriod.Annual:
                    result = CumulationPeriodType.Annual;
                    break;

                case EnmCumulationPeriod.Monthly:
                    result = CumulationPeriodType.Monthly;
                    break;

                case EnmCumulationPeriod.PayPeriod:
                    result = CumulationPeriodType.PayPeriod;
                    break;
            }

            // The zero value is returned on failure whether or not it names a member, so check the
            // return value.
            convertedValue = result ?? default(CumulationPeriodType);

            return result != null;
        }

        /// <summary>
        ///     Converts the BusinessObject value to the SelneRel value, or indicates a value cannot be converted.
        /// </summary>
        /// <param name="value">The BusinessObject value.</param>
        /// <param name="convertedValue">Out parameter containing the converted SelneRel value.</param>
        /// <returns>Returns true if the conversion is possible, false otherwise.</returns>
        protected override bool TryConvertValue(CumulationPeriodType value, out EnmCumulationPeriod convertedValue)
        {
            // Null marks a period with no library equivalent.
            EnmCumulationPeriod? result = null;

            switch (value)
            {
                case CumulationPeriodType.Annual:
                    result = EnmCumulationPeriod.Annual;
                    break;

                case CumulationPeriodType.Monthly:
                    result = EnmCumulationPeriod.Monthly;
                    break;

                case CumulationPeriodType.PayPeriod:
                    result = EnmCumulationPeriod.PayPeriod;
                    break;
            }

            // The literal 0 converts implicitly to the enum, giving its zero value on failure.
            convertedValue = result ?? 0;

            return result != null;
        }
    }
}
