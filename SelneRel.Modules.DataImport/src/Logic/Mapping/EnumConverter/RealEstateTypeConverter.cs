/*
 * Converts real-estate kinds between DM.RealEstateType and BO.RealEstateType in both directions,
 * through one shared instance created on first use. Each TryConvertValue overload maps seven
 * same-named members: ApartmentBuilding, Appartment, Business, FamilyHome, AgriculturalBuilding,
 * Misc and Usufructuary. ApartmentBuilding and Appartment are separate members and map separately.
 * Success is reported by whether the switch set a result, so any other input produces the target
 * enum's zero value and false.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using DM = LorroTia.SelneRel.Modules.DataImport.DataModel;
using BO = LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
    internal class RealEstateTypeConverter : EnumConverter<BO.RealEstateType, DM.RealEstateType>
    {
        private static RealEstateTypeConverter instance;

        private RealEstateTypeConverter()
        {
        }

        /// <summary>
        /// The first read creates the converter and caches it in the static field; later reads
        /// return the same object.
        /// </summary>
        public static RealEstateTypeConverter Instance => instance ?? (instance = new RealEstateTypeConverter());

        protected override bool TryConvertValue(DM.RealEstateType value, out BO.RealEstateType convertedValue)
        {
            // Null until a case matches, so a real mapping can be told apart from the fallback
            // value.
            BO.RealEstateType? result = null;
            switch (value)
            {
                case DM.RealEstateType.ApartmentBuilding:
                    result = BO.RealEstateType.ApartmentBuilding;
                    break;
                // Appartment maps to Appartment, not to ApartmentBuilding, which has its own case
                // above.
                case DM.RealEstateType.Appartment:
                    result = BO.RealEstateType.Appartment;
                    break;
                case DM.RealEstateType.Business:
                    result = BO.RealEstateType.Business;
                    break;
                case DM.RealEstateType.FamilyHome:
                    result = BO.RealEstateType.FamilyHome;
                    break;
                case DM.RealEstateType.AgriculturalBuilding:
                    result = BO.RealEstateType.AgriculturalBuilding;
                    break;
                case DM.RealEstateType.Misc:
                    result = BO.RealEstateType.Misc;
                    break;
                // For example, DM.RealEstateType.Usufructuary sets result to
                // BO.RealEstateType.Usufructuary and the method returns true.
                case DM.RealEstateType.Usufructuary:
                    result = BO.RealEstateType.Usufructuary;
                    break;

            }

            // If no case matched, the out value falls back to default(BO.RealEstateType) and the
            // method returns false, so callers must check the return value.
            convertedValue = result ?? default(BO.RealEstateType);
            return result.HasValue;
        }

        /// <summary>
        /// Mirrors the seven cases above; both switches must list the same members for a value to
        /// survive a round trip.
        /// </summary>
        protected override bool TryConvertValue(BO.RealEstateType value, out DM.RealEstateType convertedValue)
        {
            DM.RealEstateType? result = null;
            switch (value)
            {
                case BO.RealEstateType.ApartmentBuilding:
                    result = DM.RealEstateType.ApartmentBuilding;
                    break;
                case BO.RealEstateType.Appartment:
                    result = DM.RealEstateType.Appartment;
                    break;
                case BO.RealEstateType.Business:
                    result = DM.RealEstateType.Business;
                    break;
                case BO.RealEstateType.FamilyHome:
                    result = DM.RealEstateType.FamilyHome;
                    break;
                case BO.RealEstateType.AgriculturalBuilding:
                    result = DM.RealEstateType.AgriculturalBuilding;
                    break;
                case BO.RealEstateType.Misc:
                    result = DM.RealEstateType.Misc;
                    break;
                case BO.RealEstateType.Usufructuary:
                    result = DM.RealEstateType.Usufructuary;
                    break;

            }

            // Unmatched input yields default(DM.RealEstateType) together with a false return.
            convertedValue = (DM.RealEstateType)(result ?? default(DM.RealEstateType));
            return result.HasValue;
        }
    }
}
