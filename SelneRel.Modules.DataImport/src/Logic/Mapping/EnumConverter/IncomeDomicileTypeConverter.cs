/*
 * Converts income domicile kinds between DM.IncomeDomicileType and BO.IncomeDomicileType in both
 * directions, through one shared instance. Each TryConvertValue overload maps only Main, Business
 * and RealEstate to the member of the same name on the other side. A null result marks an input
 * with no mapping, which produces the target enum's zero value and a false return.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using DM = LorroTia.SelneRel.Modules.DataImport.DataModel;
using BO = LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
    internal class IncomeDomicileTypeConverter : EnumConverter<BO.IncomeDomicileType, DM.IncomeDomicileType>
    {
        private static IncomeDomicileTypeConverter instance;

        private IncomeDomicileTypeConverter()
        {
        }

        /// <summary>
        /// Created lazily on first read and then cached in the static field for all later reads.
        /// </summary>
        public static IncomeDomicileTypeConverter Instance => instance ?? (instance = new IncomeDomicileTypeConverter());

        protected override bool TryConvertValue(DM.IncomeDomicileType value, out BO.IncomeDomicileType convertedValue)
        {
            // For example, DM.IncomeDomicileType.Business sets result to
            // BO.IncomeDomicileType.Business and the method returns true.
            BO.IncomeDomicileType? result = null;
            switch (value)
            {
                case DM.IncomeDomicileType.Main:
                    result = BO.IncomeDomicileType.Main;
                    break;
                case DM.IncomeDomicileType.Business:
                    result = BO.IncomeDomicileType.Business;
                    break;
                case DM.IncomeDomicileType.RealEstate:
                    result = BO.IncomeDomicileType.RealEstate;
                    break;

            }

            // Without a match, result is still null, so the out value is
            // default(BO.IncomeDomicileType) and the method reports false.
            convertedValue = result ?? default(BO.IncomeDomicileType);
            return result.HasValue;
        }

        /// <summary>
        /// Must cover the same three members as the overload above so a value survives a round trip
        /// unchanged.
        /// </summary>
        protected override bool TryConvertValue(BO.IncomeDomicileType value, out DM.IncomeDomicileType convertedValue)
        {
            DM.IncomeDomicileType? result = null;
            switch (value)
            {
                case BO.IncomeDomicileType.Main:
                    result = DM.IncomeDomicileType.Main;
                    break;
                case BO.IncomeDomicileType.Business:
                    result = DM.IncomeDomicileType.Business;
                    break;
                case BO.IncomeDomicileType.RealEstate:
                    result = DM.IncomeDomicileType.RealEstate;
                    break;

            }

            convertedValue = (DM.IncomeDomicileType)(result ?? default(DM.IncomeDomicileType));
            return result.HasValue;
        }
    }
}
