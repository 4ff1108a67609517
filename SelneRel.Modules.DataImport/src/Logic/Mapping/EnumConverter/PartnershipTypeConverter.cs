/*
 * Converts partnership kinds between DM.PartnershipType and BO.PartnershipType in both directions,
 * through one lazily created shared instance. Both TryConvertValue overloads match the same five
 * same-named members, Concubinage, Marriage, Registered, Separated and Single. Each reports
 * success by whether the switch set a result, giving the target enum's zero value and false for
 * any other input.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using DM = LorroTia.SelneRel.Modules.DataImport.DataModel;
using BO = LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
    /// <summary>
    /// Declared public, so code outside this assembly can reach the converter through Instance.
    /// </summary>
    public class PartnershipTypeConverter : EnumConverter<BO.PartnershipType, DM.PartnershipType>
    {
        private static PartnershipTypeConverter instance;

        private PartnershipTypeConverter()
        {
        }

        /// <summary>
        /// The first read constructs the converter and stores it in the static field; every later
        /// read returns that instance.
        /// </summary>
        public static PartnershipTypeConverter Instance => instance ?? (instance = new PartnershipTypeConverter());

        protected override bool TryConvertValue(DM.PartnershipType value, out BO.PartnershipType convertedValue)
        {
            // Remains null when the input is not one of the five listed members.
            BO.PartnershipType? result = null;
            switch (value)
            {
                // For example, DM.PartnershipType.Concubinage lands here, so the out value is
                // BO.PartnershipType.Concubinage and the method returns true.
                case DM.PartnershipType.Concubinage:
                    result = BO.PartnershipType.Concubinage;
                    break;
                case DM.PartnershipType.Marriage:
                    result = BO.PartnershipType.Marriage;
                    break;
                case DM.PartnershipType.Registered:
                    result = BO.PartnershipType.Registered;
                    break;
                case DM.PartnershipType.Separated:
                    result = BO.PartnershipType.Separated;
                    break;
                case DM.PartnershipType.Single:
                    result = BO.PartnershipType.Single;
                    break;

            }

            // A null result means no case matched: the out value becomes
            // default(BO.PartnershipType) and the method returns false.
            convertedValue = result ?? default(BO.PartnershipType);
            return result.HasValue;
        }

        /// <summary>
        /// Keep this switch in step with the one above; a member listed in only one direction fails
        /// conversion the other way.
        /// </summary>
        protected override bool TryConvertValue(BO.PartnershipType value, out DM.PartnershipType convertedValue)
        {
            DM.PartnershipType? result = null;
            switch (value)
            {
                case BO.PartnershipType.Concubinage:
                    result = DM.PartnershipType.Concubinage;
                    break;
                case BO.PartnershipType.Marriage:
                    result = DM.PartnershipType.Marriage;
                    break;
                case BO.PartnershipType.Registered:
                    result = DM.PartnershipType.Registered;
                    break;
                case BO.PartnershipType.Separated:
                    result = DM.PartnershipType.Separated;
                    break;
                case BO.PartnershipType.Single:
                    result = DM.PartnershipType.Single;
                    break;

            }

            // Unmatched input gives default(DM.PartnershipType) with a false return.
            convertedValue = (DM.PartnershipType)(result ?? default(DM.PartnershipType));
            return result.HasValue;
        }
    }
}
