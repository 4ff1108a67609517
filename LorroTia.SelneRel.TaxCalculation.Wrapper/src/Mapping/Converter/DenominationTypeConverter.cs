/*
 * Translates church denominations between the application's DenominationType and VelbeVik's
 * EnmDenomination, in both directions, through one lazily created shared instance. Both overrides
 * switch on the incoming member, hold the match in a nullable local and return whether one was
 * found, so unlisted values fail instead of being guessed. The pairs do not all match by name:
 * None pairs with Other and Protestant with Evangelical, and each pair is reversed exactly on the
 * way back.
 */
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
        /// Cached instance, created on the first read of Instance.
        /// </summary>
        private static DenominationTypeConverter _instance;

        /// <summary>
        /// Private, so the converter is only reached through Instance.
        /// </summary>
        private DenominationTypeConverter()
        {
        }

        /// <summary>
        ///     Gets the singleton instance dynamically from the Mapper.
        /// </summary>
        public static DenominationTypeConverter Instance
        {
            get { return _instance ?? (_instance = new DenominationTypeConverter()); }
        }

        protected override bool TryConvertValue(EnmDenomination value, out DenominationType convertedValue)
        {
            // Null marks that no case matched; every listed member, None included, converts
            // successfully.
            DenominationType? result = null;

            switch (value)
            {
                // Having no denomination on the VelbeVik side becomes Other here, and Other maps
                // back to None, so the round trip loses nothing.
                case EnmDenomination.None:
                    result = DenominationType.Other;
                    break;
                case EnmDenomination.Protestant:
                    result = DenominationType.Evangelical;
                    break;
                case EnmDenomination.RomanCatholic:
                    result = DenominationType.RomanCatholic;
                    break;
                case EnmDenomination.ChristianCatholic:
                    result = DenominationType.ChristianCatholic;
                    break;
                case EnmDenomination.Jewish:
                    result = DenominationType.Jewish;
                    break;
            }

            // The out value must be assigned even on failure; this default is only a placeholder,
            // since the method then returns false.
            convertedValue = result ?? default(DenominationType);

            return result.HasValue;
        }

        /// <summary>
        /// Inverse of the method above; both switches must list the same five pairs for values to
        /// survive a round trip.
        /// </summary>
        protected override bool TryConvertValue(DenominationType value, out EnmDenomination convertedValue)
        {
            EnmDenomination? result = null;

            switch (value)
            {
                case DenominationType.Other:
                    result = EnmDenomination.None;
                    break;
                case DenominationType.Evangelical:
                    result = EnmDenomination.Protestant;
                    break;
                case DenominationType.RomanCatholic:
                    result = EnmDenomination.RomanCatholic;
                    break;
                case DenominationType.ChristianCatholic:
                    result = EnmDenomination.ChristianCatholic;
                    break;
                case DenominationType.Jewish:
                    result = EnmDenomination.Jewish;
                    break;
            }

            convertedValue = result ?? default(EnmDenomination);

            return result.HasValue;
        }
    }
}
