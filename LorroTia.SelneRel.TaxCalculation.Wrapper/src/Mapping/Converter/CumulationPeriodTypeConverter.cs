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

        protected override bool TryConvertValue(EnmCumulationPeriod value, out CumulationPeriodType convertedValue)
        {
            CumulationPeriodType? result = null;

            switch (value)
            {
                case EnmCumulationPeriod.None:
                    result = CumulationPeriodType.None;
                    break;
                case EnmCumulationPeriod.Year:
                    result = CumulationPeriodType.Anniversary;
                    break;
                case EnmCumulationPeriod.CalendarYear:
                    result = CumulationPeriodType.Calendar;
                    break;
            }

            convertedValue = result ?? default(CumulationPeriodType);

            return result.HasValue;
        }

        protected override bool TryConvertValue(CumulationPeriodType value, out EnmCumulationPeriod convertedValue)
        {
            EnmCumulationPeriod? result = null;

            switch (value)
            {
                case CumulationPeriodType.None:
                    result = EnmCumulationPeriod.None;
                    break;
                case CumulationPeriodType.Anniversary:
                    result = EnmCumulationPeriod.Year;
                    break;
                case CumulationPeriodType.Calendar:
                    result = EnmCumulationPeriod.CalendarYear;
                    break;
            }

            convertedValue = result ?? default(EnmCumulationPeriod);

            return result.HasValue;
        }
    }
}
