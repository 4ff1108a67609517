using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using VelbeVik.Models;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    ///     Converter for converting the denomination values between the SelneRel and BusinessObject enum values.
    /// </summary>
    public class DenominationTypeConverter : EnumConverter<DenominationType, EnmDenomination>
    {
        /// <summary>
        /// Created on first access through Instance; the private constructor keeps this the only
        /// instance this class creates.
        /// </summary>
        private static DenominationTypeConverter _instance;

        private DenominationTypeConverter()
        {
        }

        /// <summary>
        ///     Gets the singleton instance dynamically from the Mapper.
        /// </summary>
        public static DenominationTypeConverter Instance
        {
            // Unsynchronized lazy creation; concurrent first access may build more than one
            // instance, which is harmless because the converter has no state.
            get { return _instance ?? (_instance = new DenominationTypeConverter()); }
        }

        /// <summary>
        ///     Converts the SelneRel value to the BusinessObject value, or indicates a value cannot be converted.
        /// </summary>
        /// <param name="value">The SelneRel value.</param>
        /// <param name="convertedValue">Out parameter containing the converted BusinessObject value.</param>
        /// <returns>Returns true if the conversion is possible, false otherwise.</returns>
        protected override bool TryConvertValue(EnmDenomination value, out DenominationType convertedValue)
        {
            // Stays null for any denomination outside the five listed, causing a false return.
            DenominationType? result = null;

            switch (value)
            {
                case EnmDenomination.Cent:
                    result = DenominationType.Cent;
                    break;

                case EnmDenomination.Dollar:
                    result = DenominationType.Dollar;
                    break;

                case EnmDenomination.Euro:
                    result = DenominationType.Euro;
                    break;

                case EnmDenomination.GreatBritainPound:
                    result = DenominationType.GreatBritainPound;
                    break;

                case EnmDenomination.TenthCent:
                    result = DenominationType.TenthCent;
                    break;
            }

            // Unlike the other direction, which falls back to the enum's zero value, an unmapped
            // value here falls back to Dollar, so the out value alone cannot show failure.
            convertedValue = result ?? DenominationType.Dollar;

            return result.HasValue;
        }

        /// <summary>
        ///     Converts the BusinessObject value to the SelneRel value, or indicates a value cannot be converted.
        /// </summary>
        /// <param name="value">The BusinessObject value.</param>
        /// <param name="convertedValue">Out parameter containing the converted SelneRel value.</param>
        /// <returns>Returns true if the conversion is possible, false otherwise.</returns>
        protected override bool TryConvertValue(DenominationType value, out EnmDenomination convertedValue)
        {
            // Null marks a denomination with no library equivalent.
            EnmDenomination? result = null;

            switch (value)
            {
                case DenominationType.Cent:
                    result = EnmDenomination.Cent;
                    break;

                case DenominationType.Dollar:
                    result = EnmDenomination.Dollar;
                    break;

                case DenominationType.Euro:
                    result = EnmDenomination.Euro;
                    break;

                case DenominationType.GreatBritainPound:
                    result = EnmDenomination.GreatBritainPound;
                    break;

                case DenominationType.TenthCent:
                    result = EnmDenomination.TenthCent;
                    break;
            }

            // Falls back to the library enum's zero value when unmapped; use the return value to
            // detect failure.
            convertedValue = result ?? default(EnmDenomination);

            return result.HasValue;
        }
    }
}
