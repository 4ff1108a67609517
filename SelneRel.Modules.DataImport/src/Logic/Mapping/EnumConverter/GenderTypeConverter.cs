/*
 * Converts gender values between DM.GenderType and BO.GenderType in both directions, matching only
 * Male and Female and returning false with the target enum's zero value for any other input.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using DM = LorroTia.SelneRel.Modules.DataImport.DataModel;
using BO = LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
    internal class GenderTypeConverter : EnumConverter<BO.GenderType, DM.GenderType>
    {
        private static GenderTypeConverter instance;

        private GenderTypeConverter()
        {
        }

        /// <summary>
        /// The first read builds the converter and stores it in the static field; later reads reuse
        /// it.
        /// </summary>
        public static GenderTypeConverter Instance => instance ?? (instance = new GenderTypeConverter());

        protected override bool TryConvertValue(DM.GenderType value, out BO.GenderType convertedValue)
        {
            // Stays null for anything other than Male or Female, which marks the conversion as
            // failed.
            BO.GenderType? result = null;
            switch (value)
            {
                case DM.GenderType.Male:
                    result = BO.GenderType.Male;
                    break;
                case DM.GenderType.Female:
                    result = BO.GenderType.Female;
                    break;

            }

            // Unmatched input gives default(BO.GenderType) and false, so the out value alone
            // cannot distinguish a failure.
            convertedValue = result ?? default(BO.GenderType);
            return result.HasValue;
        }

        protected override bool TryConvertValue(BO.GenderType value, out DM.GenderType convertedValue)
        {
            DM.GenderType? result = null;
            switch (value)
            {
                case BO.GenderType.Male:
                    result = DM.GenderType.Male;
                    break;
                case BO.GenderType.Female:
                    result = DM.GenderType.Female;
                    break;

            }

            // Same fallback in the other direction: default(DM.GenderType) with a false return.
            convertedValue = (DM.GenderType)(result ?? default(DM.GenderType));
            return result.HasValue;
        }
    }
}
