/*
 * Converts tariff kinds between DM.TariffType and BO.TariffType in both directions, through one
 * lazily created shared instance. Unlike a plain same-name mapping, DM Normal pairs with BO I,
 * while Reduced pairs with Reduced. Any other input yields the target enum's zero value and false.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using DM = LorroTia.SelneRel.Modules.DataImport.DataModel;
using BO = LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
    internal class TariffTypeConverter : EnumConverter<BO.TariffType, DM.TariffType>
    {
        private static TariffTypeConverter instance;

        private TariffTypeConverter()
        {
        }

        /// <summary>
        /// The first read creates the converter and caches it in the static field for later reads.
        /// </summary>
        public static TariffTypeConverter Instance => instance ?? (instance = new TariffTypeConverter());

        protected override bool TryConvertValue(DM.TariffType value, out BO.TariffType convertedValue)
        {
            BO.TariffType? result = null;
            switch (value)
            {
                case DM.TariffType.Normal:
                    result = BO.TariffType.I;
                    break;
                case DM.TariffType.Reduced:
                    result = BO.TariffType.Reduced;
                    break;

            }

            // When no case matched, the out value is default(BO.TariffType) and the method returns
            // false.
            convertedValue = result ?? default(BO.TariffType);
            return result.HasValue;
        }

        protected override bool TryConvertValue(BO.TariffType value, out DM.TariffType convertedValue)
        {
            DM.TariffType? result = null;
            switch (value)
            {
                case BO.TariffType.I:
                    // Reverse of the Normal-to-I case above; both directions must change together
                    // for a round trip to hold.
                    result = DM.TariffType.Normal;
                    break;
                case BO.TariffType.Reduced:
                    result = DM.TariffType.Reduced;
                    break;

            }

            convertedValue = (DM.TariffType)(result ?? default(DM.TariffType));
            return result.HasValue;
        }
    }
}
