/*
 * Converts residence kinds between DM.ResidenceType and BO.ResidenceType in both directions,
 * matching only Tenant and Owner through one lazily created shared instance. Any other input
 * produces the target enum's zero value and a false return.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using DM = LorroTia.SelneRel.Modules.DataImport.DataModel;
using BO = LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
    internal class ResidenceTypeConverter : EnumConverter<BO.ResidenceType, DM.ResidenceType>
    {
        private static ResidenceTypeConverter instance;

        private ResidenceTypeConverter()
        {
        }

        /// <summary>
        /// Built on the first read and stored in the static field, so every caller shares one
        /// converter.
        /// </summary>
        public static ResidenceTypeConverter Instance => instance ?? (instance = new ResidenceTypeConverter());

        protected override bool TryConvertValue(DM.ResidenceType value, out BO.ResidenceType convertedValue)
        {
            // Stays null unless the input is Tenant or Owner.
            BO.ResidenceType? result = null;
            switch (value)
            {
                case DM.ResidenceType.Tenant:
                    result = BO.ResidenceType.Tenant;
                    break;
                case DM.ResidenceType.Owner:
                    result = BO.ResidenceType.Owner;
                    break;

            }

            // No match leaves the out value at default(BO.ResidenceType) and returns false, so
            // check the return value before using the out value.
            convertedValue = result ?? default(BO.ResidenceType);
            return result.HasValue;
        }

        protected override bool TryConvertValue(BO.ResidenceType value, out DM.ResidenceType convertedValue)
        {
            DM.ResidenceType? result = null;
            switch (value)
            {
                case BO.ResidenceType.Tenant:
                    result = DM.ResidenceType.Tenant;
                    break;
                case BO.ResidenceType.Owner:
                    result = DM.ResidenceType.Owner;
                    break;

            }

            // Same rule in the other direction: default(DM.ResidenceType) with false.
            convertedValue = (DM.ResidenceType)(result ?? default(DM.ResidenceType));
            return result.HasValue;
        }
    }
}
